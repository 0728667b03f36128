using UnityEngine;

// The local player's running base (a base being run/built right now), if any.
public class IsRunningBase : MonoBehaviour
{
    public static IsRunningBase NetworkMyRunningBase;

    [SerializeField] private GameObject runningBase;

    private void Awake()
    {
        NetworkMyRunningBase = this;
    }

    private void OnDestroy()
    {
        if (NetworkMyRunningBase == this)
            NetworkMyRunningBase = null;
    }

    public bool DoIhaveRunningBase()
    {
        return runningBase != null && runningBase.activeInHierarchy;
    }
}
