using UnityEngine;

// One base of the map (index, level, the parts it can enable). The first one created is
// Instance, the player's home base.
public class BaseController : MonoBehaviour
{
    public static BaseController Instance;

    public int BaseIndex;
    public int BaseLevel;
    public BaseInfo[] BaseInfos = new BaseInfo[0];

    [SerializeField] private GameObject[] obstacles = new GameObject[0];

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void DisableObstacles()
    {
        foreach (var obstacle in obstacles)
        {
            if (obstacle != null)
                obstacle.SetActive(false);
        }
    }
}
