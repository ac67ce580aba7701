/*
 * Runs the in-game HUD. On show it resets the camera size, turns on the chosen controller and
 * starts a timer; on hide it records the player's survive time, score, kills, level and mass in
 * ScoreManager for the menu and revive screens. A screenshot button rests, slides toward the
 * horizontal centre after five seconds and back five seconds later. Pressing it hides the
 * controls, captures a screenshot and shows it. Other code drives the boost slider and countdown
 * area through the public methods.
 */
#pragma warning disable 1591
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class GameScreen : UIScreen {

    public delegate void GameScreenAction();
    public static event GameScreenAction OnGameScreenOpened;
    public static event GameScreenAction OnGameScreenClosed;

    private static GameScreen instance;
    public static GameScreen Instance
    {
        get
        {
            return instance;
        }
    }
    public Unit PlayerUnit;

    public Button takeScreenshot;
    private RectTransform ssButtonRect;
    Vector2 startingPos, endPos;
    Coroutine buttonMove, buttonSlide;

    [SerializeField] private Slider m_Slider;

    public GameObject staticController;
    public GameObject dynamicController;
    public GameObject boostButton;
    public CanvasGroup controlPanelGroup;
    public Animator screenshotAnim;

    public RawImage screenshotImage;

    public GameObject CountDownArea;
    public TextMeshProUGUI countDownText;

    float startTime;
    WaitForEndOfFrame wfef = new WaitForEndOfFrame();
    WaitForSeconds wf5s = new WaitForSeconds(5f);
    WaitForSeconds wf1s = new WaitForSeconds(1f);

    /// <summary>
    /// Only the first instance is kept as Instance; a later duplicate destroys its own GameObject.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        ssButtonRect = (RectTransform)takeScreenshot.transform;
        startingPos = ssButtonRect.anchoredPosition;
        // The slide target keeps the resting y and moves x to 0.
        endPos = new Vector2(0, startingPos.y);

        takeScreenshot.onClick.AddListener(()=> {
            StartCoroutine(TakeScreenshot());
            GameManager.Instance.screenshotTaken = true;
            // Stops the slide and puts the button back at rest.
            StopCoroutine(buttonMove);
            if (buttonSlide != null)
                StopCoroutine(buttonSlide);
            ssButtonRect.anchoredPosition = startingPos;
        });
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    public override void ShowScreen()
    {

        FollowingCamera.instance.ResetSize();
        ssButtonRect.anchoredPosition = startingPos;
        // Playing at normalized time 1 jumps the screenshot animation to its last frame instead of
        // playing it.
        screenshotAnim.Play("TakeScreenshot", 0, 1f);
        takeScreenshot.enabled = true;

        buttonMove = StartCoroutine(WaitForButtonMove(endPos, .3f));

        if (GameManager.Instance.SelectedControllerType == GameManager.ControllerType.Static)
            staticController.SetActive(true);
        else
            dynamicController.SetActive(true);

        // Subtracting GameLenght counts time already played: with GameLenght 30 and Time.time 100,
        // startTime is 70, and hiding at 130 records 60 seconds.
        startTime = Time.time - GameManager.Instance.GameLenght;

        if (OnGameScreenOpened != null)
            OnGameScreenOpened();
    }

    public override void HideScreen()
    {
        if (GameManager.Instance.SelectedControllerType == GameManager.ControllerType.Static)
            staticController.SetActive(false);
        else
            dynamicController.SetActive(false);
        
        // Stored before OnGameScreenClosed fires, so handlers of that event already see this run's
        // results.
        ScoreManager.LastSurviveTime = Time.time - startTime;
        ScoreManager.LastScore = PlayerUnit.Point;
        ScoreManager.LastKill = PlayerUnit.KillCount;
        ScoreManager.LastLevel = PlayerUnit.Level;
        ScoreManager.LastMass = PlayerUnit.Mass;

        if (OnGameScreenClosed != null)
            OnGameScreenClosed();
    }

    public void SetCountDownStatus(bool status)
    {
        CountDownArea.SetActive(status);
    }

    public void UpdateCountDown(float countDown)
    {
        // F1 gives one decimal: 4.26 becomes "4.3 sec.".
        countDownText.SetText(string.Format("{0} sec.", countDown.ToString("F1")));
    }

    /// <summary>
    /// Waits 5 s, slides the button in over the given seconds, waits 5 s more and slides it back;
    /// buttonSlide tracks the running slide so the click handler can stop it.
    /// </summary>
    IEnumerator WaitForButtonMove(Vector2 end, float seconds)
    {
        yield return wf5s;
        yield return buttonSlide = StartCoroutine(MoveOverSeconds(startingPos, end, seconds));
        yield return wf5s;
        yield return buttonSlide = StartCoroutine(MoveOverSeconds(end, startingPos, seconds));        
    }

    IEnumerator MoveOverSeconds(Vector2 start, Vector2 end, float seconds)
    {
        float elapsedTime = 0;
        while (elapsedTime <= seconds)
        {
            // The interpolation factor runs from 0 toward 1 over the duration; the loop can end
            // just short of 1, so the position is snapped to end afterwards.
            ssButtonRect.anchoredPosition = Vector2.Lerp(start, end, (elapsedTime / seconds));           
            elapsedTime += Time.deltaTime;
            yield return wfef;
        }
        ssButtonRect.anchoredPosition = end;
    }

    public void SetBoostBarFill(float val)
    {
        m_Slider.value = val;
    }

    public void SetFullBoost()
    {
        StartCoroutine(FillInTime());
    }

    IEnumerator FillInTime()
    {
        // MoveTowards clamps at 1, so the exact comparison ends the loop; at 1.5 per second a
        // slider at 0 fills in about two thirds of a second.
        while (m_Slider.value != 1f)
        {
            yield return wfef;
            m_Slider.value = Mathf.MoveTowards(m_Slider.value, 1f, Time.deltaTime * 1.5f);
        }
    }

    IEnumerator TakeScreenshot()
    {
        // The button and control panel are hidden before the capture so they are not in the image,
        // and the button stays unclickable for one more second after it reappears.
        takeScreenshot.enabled = false;
        takeScreenshot.gameObject.SetActive(false);
        controlPanelGroup.alpha = 0;
        yield return StartCoroutine(CaptureScreenshot.instance.TakeScreenshotWithLogoCoroutine());
        controlPanelGroup.alpha = 1;
        takeScreenshot.gameObject.SetActive(true);
        screenshotAnim.Play("TakeScreenshot", 0, 0f);
        screenshotImage.texture = CaptureScreenshot.instance.ScreenshotWithLogoTexture;
        yield return wf1s;
        takeScreenshot.enabled = true;
    }
}
