/*
 * Fires pelletCount projectiles in one call. Each pellet copies this action's attack layer and
 * tag, gets its own random offset on the aim direction, and is pushed with a single impulse of the
 * same strength.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[CreateAssetMenu(fileName = "multiPellet", menuName = "ScriptableObject/Guns/Actions/MultiPellet")]
public class MultiPellet : IGunAction
{
    [SerializeField] private GameObject bulletPref;

    [SerializeField] private float speed;
    [SerializeField] private float range;
    [SerializeField] private int pelletCount;
    [SerializeField] private float baseDamage;
    
    #region Base Methods

    public override void Fire(Vector3 dir, Vector3 spawnPos, float damage = -1f)
    {
        // A pelletCount of zero or less fires nothing.
        for (var i = 0; i < pelletCount; i++)
        {
            var projectile = Instantiate(bulletPref, spawnPos, new Quaternion()).GetComponent<Projectile>();
            projectile.attackLayer = attackLayer;
            projectile.attackTag = attackTag;
            
            var baseD = CustomEvent.TrueCondition(damage == -1f, baseDamage, damage);
            // The ±2 offsets are added to the raw dir before it is normalized, so the spread
            // narrows as dir gets longer. For dir (0,0,1), offsets (1.5,-0.5) give (1.5,-0.5,1),
            // well off axis, while for dir (0,0,50) the same offsets barely turn it. The z
            // component is never offset.
            var horizontal = Random.Range(-2f, 2f);
            var vertical = Random.Range(-2f, 2f);
            var newDir = new Vector3(dir.x + horizontal, dir.y + vertical, dir.z);
            
            projectile.baseDamage = baseD;

            projectile.transform.LookAt(spawnPos + newDir.normalized * 5f);
            projectile.GetComponent<Rigidbody>().AddForce(newDir.normalized * speed, ForceMode.Impulse);
        }
    }
    #endregion
}
