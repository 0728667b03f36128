/// <summary>
/// Rifle behaves exactly as Pistol does, adding and overriding nothing.
/// </summary>
public class Rifle : Pistol
{
    
}
