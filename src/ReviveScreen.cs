/*
 * Offers to continue a lost game by watching a rewarded ad. ShowScreen fills in the last score and
 * level, resets the watch button and starts a countdown. When the countdown runs out, the watch
 * button fades and is removed, and the close button reads Close. A finished ad restarts the game
 * from the stored results; any other ad result, a missing ad or the close button ends the game.
 */
#pragma warning disable 1591
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class ReviveScreen : UIScreen
{

    const string CLOSE_OFFER_TEXT = "No, thanks";
    const string CLOSE_EXPIRED_TEXT = "Close";

    public Animator PanelAnim;
    public Button WatchButton, CloseButton;
    public CanvasGroup WatchButtonRenderer;
    public TextMeshProUGUI CloseButtonText;
    public TextMeshProUGUI MessageText;
    public TextMeshProUGUI WaitText;
    public GameObject OfferExpiredText;

    float m_WaitTime;
    WaitForSeconds wfs = new WaitForSeconds(1f);
    WaitForEndOfFrame wfef = new WaitForEndOfFrame();

    public ReviveScreen()
    {
    } 

    private void Awake()
    {
        WatchButton.onClick.AddListener(() => {
            AnalyticManager.SendEvent(AnalyticManager.ReviveButtonClicked);
            // Stopping the countdown here keeps the watch button from fading out while the ad is
            // shown.
            StopAllCoroutines();
            if (AdManager.Instance.IsRewardedAdLoaded())
            {
                AdManager.Instance.ShowRewardedAd();
            }
            else
            {
                Notifier.instance.AddMessage("Ad can't be loaded!");
                GameManager.Instance.FinishGameFromRevive();
            }
        });

        CloseButton.onClick.AddListener(()=> {
            AnalyticManager.SendEvent(AnalyticManager.CloseReviveButtonClicked);
            GameManager.Instance.FinishGameFromRevive();
        });
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Ad results are only handled while this screen is enabled.
        AdManager.OnRewardedAdResult += AdManager_OnRewardedAdResult;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        AdManager.OnRewardedAdResult -= AdManager_OnRewardedAdResult;
    }

    public override void ShowScreen()
    {
        AnalyticManager.SendEvent(AnalyticManager.ReviveScreenOpened);
        MessageText.text = string.Format("Keep your score {0} and \nLevel {1} by watching a video", ScoreManager.LastScore, ScoreManager.LastLevel);
        CloseButtonText.text = CLOSE_OFFER_TEXT;
        WatchButtonRenderer.interactable = true;
        WatchButtonRenderer.alpha = 1;
        WatchButton.gameObject.SetActive(true);
        OfferExpiredText.SetActive(false);
        PanelAnim.Play("Show", 0, 0f);
        StartCoroutine(WaitForDismiss());
    }

    public override void HideScreen()
    {
        base.HideScreen();

        if(!AdManager.Instance.IsRewardedAdLoaded())
        {
            AdManager.Instance.RequestRewardedAd(null);
        }
    }
     
    private void AdManager_OnRewardedAdResult(string placementId, AdManager.AdStatus status, AdManager.RewardedVideoResult result)
    {
        if(result == AdManager.RewardedVideoResult.CLOSE_FINISHED)
        {
            // Restarts at the last level with the stored score and kills; the second argument is
            // LastMass / (LastLevel * LevelPoint) * 100, e.g. mass 600 at level 3 with LevelPoint
            // 100 gives 200.
            GameManager.Instance.StartGame(ScoreManager.LastLevel, (ScoreManager.LastMass / (ScoreManager.LastLevel * Values.Instance.LevelPoint)) * 100, ScoreManager.LastScore, ScoreManager.LastKill, true);
            AdManager.Instance.StartRewardedRequestRoutine();
        }
        else
        {
            Notifier.instance.AddMessage("You should finish the ad to revive!");
            GameManager.Instance.FinishGameFromRevive();
        }
    }

    IEnumerator WaitForDismiss()
    {
        // The countdown drops by one each second from ReviveDuration: 5 shows 5, 4, 3, 2, 1 and
        // then expires; a fractional value such as 2.5 shows 2.5, 1.5 and 0.5.
        m_WaitTime = Values.Instance.ReviveDuration;

        while (m_WaitTime > 0)
        {
            WaitText.text = string.Format("tap in {0} seconds", m_WaitTime.ToString());
            yield return wfs;
            m_WaitTime--;
        }

        OfferExpiredText.SetActive(true);
        WatchButtonRenderer.interactable = false;

        // Alpha falls by 2 per second, so the fade from 1 takes about half a second.
        while (WatchButtonRenderer.alpha > 0)
        {
            WatchButtonRenderer.alpha -= Time.deltaTime * 2f;
            yield return wfef;
        }
        CloseButtonText.text = CLOSE_EXPIRED_TEXT;
        WatchButton.gameObject.SetActive(false);
    }
}
