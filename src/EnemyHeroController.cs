using UnityEngine;

// The enemy base's hero.
public class EnemyHeroController : MonoBehaviour
{
    private ALife life;

    private void Awake()
    {
        life = GetComponent<ALife>();
    }

    // Hit by an attacker: the damage is the attacker's attack power.
    public void TakeDamage(Transform attacker)
    {
        ALife attackerLife = attacker.GetComponent<ALife>();
        if (life != null && attackerLife != null)
            life.Hit(attackerLife.Attributes.AttackPower);
    }
}
