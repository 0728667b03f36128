using UnityEngine;

// Battle loop state: whether the attack phase runs (from the AttackStarted / town hall destroyed
// messages), which mine is current and who claimed it.
public class GameLoopControllerScript : MonoBehaviour
{
    public static GameLoopControllerScript instance;

    public bool IsAttackState;
    public Transform CurrentMineTransform;
    public object currentClaimer;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        EventsController.OnSendMsgEvent += SendMsgCallback;
    }

    private void OnDisable()
    {
        EventsController.OnSendMsgEvent -= SendMsgCallback;
    }

    private void SendMsgCallback(string msg, SendMsgType msgType)
    {
        switch (msgType)
        {
            case SendMsgType.AttackStarted:
                IsAttackState = true;
                break;
            case SendMsgType.PlayerTownHallDestroyed:
            case SendMsgType.EnemyTownhallDestroyed:
                IsAttackState = false;
                break;
        }
    }

    public void Reset()
    {
        IsAttackState = false;
        CurrentMineTransform = null;
        currentClaimer = null;
    }
}
