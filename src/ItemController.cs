using UnityEngine;

// Items the player holds; bricks are counted as PPController's rocks.
public class ItemController : MonoBehaviour
{
    public static ItemController Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void DecreaseBrickCount()
    {
        PPController.RemoveItem(PPKeys.Rock, 1);
    }
}
