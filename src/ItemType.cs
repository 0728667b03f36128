/// <summary>
/// Item kinds the player can hold: full bricks and mini bricks.
/// </summary>
public enum ItemType
{
    Brick,
    MiniBrick
}
