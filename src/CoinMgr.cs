/*
 * GetCoin adds the coins to PPController, then raises the coin event with the giver's position, or
 * zero when there is no giver.
 */
using UnityEngine;

public class CoinMgr : MonoBehaviour
{
    public static CoinMgr Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void GetCoin(int amount, Transform from)
    {
        PPController.AddCoin(amount);
        EventsController.RaisePlayerGetCoinEvent(amount, from != null ? from.position : Vector3.zero);
    }
}
