/*
 * Shotgun attack behavior: zone enter and exit switch the shotgun on and off, DoAttack fires at
 * the target's center and leaves a floating bullet particle there, and DisableAttack fires one
 * more time at that particle. Each shotgun fire event stops whichever particle currentParticle
 * holds.
 */
using UnityEngine;

[RequireComponent(typeof(IAttackZone))]
public class ShotgunAttack : IAttack
{
    [SerializeField] private Transform gunPoint;
    [SerializeField] private Shotgun shotgun;

    protected override void Start()
    {
        base.Start();
        shotgun.onFireEvent.AddListener(FireBulletCallback);
    }

    // Each shot stops the particle of the shot before (there is none before the first).
    private void FireBulletCallback()
    {
        if (currentParticle != null)
            currentParticle.GetComponent<ParticleSystem>().Stop();
    }

    // End
    public override void DisableAttack()
    {
        if (currentTarget != null && currentParticle != null)
        {
            if (currentParticle.TryGetComponent(out StickyParticle sticky))
            {
                sticky.RefreshStatus();
            }
            // The closing shot aims at the particle's current position after its sticky status is
            // refreshed.
            FireGun(currentParticle.transform.position);
        }

    }

    private void FireGun(Vector3 pos)
    {
            // Firing comes before currentParticle is replaced, so anything it triggers still sees
            // the previous particle.
            shotgun.Fire((pos - gunPoint.position).normalized);

            var obj = ParticleManager.instance.CreateParticle(ParticleManager.ParticleType.Enemy_Floatng_Bullet, pos);

            // Only particles carrying an IAdd<Transform> component receive the target's transform.
            if(currentTarget != null && obj.TryGetComponent(out IAdd<Transform> c))
            {
                c.Add(currentTarget.transform);
            }
            obj.GetComponent<FadeParticle>().SetParticle();
            currentParticle = obj;

    }

    // start
    public override void DoAttack(Vector3 position)
    {
        base.DoAttack(position);
        // The aim point is the target's position plus its Center offset.
        if(currentTarget != null)
            FireGun(currentTarget.transform.position + currentTarget.Center);
    }

    public override void CallTriggerEnter(Collider other)
    {
        shotgun.Enable();
    }

    public override void CallTriggerExit(Collider other)
    {
        shotgun.Disable();
    }
}
