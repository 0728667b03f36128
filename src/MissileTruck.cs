// The missile truck's life; it plays its firing sound when a missile is launched.
public class MissileTruck : ALife
{
    private void Awake()
    {
        SetupHealth();
    }

    public override void OnHealthChange()
    {
        if (health <= 0f)
            IsDead = true;
    }

    public void PlayAttackSoundForMissileTruck()
    {
        if (!IsDead)
            PlaySoundWhenFiring();
    }
}
