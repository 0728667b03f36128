using UnityEngine;

// A pod that rocks are dropped into; dropCount is how many it holds.
public class DropPod : MonoBehaviour
{
    public int dropCount;

    public int GetCount()
    {
        return dropCount;
    }
}
