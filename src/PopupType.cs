/// <summary>
/// Kinds that UIManager matches against each popup's popupType to find and open it.
/// </summary>
public enum PopupType
{
    None,
    Base,
    REBUILD,
    SHOP,
    REWARD_COIN,
    UPGRADE
}
