/*
 * Pistol attack behavior for the spy: zone enter and exit switch the pistol on and off, DoAttack
 * shoots at the target's center and leaves a floating bullet particle there, and DisableAttack
 * shoots again at that particle. Every pistol fire event stops the particle currentParticle holds.
 */
using DG.Tweening;
using UnityEngine;

public class SpyAttack : IAttack
{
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

    public override void DisableAttack()
    {
        if (currentTarget != null && currentParticle != null)
        {
            if (currentParticle.TryGetComponent(out StickyParticle sticky))
            {
                sticky.RefreshStatus();
            }
            // The last shot aims at the particle's current position after the sticky refresh.
            FireGun(currentParticle.transform.position);
        }
    }

    private void FireGun(Vector3 pos)
    {
        // Aim is taken from the pistol's own position, as this class has no separate gun point.
        pistol.Fire((pos - pistol.transform.position).normalized);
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
