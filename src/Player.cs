using UnityEngine;

// The upgrade zone the player stands in, set by BaseUpgradePopup's trigger.
public class Player : MonoBehaviour
{
    public BaseUpgradePopup AvailablePopup;
    public PopupType popupType;
}
