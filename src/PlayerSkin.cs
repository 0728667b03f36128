/*
 * ForceAssignMaterial puts the given SkinMaterial's material on every listed renderer.
 */
using UnityEngine;

public class PlayerSkin : MonoBehaviour
{
    [SerializeField] private Renderer[] renderers;

    public void ForceAssignMaterial(SkinMaterial mat)
    {
        foreach (var r in renderers)
        {
            r.material = mat.material;
        }
    }
}
