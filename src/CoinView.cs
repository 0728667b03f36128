using System.Collections;
using TMPro;
using UnityEngine;

// The HUD coin counter. AnimationCoin lets coins fly in from a screen point and then shows the
// coin count PPController holds.
public class CoinView : MonoBehaviour
{
    [SerializeField] private Resource coinResource;
    [SerializeField] private float flyTime = 0.5f;

    public Resource GetResourceByName()
    {
        if (coinResource == null)
            coinResource = GetComponentInChildren<Resource>(true);
        return coinResource;
    }

    public void AnimationCoin(TMP_Text countText, Vector3 from, int coinCount, int delay)
    {
        if (isActiveAndEnabled)
            StartCoroutine(FlyCoins(countText, delay));
        else
            ShowCount(countText);
    }

    private IEnumerator FlyCoins(TMP_Text countText, int delay)
    {
        yield return new WaitForSeconds(delay + flyTime);
        ShowCount(countText);
    }

    private static void ShowCount(TMP_Text countText)
    {
        if (countText != null)
            countText.text = PPController.GetItem(PPKeys.Coin).ToString();
    }
}
