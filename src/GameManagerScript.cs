public static class GameManagerScript
{
    // A critical hit multiplies the damage by factor.
    public static float CalculateDamage(float baseDamage, float factor, bool isCritical)
    {
        return isCritical ? baseDamage * factor : baseDamage;
    }
}
