/// <summary>
/// Whether a life is alive or dead; targeting code skips dead units.
/// </summary>
public enum LifeState
{
    ALIVE,
    DEAD
}
