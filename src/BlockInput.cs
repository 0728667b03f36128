using UnityEngine;

// A full-screen blocker that stops UI input while it is enabled.
public class BlockInput : MonoBehaviour
{
    public static BlockInput Instance;

    [SerializeField] private GameObject blocker;

    private void Awake()
    {
        Instance = this;
    }

    public void EnableBlock()
    {
        if (blocker != null)
            blocker.SetActive(true);
    }
}
