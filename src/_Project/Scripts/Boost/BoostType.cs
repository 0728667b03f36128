namespace _Project.Scripts.Boost
{
    // NONE is the slot below the first shop button: button index = value - 1.
    public enum BoostType
    {
        NONE,
        DOUBLE_IMPACT
    }
}
