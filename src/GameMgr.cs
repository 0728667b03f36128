using UnityEngine;

// Scene-level manager of the chest/final battle flow; its gameState is GameManager's.
public class GameMgr : MonoBehaviour
{
    public static GameMgr Instance;

    public CoinFactory coinFactory = new CoinFactory();
    public FinalBattleMgr finalBattleMgr = new FinalBattleMgr();

    public BaseUpgradePopup CurrentUpgradePopup;

    public GameState gameState
    {
        get { return GameManager.currentGameState; }
        set { GameManager.currentGameState = value; }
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
