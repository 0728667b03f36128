/*
 * Spawns one projectile per Fire call from a prefab, gives it this action's attack layer, attack
 * tag and a damage value, and launches it with a single impulse along the given direction.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "automatic", menuName = "ScriptableObject/Guns/Actions/Automatic")]
public class Automatic : IGunAction
{
    [SerializeField] private GameObject bulletPref;

    [SerializeField] private float speed;
    [SerializeField] private float range;
    [SerializeField] private float baseDamage;

    #region Base Methods
    public override void Fire(Vector3 dir, Vector3 spawnPos, float damage = -1f)
    {
        var projectile = Instantiate(bulletPref, spawnPos, new Quaternion()).GetComponent<Projectile>();
        
        projectile.attackLayer = attackLayer;
        projectile.attackTag = attackTag;
        // A damage argument of exactly -1, which is the default, means the asset's baseDamage is
        // used; any other value, including 0, replaces it.
        projectile.baseDamage = damage == -1f ? baseDamage : damage;
        
        // Faces along dir, from where the projectile spawns.
        projectile.transform.LookAt(spawnPos + dir.normalized * 2f);
        projectile.GetComponent<Rigidbody>().AddForce(dir.normalized * speed, ForceMode.Impulse);
    }
    #endregion
}
