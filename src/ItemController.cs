using UnityEngine;

// Items the player holds; bricks are counted as PPController's rocks.
public class ItemController : MonoBehaviour
{
    public static ItemController Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        GM.shared.OnCallMessage += OnCallMessage;
    }

    private void OnDestroy()
    {
        GM.shared.OnCallMessage -= OnCallMessage;
    }

    // A smashed rock gives the player one rock.
    private void OnCallMessage(string msg, TypeID id)
    {
        if (id == TypeID.SpawnTreasure)
            PPController.BulkDepositRock(1);
    }

    public void DecreaseBrickCount()
    {
        PPController.RemoveItem(PPKeys.Rock, 1);
    }
}
