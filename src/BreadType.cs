/// <summary>
/// Says whether a life can be damaged; ALife defaults to Damagerable.
/// </summary>
public enum BreadType
{
    Damagerable,
    Undamagerable
}
