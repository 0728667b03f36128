using TMPro;
using UnityEngine;
using EasyButtons;

/// <summary>
/// Despite its name, IPopup is a base class here. This popup overrides its open and upgrade hooks.
/// </summary>
public class AutoMinePopupUI : IPopup
{
   [SerializeField] private TMP_Text capacityText;
   [SerializeField] private TMP_Text capacityAddText;
    [SerializeField] private TMP_Text perMinText;
    [SerializeField] private TMP_Text perMinAddText;
    [SerializeField] private TMP_Text priceText;
    [SerializeField] private TMP_Text levelText;
    /// <summary>
    /// A CanvasGroup lets the whole level-up block be faded or disabled as one.
    /// </summary>
    [SerializeField] private CanvasGroup levelUpHolder;
    [SerializeField] private GameObject adUpgrade;

    public override void OnPopupOpen() {
    }

    private void SetInfo() {
    }

    public void OnButtonPressed() {
    }

    public override void DoUpgrade(int index) {
    }
}
