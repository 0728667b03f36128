// Plain stand-in of the ad service: nothing is shown. A rewarded video counts as watched while
// AdManager says one is ready, and an interstitial counts as closed.
using System;
using UnityEngine;

public static class Ads
{
    public static void ShowInterWithCloseAction(Action onClose, string positionId = null)
    {
        // With remove-ads bought or no interstitial ready none is shown, and play goes on the same way.
        if (AdManager.IsInterstitialReady && !Store.isRemoveAd)
            Debug.Log($"Ads: interstitial at {positionId} closed");
        onClose?.Invoke();
    }

    public static void ShowVideo(Action onSuccess, Action onFail, string placement)
    {
        if (AdManager.IsRewardedReady)
        {
            Debug.Log($"Ads: rewarded video {placement} watched");
            onSuccess?.Invoke();
        }
        else
        {
            Debug.Log($"Ads: no rewarded video ready for {placement}");
            onFail?.Invoke();
        }
    }

    // The int is the ad state passed on success: 1 means watched.
    public static void ShowVideo(Action<int> onSuccess, Action onFail, string placement)
    {
        ShowVideo(onSuccess == null ? (Action) null : () => onSuccess(1), onFail, placement);
    }
}
