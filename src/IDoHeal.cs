/// <summary>
/// Lets an object take a heal given as a whole-number amount.
/// </summary>
public interface IDoHeal
{
    void Heal(int amount);
}
