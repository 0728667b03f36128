/*
 * Shows the tower's damage and armor levels with their next prices, and buys an upgrade when
 * confirmed. A level-up button sends a notice message unless that stat is at its maximum.
 * DoUpgrade takes the message type, spends coins, upgrades the stat and refreshes the display
 * through SetInfo. Opening the popup also registers tutorial actions that show or hide the
 * tutorial hand.
 */
using UnityEngine;
using TMPro;

public class BlackSmithPopupUI : IPopup
{
    [SerializeField]
    private TMP_Text damageLevelText;
    [SerializeField]
    private TMP_Text damagePrice;
    [SerializeField]
    private CanvasGroup damageHolder;
    [SerializeField]
    private TMP_Text armorLevelText;
    [SerializeField]
    private TMP_Text armorPrice;
    [SerializeField]
    private CanvasGroup armorHolder;
    [SerializeField]
    private GameObject adUpgradeDamage;
    [SerializeField]
    private GameObject adUpgradeArmor;
    [SerializeField, Header("Tutorial Stuffs")]
    private GameObject tutorialHand;
    
    public override void OnPopupOpen()
    {
        base.OnPopupOpen();

        SetInfo();
        GLOBALS.IsPopupActive = false;

        GLOBALS.TutorialBase.AddTutorialAction(() => { ReadyTutorial(true); });

        GLOBALS.TutorialBase.AddEndTutorialAction(() => { ReadyTutorial(false); });
    }

    public void ReadyTutorial(bool enable)
    {
        tutorialHand.SetActive(enable);
    }

    public override void OnPopupClose()
    {
        base.OnPopupClose();
    }

    private void SetInfo()
    {
        var levelDamage = PlayerData.Save.towerDamageLevel;
        var levelArmor = PlayerData.Save.towerArmorLevel;

        damageLevelText.text = $"DAMAGE\nLvl {levelDamage}";
        armorLevelText.text = $"ARMOR\nLvl {levelArmor}";

        var nextDPrice = GLOBALS.TowerInfo.GetUpgradeDamagePrice(levelDamage);
        var nextAPrice = GLOBALS.TowerInfo.GetUpgradeArmorPrice(levelArmor);

        // A price of -1 shows "MAX"; any other price is shown as its number, e.g. 250 shows "250".
        damagePrice.text = $"{(nextDPrice == -1 ? "MAX" : nextDPrice.ToString())}";
        armorPrice.text = $"{(nextAPrice == -1 ? "MAX" : nextAPrice.ToString())}";

        // This test uses the level constants, not the -1 price. A maxed stat's holder is dimmed to
        // 0.6 and stops blocking raycasts, so its button takes no clicks.
        var maxDamage = PlayerData.Save.towerDamageLevel == Const.MAX_TOWER_DAMAGE;
        var maxArmor = PlayerData.Save.towerArmorLevel == Const.MAX_TOWER_ARMOR;

        damageHolder.alpha = maxDamage ? 0.6f : 1f;
        damageHolder.blocksRaycasts = !maxDamage;

        armorHolder.alpha = maxArmor ? 0.6f : 1f;
        armorHolder.blocksRaycasts = !maxArmor;
    }

    public void OnDamageLevelUpPressed()
    {
        var levelDamage = PlayerData.Save.towerDamageLevel;

        // Returning here means no notice goes out for a maxed stat.
        if (levelDamage == Const.MAX_TOWER_DAMAGE)
            return;

        SendMessageWithType(MsgType.NOTICE_UPGRADE_DAMAGE, SendMsgType.SEND_MSG_COMMON);
    }

    public void OnArmorLevelUpPressed()
    {
        var levelArmor = PlayerData.Save.towerArmorLevel;

        if (levelArmor == Const.MAX_TOWER_ARMOR)
            return;

        SendMessageWithType(MsgType.NOTICE_UPGRADE_ARMOR, SendMsgType.SEND_MSG_COMMON);
    }

    /// <summary>
    /// The int is cast back to the MsgType that the press sent. If UseCoin fails, the method
    /// returns before SetInfo and the display stays as it was. A type not listed here only
    /// refreshes the display.
    /// </summary>
    public override void DoUpgrade(int index)
    {
        switch ((MsgType)index)
        {
            case MsgType.NOTICE_UPGRADE_DAMAGE:
                {
                    int nextDPrice = GLOBALS.TowerInfo.GetUpgradeDamagePrice();
                    if (PlayerData.UseCoin(nextDPrice))
                    {
                        PlayerData.UpgradeTowerDamage();
                    }
                    else
                        return;
                }
                break;
            case MsgType.NOTICE_UPGRADE_ARMOR:
                {
                    int nextAPrice = GLOBALS.TowerInfo.GetUpgradeArmorPrice();
                    if (PlayerData.UseCoin(nextAPrice))
                    {
                        PlayerData.UpgradeTowerArmor();
                    }
                    else
                        return;
                }
                break;
        }

        SetInfo();
    }
}
