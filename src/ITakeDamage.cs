/// <summary>
/// Lets an object take damage given as a float amount.
/// </summary>
public interface ITakeDamage
{
    void TakeDamage(float damage);
}
