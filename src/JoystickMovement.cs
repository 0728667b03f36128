using UnityEngine;

public class JoystickMovement : MonoBehaviour
{
    public float stoppingDistance;

    [SerializeField] private float speed = 5f;
    [SerializeField] private float deadZone = 0.01f;

    private Vector2 movementDir;

    public void setMovementDir(Vector2 dir)
    {
        movementDir = dir;
    }

    public bool getRunning()
    {
        return movementDir.magnitude > deadZone;
    }

    // The joystick's x/y map to the world's x/z; the body turns to face where it walks. A
    // direction is used for one frame, so the owner sets it again every frame it wants to move.
    private void Update()
    {
        if (!getRunning()) return;

        var dir = new Vector3(movementDir.x, 0f, movementDir.y);
        movementDir = Vector2.zero;
        if (dir.magnitude > 1f)
            dir.Normalize();

        transform.position += dir * (speed * Time.deltaTime);
        transform.rotation = Quaternion.LookRotation(dir);
    }
}
