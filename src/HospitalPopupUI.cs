/*
 * Shows the hospital's level-up price and buys the next level when confirmed. Opening the popup
 * counts views in PlayerData.Save.curPopupADCount and shows an interstitial once the count reaches
 * the threshold for the basic popup type. Opening also shows the top-right ad position, which
 * closing hides. DoUpgrade spends coins, raises the level and advances the tutorial, then SetInfo
 * redraws.
 */
using UnityEngine;
using TMPro;

public class HospitalPopupUI : IPopup
{
    [SerializeField]
    private CanvasGroup levelUpHolder;
    [SerializeField]
    private CanvasGroup healHolder;
    [SerializeField]
    private TMP_Text levelPriceText;
    [SerializeField]
    private TMP_Text healPriceText;
    [SerializeField]
    private TMP_Text levelUpText;
    [SerializeField]
    private GameObject adUpgrade;

    public override void OnPopupOpen()
    {
        isDoIt = true;

        int adCount = PlayerData.GetADCountByPopupUpgradeType((int)PopupUpgradeType.BasicPopup);

        doingEvent = true;
        TrackingController.Instance().Track_Upgrade(1, 0);

        // The counter rises on both open and close, so each full visit adds 2. With a threshold of
        // 4 and a count of 0, the third opening finds 4, resets the count to 0, shows the
        // interstitial and then counts 1.
        if (PlayerData.Save.curPopupADCount >= adCount)
        {
            PlayerData.Save.curPopupADCount = 0;

            GameController.Instance().ADController.ShowInterstitialAd();
        }

        var p = GameController.Instance().ADController.AdPosition[AdPosition.TopRight];

        p.gameObject.SetActive(true);

        p.Show();

        PlayerData.Save.curPopupADCount++;

        GLOBALS.IsPopupActive = true;

        base.OnPopupOpen();

        SetInfo();
    }

    public override void OnPopupClose()
    {
        var p = GameController.Instance().ADController.AdPosition[AdPosition.TopRight];

        p.gameObject.SetActive(false);

        base.OnPopupClose();

        GLOBALS.IsPopupActive = false;

        PlayerData.Save.curPopupADCount++;

        if (PlayerData.Save.trickSpecialTutorialTalk2)
        {
            PlayerData.Save.trickSpecialTutorialTalk2 = false;
        }
    }

    private void SetInfo()
    {
        var levelUp = PlayerData.Save.hospitalLevel;

        var isMaxLevel = levelUp == Const.MAX_HOSPITAL;

        if (isMaxLevel == false)
        {
            // The price is looked up by the current level, before any upgrade.
            var nextBPrice = GLOBALS.GetHospitalPriceByLevel(levelUp);

            levelPriceText.text = $"{nextBPrice}";

            levelUpText.text = $"LEVEL UP TO {levelUp} LVL";
        }
        else
        {
            levelPriceText.text = "MAX";

            levelUpText.text = $"LEVEL UP TO {levelUp} LVL";
        }

        levelUpHolder.alpha = isMaxLevel ? 0.5f : 1f;
        levelUpHolder.blocksRaycasts = !isMaxLevel;

        // The heal option is always dimmed and unclickable, whatever the level.
        healHolder.alpha = 0.5f;
        healHolder.blocksRaycasts = false;

        adUpgrade.SetActive(!isMaxLevel);
    }

    public void OnLevelUpPressed()
    {
        var levelUp = PlayerData.Save.hospitalLevel;

        if (levelUp == Const.MAX_HOSPITAL)
            return;

        SendMessageWithType(MsgType.NOTICE_UPGRADE_HOSPITAL, SendMsgType.SEND_MSG_COMMON);
    }

    public void OnHealPressed()
    {
        var heal = PlayerData.Save.hospitalHeal;

        if (heal == 1)
            return;
    }

    public override void DoUpgrade(int index)
    {
        var type = (MsgType)index;

        switch (type)
        {
            case MsgType.NOTICE_UPGRADE_HOSPITAL:
                {
                    var levelUp = PlayerData.Save.hospitalLevel;

                    // The level is checked again here, because it is read fresh when the upgrade
                    // is confirmed and not at the press.
                    if (levelUp == Const.MAX_HOSPITAL)
                        return;

                    int nextBPrice = GLOBALS.GetHospitalPriceByLevel(levelUp);

                    if (PlayerData.UseCoin(nextBPrice))
                    {
                        PlayerData.HospitalLevel();
                    }
                    else
                        return;

                    // Runs only after a paid upgrade. A failed payment returns before it, and also
                    // before SetInfo, so the display stays unchanged.
                    GLOBALS.TutorialBase.DoTutorialBaseAction();
                }
                break;
        }

        SetInfo();
    }
}
