using UnityEngine;
using UnityEngine.UI;

// The market popup; its status images mark the market's offers (the tutorial hides the first).
public class MarketPopupUI : IPopup
{
    public Image[] StatusImages;
}
