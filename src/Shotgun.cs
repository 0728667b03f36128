/*
 * Fires a shotgun. After the base gun's fire step it shoots one pellet volley along the aim,
 * spawns the impact effect at the muzzle, starts the muzzle flash, and then shoots a second
 * volley.
 */
using UnityEngine;

public class Shotgun : BaseGun
{
    [SerializeField] protected MultiPellet fireShotgun;
    [SerializeField] protected Transform spawnPoint;
    [SerializeField] protected GameObject muzzle;

    private int colliderCount;
    
    #region Base Methods
    private void Awake()
    {
        onImpact = () => GameObject.Instantiate(impact, muzzle.transform.position, new Quaternion());
    }
     
    public override void Fire(Vector3 dir, float damage = -1f)
    {
        base.Fire(dir, damage);
        
        fireShotgun.Fire(dir, muzzle.transform.position, damage);
        onImpact?.Invoke();
        StartCoroutine(MuzzleFlash());

        #region Diagonal Shots
        
        var normdir = dir.normalized;
        var xlen = normdir.x * 55f;
        var ylen = normdir.y * 55f;
        
        // The second volley keeps only the aim's x and y, scaled by 55, and drops z. A normalized
        // aim of (0.6, 0, 0.8) gives (33, 0, 0), while an aim straight along z gives zero, so
        // those pellets point only by their random offsets.
        var dl = new Vector3(xlen, ylen, 0f);

        fireShotgun.Fire(dl, muzzle.transform.position, damage);
        #endregion
    }
    
    #endregion
}
