using UnityEngine;

// Scene-level manager of the chest/final battle flow; its gameState is GameManager's.
public class GameMgr : MonoBehaviour
{
    public static GameMgr Instance;

    public CoinFactory coinFactory = new CoinFactory();
    public FinalBattleMgr finalBattleMgr = new FinalBattleMgr();

    public BaseUpgradePopup CurrentUpgradePopup;

    // The chest's states come after a win and leave it standing: the reward at home needs the Win.
    public GameState gameState
    {
        get { return GameManager.currentGameState; }
        set
        {
            if (GameManager.currentGameState != GameState.Win)
                GameManager.currentGameState = value;
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}
