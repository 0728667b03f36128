/// <summary>
/// Upgrade popup kinds; PlayerData gives BasicPopup an ad count of 6 and any other kind
/// int.MaxValue.
/// </summary>
public enum PopupUpgradeType
{
    BasicPopup
}
