/// <summary>
/// Something that takes damage through OnDamage and reports its BreadType.
/// </summary>
public interface IDamagerable
{
    BreadType BreadType { get; }

    void OnDamage(float damage);
}
