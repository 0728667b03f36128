// Stand-in for the Joystick Pack asset's on-screen joystick. There is no touch input: the host moves the stick with SetInput.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    protected Vector2 input = Vector2.zero;

    public float Horizontal
    {
        get { return input.x; }
    }

    public float Vertical
    {
        get { return input.y; }
    }

    // What dragging the handle does: the stick never leaves the unit circle.
    public void SetInput(Vector2 value)
    {
        float length = value.magnitude;
        input = length > 1f ? value * (1f / length) : value;
    }
}
