/*
 * Plays the whole game through xUnit tests, which run one at a time because the engine loop, the
 * prefs and the console are static and shared. Each test first clears saved PlayerPrefs and
 * recorded analytics events, turns on both ad-network flags and captures console output. Start
 * resets the engine loop and ad network, rebuilds the scene and runs one frame, then passes typed
 * commands one by one to Program.Execute. Prefs set before Start are what the new scene reads, and
 * prefs written during a run carry into a later Start in the same test. Assertions read the open
 * screen, component fields, UI texts, analytics events and console lines.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static RatePopup.RatePopupStatus;
using static UIScreenType;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program as the host does and plays it through its typed commands.
public class GameTests
{
    /// <summary>
    /// Collects everything written to the console, including the share and URL stubs' lines, so
    /// tests can match what would be shared or opened.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test; DeleteAll also
    /// rewrites the prefs file empty, so no earlier test's values survive.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Analytics.Events.Clear();
        AdNetwork.Fill = AdNetwork.WatchToEnd = true;
        Console.SetOut(output);
    }

    // A start of the program: the scene is new, PlayerPrefs are kept.
    static void Start(params string[] commands)
    {
        // The one frame runs Start and a first Update on every active behaviour before any command
        // acts.
        EngineLoop.Reset();
        AdNetwork.Reset();
        Scene.Build();
        EngineLoop.Frame(Program.FrameTime);
        Do(commands);
    }

    static void Do(params string[] commands) { Array.ForEach(commands, Program.Execute); }

    // First launch into a game, with the other units gone.
    static void StartAlone()
    {
        // Every unit but the first dies, so the first unit is left alone in the arena.
        Start("click playButton", "click continueButton");
        foreach (Unit unit in GameManager.Instance.Units.Skip(1))
            unit.Die(null);
    }

    // A unit appears next to the player for a frame.
    static void Meet(int index, int level, float massPercent, int point)
    {
        Other(index).Spawn((Vector2)Player.transform.position + new Vector2(0.2f, 0), level, massPercent, point, 0);
        // One short step lets the two units touch before the test asserts.
        Do("wait 0.04");
    }

    static void Eaten()
    {
        Meet(7, Player.Level + 1, 0, 0);
        // The eater is a level above the player; it dies afterwards so it cannot meet the player
        // again later in the test.
        Other(7).Die(null);
    }

    /// <summary>
    /// FindObjectsOfType skips inactive objects, so a component whose object is hidden is not found
    /// and First throws.
    /// </summary>
    static T Get<T>(string name) where T : Component { return Object.FindObjectsOfType<T>().First(c => c.name == name); }
    /// <summary>
    /// The cast goes through object because T has no constraint; the screen list is indexed by the
    /// enum's value.
    /// </summary>
    static T Screen<T>(UIScreenType type) { return (T)(object)UIScreenController.Instance.Screens[(int)type]; }
    /// <summary>
    /// The bar is the slider whose direct parent is the owner's transform.
    /// </summary>
    static Slider BarOf(Component owner) { return Object.FindObjectsOfType<Slider>().First(s => s.transform.parent == owner.transform); }
    static string Text(string name) { return Get<TextMeshProUGUI>(name).text; }
    static UIScreenType Open { get { return UIScreenController.Instance.CurrentScreenType; } }
    static PlayerUnit Player { get { return GameManager.Instance.PlayerUnit; } }
    static Unit Other(int index) { return GameManager.Instance.Units[index]; }
    static RatePopup Rate { get { return RatePopup.instance; } }
    string Output { get { return output.ToString(); } }

    [Fact]
    public void FirstLaunchGoesThroughTheTutorialIntoAGame()
    {
        Start();
        Assert.Equal(First, Open);
        Do("click playButton");
        Assert.Equal(Tutorial, Open);
        Do("click continueButton");
        Assert.Equal((Game, true), (Open, Player.IsAlive));
    }

    [Fact]
    public void MenuShowsSavedValuesAndLeadsToEachScreen()
    {
        PlayerPrefs.SetInt("TutorialShowed", 1);
        PlayerPrefs.SetString("PlayerName", "Ann");
        Start();
        Assert.Equal("Ann", Get<InputField>("nameInput").text);
        Do("click tutorialButton");
        Assert.Equal(Tutorial, Open);
        Do("click continueButton", "click skinsButton");
        Assert.Equal("Snow: unlocked\nRuby: level 2\nLeaf: level 3", Text("skinsText"));
        Do("click closeButton", "type nameInput Bo", "click playButton");
        Assert.Equal((StartOffer, "Bo"), (Open, Values.Instance.PlayerName));
        AdNetwork.Fill = false;
        Start("click playButton");
        Assert.Equal((Game, "Bo"), (Open, Player.name));
        Assert.Contains((AnalyticManager.PlayButtonClicked, 0f), Analytics.Events);
    }

    [Fact]
    public void StartOfferStartsAtTheOfferLevelOnlyForAFinishedAd()
    {
        PlayerPrefs.SetInt("TutorialShowed", 1);
        Start("click playButton", "click watchButton");
        Assert.Equal(3, Player.Level);
        Start("click playButton", "click skipButton");
        Assert.Equal(1, Player.Level);
        AdNetwork.WatchToEnd = false;
        Start("click playButton", "click watchButton");
        Assert.Equal((Game, 1), (Open, Player.Level));
    }

    [Fact]
    public void GameScreenShowsControlsScreenshotBoostAndCountdown()
    {
        StartAlone();
        GameScreen game = GameScreen.Instance;
        Assert.True(game.staticController.activeSelf && !game.dynamicController.activeSelf);
        RectTransform button = (RectTransform)game.takeScreenshot.transform;
        Do("wait 5.5");
        // After 11 seconds the screenshot button has moved 150 left of where it was at 5.5
        // seconds.
        Assert.Equal(new Vector2(0, -50), button.anchoredPosition);
        Do("wait 5.5");
        Assert.Equal(new Vector2(-150, -50), button.anchoredPosition);
        Do("click takeScreenshot");
        Assert.Equal(0, game.controlPanelGroup.alpha);
        Do("wait 0.1");
        Color[] pixels = ((Texture2D)game.screenshotImage.texture).GetPixels();
        // The capture has 1280 * 720 = 921600 pixels; pixel 1279, the last of the first row, is
        // white, while pixel 0 keeps the zero color of the blank capture.
        Assert.Equal((1f, 1280 * 720, Color.white, new Color()), (game.controlPanelGroup.alpha, pixels.Length, pixels[1279], pixels[0]));
        Do("hold boostButton", "wait 1");
        // The last argument is a precision of one decimal place, so roughly 0.6 to 0.7 passes.
        Assert.Equal(2f / 3, BarOf(game).value, 1);
        Do("release boostButton", "stick 1 0", "wait 5.5");
        Assert.True(game.CountDownArea.activeSelf);
        Assert.Matches(@"^4\.\d sec\.$", Text("countDownText"));
        Do("stick -1 0", "wait 1");
        Assert.False(game.CountDownArea.activeSelf);
        Do("stick 1 0", "wait 5");
        Assert.True(Player.IsAlive);
        Do("wait 1");
        Assert.Equal((Dead, "You left the arena!"), (Open, Text("messageText")));
        // The waits since the start add up to 5.5 + 5.5 + 0.1 + 1 + 5.5 + 1 + 5 + 1 = 24.6
        // seconds, inside the 24 to 25 range.
        Assert.InRange(ScoreManager.LastSurviveTime, 24, 25);
        Do("click WatchButton", "wait 5.1", "click takeScreenshot", "wait 1");
        // After the revive the button is back at its 11-second place.
        Assert.Equal(new Vector2(-150, -50), button.anchoredPosition);
    }

    [Fact]
    public void PlayerSteersBoostsEatsLevelsAndIsEaten()
    {
        StartAlone();
        Do("stick 0 1", "wait 1");
        float plain = Player.transform.position.y;
        Do("hold boostButton", "wait 1");
        // The distance covered in the boosted second is twice plain, compared to 2 decimal places.
        Assert.Equal(2 * plain, Player.transform.position.y - plain, 2);
        Assert.True(Player.BoostTime < 2);
        Do("release boostButton");
        Meet(1, 1, 0, 100);
        // A meal worth 100 points gives the player 50 points, one kill and a mass of 67.
        Assert.Equal(("You ate Anna! +50", 50, 1, 67), (Text("messageText"), Player.Point, Player.KillCount, Player.Mass));
        Meet(2, 1, 0, 200);
        // The second meal lifts the player to level 2, with the experience bar at 67 of 200 and a
        // boost time of 3.
        Assert.Equal((2, "2", 67f / 200, 3f), (Player.Level, Text("m_LevelText"), BarOf(ExperianceBar.Instance).value, Player.BoostTime));
        Assert.True(Get<Animator>("m_LevelUpAnimator").GetCurrentAnimatorStateInfo(0).IsName("Show"));
        Assert.Equal(6, Get<Camera>("m_Camera").orthographicSize);
        // A unit two levels above the player ends the run.
        Meet(3, 3, 0, 0);
        Assert.Equal((Dead, "Cleo ate you!"), (Open, Text("messageText")));
    }

    [Fact]
    public void ScoreBoardRanksLivingUnitsByLevelThenMass()
    {
        StartAlone();
        Other(1).Spawn(new Vector2(3, 0), 2, 10, 0, 0);
        Other(2).Spawn(new Vector2(-3, 0), 2, 50, 0, 0);
        Other(7).Spawn(new Vector2(0, 3), 1, 50, 0, 0);
        Do("wait 0.5");
        ScoreBoard board = Object.FindObjectsOfType<ScoreBoard>().Single();
        // The two level 2 units come first, with mass 50 ahead of mass 10, then the level 1 unit
        // with mass 50, then the player.
        Assert.Equal(new[] { "Bob", "Anna", "Maximili", "Player" }, board.Names.Take(4).Select(n => n.text));
        // Only four units are alive, so the fifth name slot is hidden.
        Assert.Equal((false, "Level : 1", "0", "0", 2), (board.Names[4].IsActive(), board.pLevel.text, board.pScore.text, board.pKill.text, board.FirstPlayerIndex));
        float duration = board.FirstPlayerDuration;
        Do("wait 1");
        // Exact float equality: the duration grows by just the second waited.
        Assert.Equal(duration + 1, board.FirstPlayerDuration);
    }

    [Fact]
    public void ReviveCountsDownAndAFinishedAdResumesTheRun()
    {
        StartAlone();
        Meet(1, 1, 0, 100);
        Do("wait 2");
        Eaten();
        // Both texts quote the 50 points and level 1 from the meal before the death.
        Assert.Equal(("Keep your score 50 and \nLevel 1 by watching a video", "tap in 5 seconds"), (Text("MessageText"), Text("WaitText")));
        float time = ScoreManager.LastSurviveTime;
        Do("click WatchButton", "wait 1");
        Assert.Equal((Game, 1, 67, 50, 1), (Open, Player.Level, Player.Mass, Player.Point, Player.KillCount));
        Eaten();
        // The survive time grew only by the 1 second waited after the revive plus the short Meet
        // step, so the run was resumed rather than restarted.
        Assert.InRange(ScoreManager.LastSurviveTime, time + 1, time + 1.2f);
        Do("wait 6");
        // Six seconds after the death prompt, its countdown has run out and only Close remains.
        Assert.Equal(("Close", false), (Text("CloseButtonText"), Screen<ReviveScreen>(Dead).WatchButton.gameObject.activeSelf));
        Do("click CloseButton");
        Assert.Equal(Menu, Open);
    }

    [Theory]
    [InlineData(true, false, "You should finish the ad to revive!")]
    [InlineData(false, true, "Ad can't be loaded!")]
    public void ReviveWithoutAFinishedAdEndsTheRun(bool fill, bool watchToEnd, string message)
    {
        // Each row turns off one of the two flags that a finished ad needs, and each failure
        // returns to the menu with its own message.
        AdNetwork.Fill = fill;
        AdNetwork.WatchToEnd = watchToEnd;
        StartAlone();
        Eaten();
        Do("click WatchButton");
        Assert.Equal((Menu, message), (Open, Text("messageText")));
    }

    [Fact]
    public void CongratsShowsEachUnlockedSkinBeforeTheScreenshot()
    {
        StartAlone();
        Do("click takeScreenshot", "wait 0.1");
        // A meal worth 600 points unlocks two skins, so the congrats screen shows skins[1] and
        // then skins[2] before the screenshot.
        Meet(1, 1, 0, 600);
        Eaten();
        Do("click CloseButton");
        CongratsScreen congrats = Screen<CongratsScreen>(Congrats);
        Skin[] skins = GameManager.Instance.SkinStore.Skins;
        Assert.Equal((Congrats, skins[1].outlineColor), (Open, congrats.skinOutlineImage.color));
        Do("click fbButton", "click twButton");
        Assert.Matches("(?s)Facebook share: Hey!.*Twitter share: Hey!", Output);
        Do("click closeButton");
        Assert.Equal((skins[2].skinSprite.texture, skins[2].outlineColor), (congrats.skinImage.texture, congrats.skinOutlineImage.color));
        Do("click closeButton");
        Assert.Equal(Screenshot, Open);
    }

    [Fact]
    public void ScreenshotScreenSharesThePreviewAndClearsIt()
    {
        StartAlone();
        Do("click takeScreenshot", "wait 0.1");
        Eaten();
        Do("click CloseButton");
        // The preview keeps the 1280x720 screen shape: 100 high and 100 * 1280 / 720, about 177.8,
        // wide.
        Assert.Equal((Screenshot, new Vector2(100 * (1280f / 720f), 100)), (Open, Get<RawImage>("ssImage").rectTransform.sizeDelta));
        Do("click tweetButton");
        Assert.Matches(@"Twitter share: Hey! Look at .*id=com\.example\.arena \[1280x720\]", Output);
        Do("click closeButton");
        Assert.Equal((Menu, false), (Open, GameManager.Instance.screenshotTaken));
    }

    [Fact]
    public void MenuAfterARunSendsResultsAndShowsAnInterstitial()
    {
        StartAlone();
        Meet(1, 1, 0, 100);
        // A run longer than 31 seconds is followed by an interstitial ad on the way back to the
        // menu.
        Do("wait 31");
        Eaten();
        Do("click CloseButton");
        Assert.Contains((AnalyticManager.PlayTime, ScoreManager.LastSurviveTime), Analytics.Events);
        Assert.Contains((AnalyticManager.LastScore, 50f), Analytics.Events);
        Assert.Contains("Ad shown: video", Output);
        CanvasGroup menu = Screen<MenuScreen>(Menu).canvasGroup;
        // The menu stays locked until 3 seconds have passed, then shows the best values from this
        // run.
        Assert.False(menu.interactable);
        Do("wait 3");
        Assert.Equal((true, "50", "1", "1"), (menu.interactable, Text("bestScoreText"), Text("bestKillText"), Text("bestLevelText")));
    }

    [Fact]
    public void RatePopupButtonsKeepTheirStateAcrossRestarts()
    {
        // With 2 sessions saved, this start is the third and the run lasts over 61 seconds, so the
        // rate popup appears instead of the interstitial.
        PlayerPrefs.SetInt("SessionCount", 2);
        StartAlone();
        Do("wait 61");
        Eaten();
        Do("click CloseButton");
        Assert.True(Rate.panel.activeSelf);
        Assert.DoesNotContain("Ad shown: video", Output);
        Do("click laterButton", "wait 1.1");
        // Later sets Remind, closes the popup within 1.1 seconds and shows the menu's rate button.
        Assert.Equal((Remind, false, true), (Rate.RateStatus, Rate.panel.activeSelf, Rate.rateButtonAtMenu.gameObject.activeSelf));
        // A restart reads the saved Remind status, so the menu button is still shown.
        Start();
        Assert.Equal((Remind, true), (Rate.RateStatus, Rate.rateButtonAtMenu.gameObject.activeSelf));
        Do("click rateButtonAtMenu");
        Assert.Equal((Showed, false), (Rate.RateStatus, Rate.rateButtonAtMenu.gameObject.activeSelf));
        Assert.Contains("Open URL: market://details?id=com.example.arena", Output);
        Rate.ShowPopup();
        Do("click noButton");
        Assert.Equal(Ignore, Rate.RateStatus);
        Rate.ShowPopup();
        Do("click rateButton");
        Assert.Equal(Showed, Rate.RateStatus);
        // Substring(10) strips the 10-character RateMyApp_ prefix; the names must appear in the
        // order the buttons were pressed.
        Assert.Equal(new[] { "PopupRate_Later", "FromMainMenu", "PopupRate_No", "PopupRate_Yes" },
            Analytics.Events.Where(e => e.name.StartsWith("RateMyApp_")).Select(e => e.name.Substring(10)));
    }

    [Theory]
    [InlineData("None", "1/1/2000", 61, true)]
    [InlineData("None", "1/1/2000", 60, false)]
    [InlineData("Remind", "1/1/2000", 61, true)]
    [InlineData("Remind", null, 61, false)]
    [InlineData("Ignore", "1/1/2000", 99, false)]
    public void RatePopupShowsOnlyWhenItsRulesAllow(string status, string remindDate, float gameLength, bool expected)
    {
        PlayerPrefs.SetString("RateStatus", status);
        PlayerPrefs.SetInt("SessionCount", 3);
        PlayerPrefs.SetInt("RateSessionCount", 1);
        // A null row saves today's date as the remind date, so a Remind status is not due yet; the
        // other rows use a past date.
        PlayerPrefs.SetString("RemindDate", remindDate ?? DateTime.Now.ToString("M/d/yyyy"));
        Start();
        // A None status needs a game longer than 60 seconds: 61 shows, 60 does not; Ignore never
        // shows.
        Assert.Equal(expected, Rate.CanShowRate(gameLength));
    }

    [Fact]
    public void EachStartCountsASessionAndRefreshesTheMenuRateButton()
    {
        PlayerPrefs.SetString("RateStatus", "Ignore");
        PlayerPrefs.SetInt("SessionCount", 4);
        Start();
        // The saved 4 becomes 5 on this start and 6 on the next; with the Ignore status the menu
        // button is hidden at 5 and shown at 6.
        Assert.Equal((5, false), (Utils.instance.SessionCount, Rate.rateButtonAtMenu.gameObject.activeSelf));
        Start();
        Assert.Equal((6, true), (Utils.instance.SessionCount, Rate.rateButtonAtMenu.gameObject.activeSelf));
    }

    [Fact]
    public void UnitsOfTheSameLevelAndMassDoNotEatEachOther()
    {
        StartAlone();
        Meet(1, 1, 17, 0);
        // Equal level and equal mass of 17: neither unit eats the other and the player's mass is
        // unchanged.
        Assert.Equal((17, true, true), (Player.Mass, Player.IsAlive, Other(1).IsAlive));
    }
}
