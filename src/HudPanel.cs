using UnityEngine;

public class HudPanel : MonoBehaviour
{
    [SerializeField] private Transform coinIcon;
    [SerializeField] private CoinView coinView;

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
}
