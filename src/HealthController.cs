/*
 * Event relay for one ALife: callers raise health, invalid-move and regen events, and readers get
 * health and percentage live from the ALife.
 */
using System;

// Health events of one ALife; the health itself stays on the ALife.
public class HealthController
{
    public event Action OnHealthChange;
    public event Action OnInvalidMove;
    public event Action OnRegenHealth;

    private readonly ALife life;

    /// <summary>
    /// life must not be null, because both properties dereference it on every read.
    /// </summary>
    public HealthController(ALife life)
    {
        this.life = life;
    }

    public float CurrentHealth
    {
        get { return life.health; }
    }

    public float Percentage
    {
        get { return life.GetPercentageValue(); }
    }

    public void RaiseHealthChange()
    {
        OnHealthChange?.Invoke();
    }

    public void RaiseInvalidMove()
    {
        OnInvalidMove?.Invoke();
    }

    public void RaiseRegenHealth()
    {
        OnRegenHealth?.Invoke();
    }
}
