/// <summary>
/// Player health behavior reused unchanged for non-player characters, adding nothing of its own.
/// </summary>
public class NPCLife : PlayerLife
{
}
