/*
 * Main menu: shows the player's name and best score, kills and level, and routes the play, skins
 * and tutorial buttons. When it opens after the dead or screenshot screen, it sends the last
 * game's analytics. It then offers at most one of the rate popup or an interstitial ad, trying the
 * popup first.
 */
#pragma warning disable 1591
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class MenuScreen : UIScreen
{
    public CanvasGroup canvasGroup;
    public RectTransform MenuContainer;
    public InputField nameInput;
    public GameObject crossPromoButton;
    public Button playButton, leaderboardButton, skinsButton, tutorialButton;
    public Image Banner;
    public GameObject ScorePanel;
    public TextMeshProUGUI controllerToggleText;
    public TextMeshProUGUI bestScoreText;
    public TextMeshProUGUI bestKillText;
    public TextMeshProUGUI bestLevelText;
    public Transform notSoDirty, notDirty;

    Vector2 vec2y = new Vector2(0, 1);

    public MenuScreen()
    {
    }

    private void Awake()
    {
    }

    void Start()
    {
        playButton.onClick.AddListener(Handle_PlayButtonClick);

        skinsButton.onClick.AddListener(() =>
        {
            UIScreenController.Instance.OpenSkins();
        });

        tutorialButton.onClick.AddListener(() =>
        {
            TutorialScreen.from = 0;
            UIScreenController.Instance.OpenTutorial();
        });
    }

    private void Handle_PlayButtonClick()
    {
        // The typed name is saved before any route is taken, including the tutorial one.
        Values.Instance.PlayerName = nameInput.text;

        if (TutorialScreen.TutorialShowed)
        {
            // With a rewarded ad available the start-offer screen opens instead; otherwise a game
            // starts at level 1 with no score or kills and a final false argument, where the
            // revive path passes true.
            if (!AdManager.Instance.CanShowRewardedAd())
            {
                GameManager.Instance.StartGame(1, 16.7f, 0, 0, false);
                AnalyticManager.SendEvent(AnalyticManager.PlayButtonClicked);
            }
            else
            {
                UIScreenController.Instance.OpenStartOfferScreen();
            }
        }
        else
        {
            // Before the tutorial has been shown, Play leads to it first, with from set to 1 as
            // FirstScreen's play button does, while the menu's tutorial button uses 0.
            TutorialScreen.from = 1;
            UIScreenController.Instance.OpenTutorial();
        }   
    }

    public override void ShowScreen()
    {
        if(UIScreenController.Instance.PreviousScreenType == UIScreenType.Screenshot ||
            UIScreenController.Instance.PreviousScreenType == UIScreenType.Dead)
        {
            SendGameAnalytics();

            if(RatePopup.instance.CanShowRate(ScoreManager.LastSurviveTime))
            {
                RatePopup.instance.ShowPopup();
            }
            else if (AdManager.Instance.CanShowInterstitialAd(ScoreManager.LastSurviveTime))
            {
                // Menu input is blocked for three seconds around the interstitial;
                // WaitForSecondsRealtime keeps counting even if Time.timeScale changes while the
                // ad shows.
                StartCoroutine(WaitForAd());
                AdManager.Instance.ShowInterstitialAd();
            }          
        }

        nameInput.text = Values.Instance.PlayerName;
        bestScoreText.text = ScoreManager.BestScore.ToString();
        bestKillText.text = ScoreManager.BestKill.ToString();
        bestLevelText.text = ScoreManager.BestLevel.ToString();
    }

    IEnumerator WaitForAd()
    {
        canvasGroup.interactable = false;
        yield return new WaitForSecondsRealtime(3f);
        canvasGroup.interactable = true;
    }

    private void SendGameAnalytics()
    {
        AnalyticManager.SendEvent(AnalyticManager.PlayTime, ScoreManager.LastSurviveTime);
        AnalyticManager.SendEvent(AnalyticManager.LastScore, ScoreManager.LastScore);
        AnalyticManager.SendEvent(AnalyticManager.LastLevel, ScoreManager.LastLevel);
        AnalyticManager.SendEvent(AnalyticManager.LastKill, ScoreManager.LastKill);

        // Exactly one controller-type event is sent each time these analytics go out.
        if(GameManager.Instance.SelectedControllerType == GameManager.ControllerType.Static)
        {
            AnalyticManager.SendEvent(AnalyticManager.ControllerTypeStatic);
        }
        else
        {
            AnalyticManager.SendEvent(AnalyticManager.ControllerTypeDynamic);
        }
    }
}
