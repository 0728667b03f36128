/*
 * Rifle attack behavior: the attack zone's enter and exit switch the rifle on and off, DoAttack
 * fires at the target's center and leaves a floating bullet particle there, and DisableAttack
 * fires one last shot at that particle. Each rifle fire event stops whichever particle
 * currentParticle holds at that moment.
 */
using UnityEngine;

[RequireComponent(typeof(IAttackZone))]
public class RifleManAttack : IAttack
{
    [SerializeField] private Transform gunPoint;
    [SerializeField] private Rifle rifle;

    protected override void Start()
    {
        base.Start();
        rifle.onFireEvent.AddListener(FireBulletCallback);
    }

    // Each shot stops the particle of the shot before (there is none before the first).
    private void FireBulletCallback()
    {
        if (currentParticle != null)
            currentParticle.GetComponent<ParticleSystem>().Stop();
    }

    public override void DisableAttack()
    {
        if (currentTarget != null && currentParticle != null)
        {
            if (currentParticle.TryGetComponent(out StickyParticle sticky))
            {
                sticky.RefreshStatus();
            }
            // The last shot aims at the particle's current position, after its sticky status is
            // refreshed.
            FireGun(currentParticle.transform.position);
        }
    }

    private void FireGun(Vector3 pos)
    {
        // Fire runs before currentParticle is replaced, so anything it triggers still sees the
        // previous particle.
        rifle.Fire((pos - gunPoint.position).normalized);

        var obj = ParticleManager.instance.CreateParticle(ParticleManager.ParticleType.Enemy_Floatng_Bullet, pos);

        if (currentTarget != null && obj.TryGetComponent(out IAdd<Transform> c))
        {
            // Destroy particle when target dies
            c.Add(currentTarget.transform);
        }
        obj.GetComponent<FadeParticle>().SetParticle();
        currentParticle = obj;
    }

    public override void DoAttack(Vector3 position)
    {
        base.DoAttack(position);
        // The aim point is the target's position plus its Center offset.
        if (currentTarget != null)
            FireGun(currentTarget.transform.position + currentTarget.Center);
    }

    public override void CallTriggerEnter(Collider other)
    {
        rifle.Enable();
    }

    public override void CallTriggerExit(Collider other)
    {
        rifle.Disable();
    }
}
