using UnityEngine;

// The one-click timer: seconds left until the one-click offer (continue) ends; it counts down
// each frame.
public class ATime : MonoBehaviour
{
    public static ATime Instance;

    public float oneClickTimeLeft;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        if (oneClickTimeLeft > 0f)
            oneClickTimeLeft = Mathf.Max(0f, oneClickTimeLeft - Time.deltaTime);
    }

    public void AddToOneClickTimer(int seconds)
    {
        oneClickTimeLeft += seconds;
    }
}
