/*
 * Spins the object about the Z axis at rotationSpeed degrees per second: its own axis when isSelf,
 * else world forward.
 */
using UnityEngine;

public class ZRotation : MonoBehaviour
{
    public float rotationSpeed = 50f;
    public bool isSelf = false;

    // Update is called once per frame
    void Update()
    {
        if(isSelf)
            transform.Rotate(0, 0, rotationSpeed * Time.deltaTime);
        else
            transform.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime, Space.World);
    }
}
