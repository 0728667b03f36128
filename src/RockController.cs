/*
 * Tracks rocks in a static list and breaks them when mined. HitByAxe accepts only player-weapon or
 * statue colliders. It swaps in the broken material, disables the mesh collider, shakes and
 * shrinks the rock, then asks RockSpawner for a new rock at the same pose and deactivates this
 * one.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RockController : MonoBehaviour
{
    [SerializeField] private Material broken;

    [SerializeField] private ParticleSystem ps;

    int stoneCount;
    /// <summary>
    /// Added on enable and removed only on destroy, so a rock deactivated after breaking remains
    /// listed.
    /// </summary>
    public static List<Transform> RockList = new List<Transform>();
    bool spawnDone;
    int stoneBroken;
    void OnEnable()
    {
        RockList.Add(transform);
    }

    void OnDestroy()
    {
        RockList.Remove(transform);
    }

    public void HitByAxe(Collider other)
    {
        if (other.GetComponent<PlayerWeaponController>() == null &&
            other.GetComponent<StatueAutoAttack>() == null && other.GetComponent<StatueAutoSmash>() == null)
            return;
        
        // The treasure-smash message is sent only for rocks lacking an IRockController.
        if(GetComponent<IRockController>() == null)
        {
            GM.shared.CallMessage("SPAWN_TREASURE_SMASH",TypeID.SpawnTreasure);
        }

        stoneBroken += 1;

        gameObject.GetComponent<MeshCollider>().enabled = false;
        gameObject.GetComponent<MeshRenderer>().material = broken;

        if (gameObject != null)
        {
            transform.DOShakeScale(0.3f).OnComplete(()=>{
            transform.DOScale(new Vector3(0.01f, 0.01f, 0.01f), 0.3f).OnComplete(() =>
            {
                if (GameLoopControllerScript.instance != null && gameObject != null)
                {
                    // The current mine is cleared only if it is still this rock, so a newer mine
                    // target is kept.
                    if (GameLoopControllerScript.instance.CurrentMineTransform == this.transform)
                        GameLoopControllerScript.instance.CurrentMineTransform = null;
                    RockSpawner.Instance.SpawnRock(transform.position, transform.rotation);
                    gameObject.SetActive(false);
                }
            });
            });
        }
    }

    public void CollideWithPlayer(Vector3 toPos, Collider other)
    {
        // A SpawnAutoGun collider counts as the player through its playerWeaponController.
        var player = other.GetComponent<PlayerWeaponController>() ??
                     other.GetComponent<SpawnAutoGun>()?.playerWeaponController;

        if (player != null)
        {
            transform.DOShakeScale(0.3f);
        }
    }
}
