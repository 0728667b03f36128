/*
 * A gun that hands its layer, tag and owner settings to a gunAction, fires through it, and then
 * raises onFireEvent. onFireEvent is raised even when no gunAction is set. FireBullet also applies
 * the shot's damage directly to the targets it is given. Enable and Disable only set canFire,
 * which Fire and FireBullet do not read.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class BaseGun : MonoBehaviour
{
    public Transform gun;
    public ParticleSystem fireParticle;
    public GameObject impact;
    public float currentDamage;
    public bool canFire = true;
    public UnityEvent onFireEvent = new UnityEvent();
    public Action onImpact;

    [SerializeField] protected IGunAction gunAction;
    [SerializeField] protected int bulletLayer;
    [SerializeField] protected int attackLayer;
    [SerializeField] protected string attackTag;
    [SerializeField] protected float damagePerLevel = 1f;
    [SerializeField] protected float muzzleFlashTime = 0.1f;

    // Hands the gun's layers, tag and owner to its (shared) gun action before it fires.
    protected void SetBullet()
    {
        if (gunAction == null) return;

        gunAction.bulletLayer = bulletLayer;
        gunAction.attackLayer = attackLayer;
        gunAction.attackTag = attackTag;
        gunAction.source = transform;
    }

    protected virtual Vector3 FirePosition
    {
        // Falls back to this object's own position when no gun transform is set.
        get { return gun != null ? gun.position : transform.position; }
    }

    public virtual void Fire(Vector3 dir, float damage = -1)
    {
        if (gunAction != null)
        {
            SetBullet();
            gunAction.Fire(dir, FirePosition, damage);
        }

        onFireEvent.Invoke();
    }

    public void FireBullet(Vector3 target, IRecivedDamage[] hitList, float damage)
    {
        // The direction runs from the fire position to the target and is not normalised; the same
        // damage value is also passed on to the gunAction.
        Fire(target - FirePosition, damage);

        // Every living target in the hit list takes the shot's damage.
        foreach (var receiver in hitList)
        {
            if (receiver == null) continue;

            var life = receiver.GetLife();
            // Null entries, receivers without a life and dead targets are skipped, so a dead
            // target is never hit again.
            if (life != null && life.WState != LifeState.DEAD)
                life.Hit(damage);
        }
    }

    public void DamageLevelUp()
    {
        currentDamage += damagePerLevel;
    }

    public void Enable()
    {
        canFire = true;
    }

    public void Disable()
    {
        canFire = false;
    }

    protected IEnumerator MuzzleFlash()
    {
        if (fireParticle == null) yield break;

        fireParticle.Play();
        yield return new WaitForSeconds(muzzleFlashTime);
        fireParticle.Stop();
    }
}
