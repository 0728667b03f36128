/*
 * Tank cannon attack: DoAttack, only while the tank has health, sends a bullet particle from the
 * cannon point to the target position in 0.3 seconds and then spawns a copy of the explosion
 * there. After the explosion's main duration, each collider on the cannon's layer within
 * damageRadius that carries ALife takes damage falling off with distance. When health reaches zero
 * or below, the latest explosion is stopped with its decals and onDeathEvent plays the death
 * explosion.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TankAttack : IAttack
{
    [SerializeField] private GameObject arrowPrefab;
    [SerializeField] private Transform tankCanon;
    [SerializeField] private Transform canonPoint;
    [SerializeField] private ParticleSystem explosion;
    [SerializeField] private ParticleSystem shootCanon;
    [SerializeField] private ParticleSystem deathExplosion;
    [SerializeField] private float damageRadius;
    [SerializeField] private int maxDamage;
    [SerializeField] private UnityEvent onDeathEvent;

    private bool isAttacking;
    private ALife life;


    protected override void Start()
    {
        base.Start();
        life = GetComponent<ALife>();
        // The explosion stands for the current particle until the first shell lands.
        currentParticle = explosion.gameObject;
        life.onHealthChange.AddListener(HealthChange);
        onDeathEvent.AddListener(DeathExplosion);
    }

    private void OnDisable()
    {
        onDeathEvent.RemoveListener(DeathExplosion);

    }
    private void HealthChange()
    {
        if (life.CurrentHealth <= 0)
        {
            // stop particles
            var asset = currentParticle.GetComponent<DecalAssest>();

            if (asset != null)
            {
                // remove decals
                asset.DisableStickyAssest();
            }
            currentParticle.GetComponent<ParticleSystem>().Stop();
            onDeathEvent?.Invoke();
        }
    }

    private IEnumerator DoTankAttack(Vector3 pos)
    {
        // shoot particle
        var bullet = ParticleManager.instance.CreateParticle(ParticleManager.ParticleType.Enemy_Floatng_Bullet, canonPoint.transform.position, true);
        // The coroutine resumes only after the linear move has finished.
        yield return bullet.transform.DOMove(pos, 0.3f).SetEase(Ease.Linear).WaitForCompletion();

        // stop particle
        bullet.GetComponent<ParticleSystem>().Stop();

        // create explosion
        var go = Instantiate(explosion.gameObject, pos, Quaternion.identity);
        var particle = go.GetComponent<ParticleSystem>();
        // The newest explosion becomes currentParticle, which HealthChange and DisableAttack then
        // act on.
        currentParticle = go;

        particle.Play();
        var time = particle.main.duration;
        go.transform.DOScale(1, time).OnComplete(() =>
        {
            particle.Stop();

            // The mask 1 << layer limits the overlap to colliders on the cannon's own layer.
            var colliders = Physics.OverlapSphere(go.transform.position, damageRadius, 1 << tankCanon.gameObject.layer);
            int damage;

            if (go.TryGetComponent(out IAdd<Vector3> c))
            {
                c.Add(Vector3.zero);
            }
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].transform.TryGetComponent(out ALife life))
                {
                    // Distance is measured from the impact point to the hit object's transform
                    // position.
                    damage = CalculateDamage(pos, life.transform.position);
                    life.TakeHit(damage);
                }
            }
        });
    }

    // End
    public override void DisableAttack()
    {
        if (currentTarget != null)
        {
            // Unlike the gun attacks, ending a tank attack fires nothing and only refreshes the
            // latest particle's sticky status.
            if (currentParticle.TryGetComponent(out StickyParticle sticky))
            {
                sticky.RefreshStatus();
            }
        }

    }

    // start
    public override void DoAttack(Vector3 position)
    {

        // A tank at zero health or below starts no new shot.
        if (life.CurrentHealth > 0)
        {
            base.DoAttack(position);
            StartCoroutine(DoTankAttack(position));
        }
    }

    // Full maxDamage at the impact point, falling off linearly to 0 at damageRadius.
    private int CalculateDamage(Vector3 impact, Vector3 target)
    {
        // A zero or negative radius skips the falloff and deals maxDamage.
        if (damageRadius <= 0f)
            return maxDamage;
        // With maxDamage 100 and damageRadius 5, distance 2 gives falloff 0.6 and 60 damage; at
        // distance 6 the falloff clamps to 0.
        float falloff = 1f - Vector3.Distance(impact, target) / damageRadius;
        return Mathf.RoundToInt(maxDamage * Mathf.Clamp01(falloff));
    }

    private void DeathExplosion()
    {
        deathExplosion.gameObject.SetActive(true);
        deathExplosion.Play();
    }

    /// <summary>
    /// Zone entry and exit do nothing for the tank; shots come only through DoAttack.
    /// </summary>
    public override void CallTriggerEnter(Collider other)
    {
    }

    public override void CallTriggerExit(Collider other)
    {
    }
}
