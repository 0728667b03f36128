using UnityEngine;

public class HudPanel : MonoBehaviour
{
    [SerializeField] private Transform coinIcon;
    [SerializeField] private CoinView coinView;
    [SerializeField] private Player player;

    public Vector3 GetCoinPosition()
    {
        return coinIcon != null ? coinIcon.position : transform.position;
    }

    public CoinView getCoinView()
    {
        if (coinView == null)
            coinView = GetComponentInChildren<CoinView>(true);
        return coinView;
    }

    // The HUD's upgrade button: opens the popup of the building whose zone the player stands in
    // (the popups are named after their BaseType).
    public void OnUpgradePressed()
    {
        if (player.AvailablePopup != null)
            Popup_Manager.instance.ShowPopup(player.AvailablePopup.baseType.ToString());
    }
}
