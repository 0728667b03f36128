/// <summary>
/// A damage receiver that exposes its ALife; FrontCollider tracks receivers through it.
/// </summary>
public interface IRecivedDamage
{
    ALife GetLife();
}
