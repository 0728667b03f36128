/*
 * Each call to Add makes a new decal at this object's current position plus the offset and never
 * reuses an old one.
 */
using System.Collections.Generic;
using UnityEngine;

// Leaves decals at offsets from this object; DisableStickyAssest hides every decal it left.
public class DecalAssest : MonoBehaviour, IAdd<Vector3>
{
    [SerializeField] private GameObject decalPrefab;

    private readonly List<GameObject> decals = new List<GameObject>();

    public void Add(Vector3 offset)
    {
        GameObject decal = Instantiate(decalPrefab, transform.position + offset, Quaternion.identity);
        decal.SetActive(true);
        decals.Add(decal);
    }

    public void DisableStickyAssest()
    {
        foreach (GameObject decal in decals)
        {
            if (decal != null)
                decal.SetActive(false);
        }
        // Hidden decals are not destroyed; clearing the list only drops them from later calls, so
        // they stay in the scene, inactive.
        decals.Clear();
    }
}
