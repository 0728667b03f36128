using TMPro;
using UnityEngine;
using EasyButtons;

public class BarrackPopupUI : IPopup
{
    public NPCType npcType;
    /// <summary>
    /// basePrice is set per popup in the Inspector, separate from any unit data asset.
    /// </summary>
    [SerializeField] private int basePrice;

    [SerializeField] private TMP_Text title;
    [SerializeField] private TMP_Text counterText;
    [SerializeField] private TMP_Text priceText;
    [SerializeField] private CanvasGroup buyCoinHolder;
    [SerializeField] private CanvasGroup buyAdHolder;
    [SerializeField] private TMP_Text plusCoin;
    [SerializeField] private TMP_Text plusAd;
    /// <summary>
    /// The default of 5 only applies until a value is saved in the Inspector. After that, the saved
    /// value wins.
    /// </summary>
    [SerializeField] private int incAdPlus = 5;
    public override void OnPopupOpen() {
    }

    private void UpdateInfo() {
    }

    public void OnButtonPressed() {
    }

    public void OnAdButtonPressed() {
    }

    public override void DoUpgrade(int index) {
    }
}
