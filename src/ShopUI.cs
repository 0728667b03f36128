/*
 * Shop popup for picking a boost: button index i stands for the BoostType whose value is i + 1,
 * and the chosen one is written back to BoostManager. Opening hides the shop button, pauses the
 * game, gives the camera zoom-in priority, and enables the remove-ads button only while ads are
 * not yet removed. Closing resumes the game and logs the exit. A store purchase listener, held
 * only while the shop is enabled, refreshes that button when the remove-ads product completes.
 */
using _Project.Scripts.UI.Upgrade;
using System;
using _Project.Scripts.Boost;
using _Project.Scripts.Constants;
using _Project.Scripts.GamePlay.Services;
using UnityEngine;
using UnityEngine.UI;

public class ShopUI : IPopup
{
    [SerializeField] private Sprite selected;
    [SerializeField] private Sprite deselected;
    [SerializeField] private Button[] buttons;
    [SerializeField] private GameObject[] buySkins;
    [SerializeField] private Sprite[] icons;
    [SerializeField] private GameObject shopButton;
    [SerializeField] private CanvasGroup removeAdButton;
    public PlayerHero PlayerHero;

    public const string LastSelectSkin = "last_select_skin";

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        // Turns the stored boost back into a button index; BoostType value 3 selects button 2.
        SelectSkin((int) BoostManager.Instance.SelectedBoostType - 1);
    }

    public void SelectSkin(int id)
    {
        // Every button is reset first, so only the chosen one ends up with the selected sprite;
        // buySkins and icons need at least as many entries as buttons.
        for (var i = 0; i < buttons.Length; i++)
        {
            buttons[i].targetGraphic.GetComponent<Image>().sprite = deselected;
            buySkins[i].SetActive(false);
            buttons[i].GetComponentInChildren<Image>().sprite = icons[i];
            buttons[i].GetComponentInChildren<Image>().sprite = icons[i];
        }

        buttons[id].targetGraphic.GetComponent<Image>().sprite = selected;
        BoostManager.Instance.SelectedBoostType = (BoostType) id + 1;
    }

    public void UnlockAd(int id)
    {
        // The analytics name uses the boost's name, except DOUBLE_IMPACT, which is logged as
        // DOUBLE_DAMAGE.
        AnalyticsController.LogButton($"{AnalyticNames.button_view_watch_or_buy_boost}{(((BoostType) id + 1).ToString() == "DOUBLE_IMPACT" ? "DOUBLE_DAMAGE" : ((BoostType) id + 1).ToString())}");

        // The shop button point is closed before the ad for the boost at this index is requested.
        Ioc.Resolve<ShopButtonPoint>().onClickOutside();
        UpgradeManager.Instance.ShowAdForSkin(((BoostType) id + 1).ToString(), id);
    }

    public void Open()
    {
        UIManager.Instance.ShowPopup(PopupType.SHOP);
    }

    public override void OnPopupOpen()
    {
        shopButton.SetActive(false);
        removeAdButton.interactable = Store.isRemoveAd == false;
        UpdateWheel();
        CameraController.Instance.SetZoomInPriority();
        GameManager.Instance.OnGameBreak();
    }

    public void Close()
    {
        UIManager.Instance.ClosePopup(PopupType.SHOP);
    }

    public override void OnPopupClose()
    {
        GameManager.Instance.OnGameReady();
        AnalyticsController.LogShopExit();
    }

    public void RemoveAds()
    {
        AnalyticsController.LogAllButton(AnalyticNames.button_remove_ads);
        Store.BuyRemoveAd();
    }

    private void OnEnable()
    {
        Store.OnPurchaseComplete += OnPurchaseComplete;
    }

    private void OnDisable()
    {
        Store.OnPurchaseComplete -= OnPurchaseComplete;
    }

    private void OnPurchaseComplete(string id, bool isComplete)
    {
        // Other product ids are ignored and isComplete is not read; the button simply follows
        // Store.isRemoveAd.
        if (id == Store.DEFAULT_REMOVE_AD) removeAdButton.interactable = Store.isRemoveAd.Equals(false);
    }

    public override void DoUpgrade(int index)
    {
    }
}
