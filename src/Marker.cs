using UnityEngine;

// A tutorial arrow marker; once kill_marker is set it removes itself on its next frame.
public class Marker : MonoBehaviour
{
    public bool kill_marker;

    private void Update()
    {
        if (kill_marker)
            Destroy(gameObject);
    }
}
