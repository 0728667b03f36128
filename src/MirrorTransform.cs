using UnityEngine;

// Carries target along with this point: each frame target takes this transform's world position
// and rotation (a skin moves the point, the held tool follows).
public class MirrorTransform : MonoBehaviour
{
    [SerializeField] private Transform target;

    private void LateUpdate()
    {
        if (target == null) return;

        target.position = transform.position;
        target.rotation = transform.rotation;
    }
}
