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

    // An unbuilt base (level 0) is built with a rock the player brings: the rock leaves the player, the build's
    // particle plays, and the base's info popup opens to the base's announcement.
    private void OnTriggerEnter(Collider other)
    {
        if (BaseLevel > 0 || !other.CompareTag(BattleLand.Tag.Player) || PPController.GetRockCount() == 0)
            return;
        PPController.UseRock();
        BaseLevel = 1;
        Factory.Instance.GetBuildCompleteParticle(transform.position).Play();
        UIManager.Instance.ShowPopup(PopupType.Base);
        EventsController.RaiseBaseCreateEvent(BaseIndex);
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
