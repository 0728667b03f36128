/*
 * A gun that fires from its spawn point and turns on its muzzle object whenever a shot is allowed.
 */
using UnityEngine;
using VoxTrail;

public class Pistol : BaseGun
{
    [SerializeField] protected Transform spawnPoint;
    [SerializeField] protected GameObject muzzle;

    private void Awake()
    {
        SetBullet();
    }

    protected override Vector3 FirePosition
    {
        // An unassigned spawn point falls back to the base fire position.
        get { return spawnPoint != null ? spawnPoint.position : base.FirePosition; }
    }

    public override void Fire(Vector3 dir, float damage = -1)
    {
        if (canFire)
        {
            muzzle.SetActive(true);
            base.Fire(dir, damage);
        }
    }
}
