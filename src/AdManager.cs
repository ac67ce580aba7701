/*
 * Wraps AdNetwork for two placements, a rewarded video and an interstitial. On Start it starts a
 * coroutine that requests the rewarded ad every 5 real-time seconds until one is loaded, and it
 * requests the interstitial once. ShowRewardedAd raises the static OnRewardedAdResult event with
 * finished or skipped; StartOfferScreen's listener restarts the request routine. The interstitial
 * is requested again as soon as it closes.
 */
using System;
using System.Collections;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public enum AdStatus { CLOSED }
    public enum RewardedVideoResult { CLOSE_FINISHED, CLOSE_SKIPPED }

    public static event Action<string, AdStatus, RewardedVideoResult> OnRewardedAdResult;

    public static AdManager Instance;

    private const string RewardedPlacement = "rewardedVideo";
    private const string InterstitialPlacement = "video";

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        StartRewardedRequestRoutine();
        AdNetwork.Load(InterstitialPlacement);
    }

    public bool IsRewardedAdLoaded()
    {
        return AdNetwork.IsLoaded(RewardedPlacement);
    }

    public bool CanShowRewardedAd()
    {
        return IsRewardedAdLoaded();
    }

    public void RequestRewardedAd(Action<bool> loaded)
    {
        AdNetwork.Load(RewardedPlacement);
        if (loaded != null)
            loaded(IsRewardedAdLoaded());
    }

    public void StartRewardedRequestRoutine()
    {
        StartCoroutine(RewardedRequestRoutine());
    }

    IEnumerator RewardedRequestRoutine()
    {
        // One wait object is reused on every pass; real-time seconds keep counting even when the
        // time scale is zero.
        WaitForSecondsRealtime wait = new WaitForSecondsRealtime(5f);
        // Stops once an ad is loaded, so after a rewarded ad is shown the routine must be started
        // again.
        while (!IsRewardedAdLoaded())
        {
            RequestRewardedAd(null);
            yield return wait;
        }
    }

    // The result is raised when the ad closes.
    public void ShowRewardedAd()
    {
        AdNetwork.Show(RewardedPlacement, watched =>
        {
            if (OnRewardedAdResult != null)
                OnRewardedAdResult(RewardedPlacement, AdStatus.CLOSED, watched ? RewardedVideoResult.CLOSE_FINISHED : RewardedVideoResult.CLOSE_SKIPPED);
        });
    }

    public bool CanShowInterstitialAd(float gameLength)
    {
        // Both must hold: with InterstitialMinGameTime 30, a game of 29 s never shows one.
        return gameLength >= Values.Instance.InterstitialMinGameTime && AdNetwork.IsLoaded(InterstitialPlacement);
    }

    public void ShowInterstitialAd()
    {
        AdNetwork.Show(InterstitialPlacement, watched => AdNetwork.Load(InterstitialPlacement));
    }
}
