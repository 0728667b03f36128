/*
 * Shows the auto miner's capacity, output per minute, level and next upgrade price in a popup, and
 * sells that upgrade for coins. The level comes from a stored counter and the price grows with it.
 * A paid upgrade bumps the counter, raises the miner level-up event and redraws the text.
 */
using TMPro;
using UnityEngine;
using EasyButtons;

public class AutoMinePopupUI : IPopup
{
   [SerializeField] private TMP_Text capacityText;
   [SerializeField] private TMP_Text capacityAddText;
    [SerializeField] private TMP_Text perMinText;
    [SerializeField] private TMP_Text perMinAddText;
    [SerializeField] private TMP_Text priceText;
    [SerializeField] private TMP_Text levelText;
    [SerializeField] private CanvasGroup levelUpHolder;
    [SerializeField] private GameObject adUpgrade;

    // Each level costs this many coins more than the one before.
    private const int PricePerLevel = 100;

    /// <summary>
    /// The stored counter starts at zero, so a stored 2 shows as Lvl 3 and costs 300 coins.
    /// </summary>
    private int Level => PPController.GetItem(PPKeys.AutoMineLevel) + 1;

    public override void OnPopupOpen() {
        base.OnPopupOpen();
        SetInfo();
    }

    private void SetInfo() {
        // Only the first AutoMiner returned is read, and the lookup uses no sort order.
        var miner = FindObjectsByType<AutoMiner>(FindObjectsSortMode.None)[0];
        capacityText.text = $"{miner.autoMinerCapacity}";
        // The rate is multiplied by 60 for display, so 0.5 shows as 30.
        perMinText.text = $"{miner.brickCreateRate * 60}";
        priceText.text = $"{Level * PricePerLevel}";
        levelText.text = $"Lvl {Level}";
    }

    public void OnButtonPressed() {
        SendMessageWithType(MsgType.NOTICE_UPGRADE_AUTO_MINE, SendMsgType.SEND_MSG_COMMON);
    }

    public override void DoUpgrade(int index) {
        // If UseCoin reports failure, the level, event and labels stay unchanged.
        if (!PlayerData.UseCoin(Level * PricePerLevel))
            return;

        PPController.AddItem(PPKeys.AutoMineLevel);
        EventsController.RaiseMinerLevelUpEvent();
        SetInfo();
    }
}
