/// <summary>
/// Popup button kinds, of which FreeUnit is the single declared value.
/// </summary>
public enum PopupButtonType
{
    FreeUnit
}
