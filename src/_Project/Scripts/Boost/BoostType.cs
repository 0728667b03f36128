namespace _Project.Scripts.Boost
{
    /// <summary>
    /// NONE is the slot below the first shop button: button index = value - 1.
    /// </summary>
    public enum BoostType
    {
        NONE,
        DOUBLE_IMPACT
    }
}
