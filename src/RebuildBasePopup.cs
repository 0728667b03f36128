/*
 * Waits, while the game is idle, for each fallen base to report its fall, and then opens the
 * rebuild popup. That popup pauses the game and offers a video that rebuilds the fallen bases. The
 * number of FallenBaseUI objects counted on enable is the number of fall events it waits for. The
 * subscription is dropped when that count reaches zero or when the object is disabled. If neither
 * an interstitial nor a rewarded ad is ready, the popup hides itself and the upgrade notification
 * is shown instead.
 */
using _Project.Scripts.GamePlay.FallenBase;
using _Project.Scripts.GamePlay.Services;
using _Project.Scripts.UI.Upgrade;
using _Project.Scripts.Audio;
using _Project.Scripts.Constants;
using TMPro;
using UnityEngine;

public class RebuildBasePopup : IPopup
{
    [SerializeField] private UpgradeAd upgradeAd;
    [SerializeField] private TMP_Text noThanks;
    private int fallenBaseCount;

    public override void Start()
    {

    }

    private void OnEnable()
    {
        if (GameManager.currentGameState != GameState.Idle) return;
        // Counts the FallenBaseUI objects present right now; with 3 of them, the popup opens on
        // the third fall event.
        fallenBaseCount = FindObjectsByType<FallenBaseUI>(FindObjectsSortMode.None).Length;
        if (fallenBaseCount == 0) return;
        EventsController.OnPlayerBaseFallEvent += PlayerBaseFallCallback;
    }

    private void PlayerBaseFallCallback()
    {
        fallenBaseCount--;
        print($"{GetType()} f {fallenBaseCount}");
        if (fallenBaseCount > 0) return;
        // Unsubscribing here matters because a further event would take the count to -1, fail the
        // check above, and open the popup again.
        EventsController.OnPlayerBaseFallEvent -= PlayerBaseFallCallback;
        ShowRebuildPopup();
    }

    private void OnDisable()
    {
        // Removing a handler that was never added, as when OnEnable returned early, leaves the
        // event unchanged.
        EventsController.OnPlayerBaseFallEvent -= PlayerBaseFallCallback;
    }

    [Button]
    public void ShowRebuildPopup()
    {
        UIManager.Instance.ShowPopup(PopupType.REBUILD);
    }

    public override void OnPopupOpen()
    {
        GameManager.Instance.OnGameBreak();
        SoundController.Instance.FadeOutMusic(1f);

        // With either ad kind ready the popup stays visible with its timer stopped; otherwise it
        // deactivates itself, shows the upgrade notification and clears WatchVideo.
        if (AdManager.IsInterstitialReady || AdManager.IsRewardedReady)
        {
            upgradeAd.StopTimer();
            noThanks.text = Language.Instance.NO_THANKS;
            AnalyticsController.LogButton(AnalyticNames.button_view_rebuild_pop_up);
            gameObject.SetActive(true);
        }
        else
        {
            AnalyticsController.LogButton(AnalyticNames.button_view_rebuild_pop_up_no_ads);
            gameObject.SetActive(false);
            upgradeAd.ShowNotification();
            upgradeAd.WatchVideo = false;
        }
    }

    public void OnRebuildPressed()
    {
        GameManager.Instance.OnGameBreak();
        // The video starts and the popup closes right away, not after the video; DoUpgrade runs
        // only through the callback handed to ShowVideo, and it ignores its index.
        Ads.ShowVideo(DoUpgrade, null,"rebuild");
        upgradeAd.StopTimer();
        ClosePopup();
    }

    public void OnNoThanksPressed()
    {
        AnalyticsController.LogButton(AnalyticNames.button_press_rebuild_pop_up_no_thanks);
        ClosePopup();
    }
    
    public override void DoUpgrade(int index)
    {
        ResourceController.Instance().FallenRebuild();
        
        AnalyticsController.LogRebuildBase();
        AnalyticsController.LogFireBase(AnalyticNames.EVENT_NAME_REBUILD_BASE);
    }
}
