using UnityEngine;

/// <summary>
/// A pod that rocks are dropped into; dropCount is how many it holds.
/// </summary>
public class DropPod : MonoBehaviour
{
    public int dropCount;

    public int GetCount()
    {
        return dropCount;
    }
}
