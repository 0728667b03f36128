// The mammoth tank's life; its "Shoot" animator state follows the attack.
public class MammothTank : ALife
{
    private void Awake()
    {
        // Health is set up when the object wakes.
        SetupHealth();
    }

    public override void OnHealthChange()
    {
        // The IsDead guard makes the death step run once, even if later changes keep health at or
        // below zero.
        if (health <= 0f && !IsDead)
        {
            IsDead = true;
            DisableShootEnableStateForMammothTank();
        }
    }

    public void CheckAndEnableShootStateForMammothTank()
    {
        // A dead tank never re-enters the Shoot state, and without an animator the call does
        // nothing.
        if (carAnimator != null && !IsDead)
            carAnimator.SetBool("Shoot", true);
    }

    public void DisableShootEnableStateForMammothTank()
    {
        DisableCarState("Shoot");
    }
}
