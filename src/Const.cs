/// <summary>
/// Shared callback key strings and the maximum values for tower damage, tower armor and hospital.
/// </summary>
public static class Const
{
    public const string BASE_CREATE_CALLBACK = "BASE_CREATE_CALLBACK";
    public const string START_GAME_CALLBACK = "START_GAME_CALLBACK";

    public const int MAX_TOWER_DAMAGE = 5;
    public const int MAX_TOWER_ARMOR = 5;
    public const int MAX_HOSPITAL = 5;
}
