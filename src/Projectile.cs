/*
 * Carries damage to whatever it touches. It removes itself one second after being enabled, or
 * sooner when it hits something with an IDamagerable on the hit collider or that collider's
 * parent.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public int attackLayer;
    public string attackTag;
    [HideInInspector] public float baseDamage;
    [HideInInspector] public Transform source;
    
    private BoxCollider boxCollider;

    #region Base
    private void Awake()
    {
        boxCollider = GetComponent<BoxCollider>();
    }
    
    /// <summary>
    /// Removal is scheduled through UtilityController on every enable, so each enable starts a new
    /// one-second lifetime.
    /// </summary>
    private void OnEnable() => UtilityController.Instance.DelayRemovableControl(1f, gameObject);
    
    private void OnTriggerEnter(Collider other)
    {
        // Ignores contact with its own box collider.
        if (other == boxCollider) return;
        
        var damager = other.GetComponent<IDamagerable>();
        
        if (damager == null)
        {
            if (other.transform.parent != null && other.transform.parent.TryGetComponent(out IDamagerable parentDamager))
            {
                if (parentDamager.BreadType == BreadType.Damagerable)
                {
                    parentDamager.OnDamage(baseDamage);
                }

                // The projectile is removed after hitting any IDamagerable, but damage is dealt
                // only when its BreadType is Damagerable. Colliders with no IDamagerable on
                // themselves or their parent let it pass through.
                UtilityController.Instance.DelayRemovableControl(0f, this.gameObject);
            }
        }
        else
        {
            if (damager.BreadType == BreadType.Damagerable)
            {
                damager.OnDamage(baseDamage);
            }
            
            UtilityController.Instance.DelayRemovableControl(0f, this.gameObject);
        }
    }
    #endregion
}
