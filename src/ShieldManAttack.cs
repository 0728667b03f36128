/*
 * Pistol attack behavior for the shield unit: zone enter and exit switch the pistol on and off,
 * DoAttack shoots at the target's center and leaves a floating bullet particle there, and
 * DisableAttack shoots once more at that particle. Every pistol fire event stops the particle
 * currentParticle holds at that moment.
 */
using UnityEngine;

[RequireComponent(typeof(IAttackZone))]
public class ShieldManAttack : IAttack
{
    [SerializeField] private Transform gunPoint;
    [SerializeField] private Transform shieldPoint;
    [SerializeField] private Pistol pistol;

    protected override void Start()
    {
        base.Start();
        pistol.onFireEvent.AddListener(FireBulletCallback);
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
            // The final shot aims at the particle's current position once its sticky status is
            // refreshed.
            FireGun(currentParticle.transform.position);
        }
    }

    private void FireGun(Vector3 pos)
    {
        // Fire happens before currentParticle is replaced, so anything it triggers still sees the
        // previous particle.
        pistol.Fire((pos - gunPoint.position).normalized);

        var obj = ParticleManager.instance.CreateParticle(ParticleManager.ParticleType.Enemy_Floatng_Bullet, pos);

        if (currentTarget != null && obj.TryGetComponent(out IAdd<Transform> c))
        {
            // Destory particle when target dies
            c.Add(currentTarget.transform);
        }
        obj.GetComponent<FadeParticle>().SetParticle();
        currentParticle = obj;

    }

    // start
    public override void DoAttack(Vector3 position)
    {
        base.DoAttack(position);
        // Aims at the target's position plus its Center offset.
        if (currentTarget != null)
            FireGun(currentTarget.transform.position + currentTarget.Center);
    }

    public override void CallTriggerEnter(Collider other)
    {
        pistol.Enable();
    }

    public override void CallTriggerExit(Collider other)
    {
        pistol.Disable();
    }
}
