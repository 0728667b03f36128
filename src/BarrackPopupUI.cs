/*
 * Popup for one soldier type that shows its stored soldier count and a fixed coin price. Soldiers
 * are added either by paying basePrice coins or by watching a rewarded video. Both paths write the
 * new count through PPController and then redraw the labels.
 */
using TMPro;
using UnityEngine;
using EasyButtons;

public class BarrackPopupUI : IPopup
{
    public NPCType npcType;
    [SerializeField] private int basePrice;

    [SerializeField] private TMP_Text title;
    [SerializeField] private TMP_Text counterText;
    [SerializeField] private TMP_Text priceText;
    [SerializeField] private CanvasGroup buyCoinHolder;
    [SerializeField] private CanvasGroup buyAdHolder;
    [SerializeField] private TMP_Text plusCoin;
    [SerializeField] private TMP_Text plusAd;
    /// <summary>
    /// The number of soldiers one video grants. The coin button always grants one.
    /// </summary>
    [SerializeField] private int incAdPlus = 5;
    public override void OnPopupOpen() {
        base.OnPopupOpen();
        UpdateInfo();
    }

    private void UpdateInfo() {
        title.text = npcType.ToString().ToUpper();
        counterText.text = $"{PPController.GetSoldierCount(npcType)}";
        priceText.text = $"{basePrice}";
        plusCoin.text = "+1";
        plusAd.text = $"+{incAdPlus}";
    }

    public void OnButtonPressed() {
        SendMessageWithType(MsgType.NOTICE_BUY_SOLDIER, SendMsgType.SEND_MSG_COMMON);
    }

    public void OnAdButtonPressed() {
        // The count changes only inside the completion callback passed as the first argument. The
        // video is tagged "barrack".
        Ads.ShowVideo(() =>
        {
            PPController.AddSoldierCount(npcType, incAdPlus);
            UpdateInfo();
        }, null, "barrack");
    }

    public override void DoUpgrade(int index) {
        // If the coins can't be spent, the count stays as it is.
        if (!PlayerData.UseCoin(basePrice))
            return;

        PPController.AddSoldierCount(npcType);
        UpdateInfo();
    }
}
