/*
 * Keeps a unit's health between zero and maxHealth and sends every kind of hit through one damage
 * step. The three hit methods from the damage interfaces all call ApplyDamage. ResetHealth refills
 * health and raises the regen and change notices. WState and GetPercentageValue read the health
 * value back for other code.
 */
using UnityEngine;
using UnityEngine.Events;

// Health of a unit or building. Every hit goes through ApplyDamage, which calls OnHealthChange,
// onHealthChange and the healthController events.
public abstract class ALife : MonoBehaviour, IRecivedDamage, IDamagerable
{
    public enum Team
    {
        Good,
        Bad,
        Soviet
    }

    public Team team;
    public int WBaseType;
    public UnitAttributes Attributes = new UnitAttributes();
    public Vector3 Center;
    public float maxHealth = 100f;
    public float health;
    public UnityEvent onHealthChange = new UnityEvent();

    [SerializeField] protected Animator carAnimator;
    [SerializeField] private BreadType breadType = BreadType.Damagerable;

    private HealthController _healthController;

    public HealthController healthController
    {
        get
        {
            if (_healthController == null)
                _healthController = new HealthController(this);
            return _healthController;
        }
    }

    public float CurrentHealth
    {
        get { return health; }
    }

    public bool IsDead { get; set; }

    public LifeState WState
    {
        // This reads health alone, not IsDead, so a unit at 0 health is DEAD even while IsDead is
        // still false.
        get { return health > 0f ? LifeState.ALIVE : LifeState.DEAD; }
    }

    public BreadType BreadType
    {
        get { return breadType; }
    }

    public abstract void OnHealthChange();

    public float GetPercentageValue()
    {
        // With a maxHealth of 0 or less this returns 0 instead of dividing; for example, 25 health
        // out of 100 gives 0.25.
        return maxHealth > 0f ? health / maxHealth : 0f;
    }

    public void SetCurrentHealth(float value)
    {
        health = Mathf.Clamp(value, 0f, maxHealth);
    }

    public void SetupHealth()
    {
        IsDead = false;
        SetCurrentHealth(maxHealth);
    }

    public void ResetHealth()
    {
        SetupHealth();
        onHealthChange.Invoke();
        healthController.RaiseRegenHealth();
        healthController.RaiseHealthChange();
    }

    public void Hit(float damage)
    {
        ApplyDamage(damage);
    }

    public void TakeHit(int damage)
    {
        ApplyDamage(damage);
    }

    public void OnDamage(float damage)
    {
        ApplyDamage(damage);
    }

    public ALife GetLife()
    {
        return this;
    }

    private void ApplyDamage(float damage)
    {
        bool wasAlive = health > 0f;
        // Health never goes below zero: a unit with 30 health hit for 50 ends at 0. A negative
        // damage value raises health with no maxHealth cap.
        health = Mathf.Max(0f, health - damage);

        OnHealthChange();
        onHealthChange.Invoke();
        healthController.RaiseHealthChange();
        // wasAlive makes the invalid-move notice fire only on the hit that takes health from above
        // zero to zero; later hits on a dead unit skip it.
        if (wasAlive && health <= 0f)
        {
            // A dead unit may not move any more.
            healthController.RaiseInvalidMove();
        }
    }

    public void DisableCarState(string state)
    {
        if (carAnimator != null)
            carAnimator.SetBool(state, false);
    }

    public void PlaySoundWhenFiring()
    {
        if (AudioManager.Instance != null)
            AudioManager.Instance.PlaySMGShot();
    }
}
