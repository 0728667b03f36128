/// <summary>
/// In-app purchase items: removing ads and calling reinforcements.
/// </summary>
public enum IAPItem
{
    NoAD,
    ReinforcementCall
}
