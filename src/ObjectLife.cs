/// <summary>
/// Player health behavior reused unchanged for objects, adding nothing of its own.
/// </summary>
public class ObjectLife : PlayerLife
{
}
