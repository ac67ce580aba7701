/*
 * Offers a rewarded ad before a game. A watched ad starts the game at StartOfferLevel. Skipping, a
 * skipped ad or an ad that was never loaded starts at level 1. The result listener is attached
 * only while the screen is active, and each result restarts the rewarded request routine.
 */
using UnityEngine.UI;

public class StartOfferScreen : UIScreen
{
    public Button watchButton, skipButton;

    private void Awake()
    {
        watchButton.onClick.AddListener(() => AdManager.Instance.ShowRewardedAd());
        skipButton.onClick.AddListener(StartPlain);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AdManager.OnRewardedAdResult += AdManager_OnRewardedAdResult;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        AdManager.OnRewardedAdResult -= AdManager_OnRewardedAdResult;
    }

    private void AdManager_OnRewardedAdResult(string placementId, AdManager.AdStatus status, AdManager.RewardedVideoResult result)
    {
        AdManager.Instance.StartRewardedRequestRoutine();
        if (result == AdManager.RewardedVideoResult.CLOSE_FINISHED)
            GameManager.Instance.StartGame(Values.Instance.StartOfferLevel, 16.7f, 0, 0, false);
        else
            StartPlain();
    }

    private void StartPlain()
    {
        GameManager.Instance.StartGame(1, 16.7f, 0, 0, false);
    }
}
