using UnityEngine;

public static class TransformExtensions
{
    // Unsigned angle in degrees, on the ground plane, between the transform's forward and the
    // direction to target; 0 when already facing it.
    public static float OnGroundAngle(this Transform t, Vector3 target)
    {
        Vector3 forward = t.forward;
        Vector3 direction = target - t.position;
        forward.y = 0f;
        direction.y = 0f;
        if (forward == Vector3.zero || direction == Vector3.zero)
            return 0f;
        float cross = forward.z * direction.x - forward.x * direction.z;
        float dot = forward.x * direction.x + forward.z * direction.z;
        return Mathf.Abs(Mathf.Atan2(cross, dot)) * Mathf.Rad2Deg;
    }
}
