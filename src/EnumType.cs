/// <summary>
/// Holds the map target choice passed to GameManager.aoeDamage; None is its only value.
/// </summary>
public static class EnumType
{
    public enum ThreeTiersMapTarget
    {
        None
    }
}
