// Plain stand-in of the ad service used by GameController: nothing is shown. A rewarded video
// counts as watched while AdManager says one is ready, and an interstitial counts as closed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ADController : MonoBehaviour
{
    public Dictionary<AdPosition, AdBanner> AdPosition = new Dictionary<AdPosition, AdBanner>();

    private void Awake()
    {
        // Each banner below this object is registered under the position it is set to.
        foreach (var banner in GetComponentsInChildren<AdBanner>(true))
        {
            AdPosition[banner.position] = banner;
        }
    }

    // The ad SDK starts with the game's ads.
    private void Start()
    {
        MaxSdk.InitializeSdk();
    }

    public void ShowInterstitialAd()
    {
        Ads.ShowInterWithCloseAction(null, "interstitial");
    }

    // onResult gets 1 when the video was watched and 0 when none was ready; without onResult a
    // watched video answers "Y" on the free-offer channel (FreeUnitPopupUI listens there).
    public void ShowRewardAd(RewardType type, Action<int> onResult = null)
    {
        Ads.ShowVideo(() =>
        {
            if (onResult != null) onResult(1);
            else EventsController.RaiseSendMsgEvent("Y", SendMsgType.SEND_MSG_FREE_OFFER);
        }, () => onResult?.Invoke(0), type.ToString());
    }
}
