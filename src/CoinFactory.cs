using System;
using UnityEngine;

[Serializable]
public class CoinFactory
{
    [SerializeField] private MelonCoin melonCoinPrefab;

    // The new coin starts inactive; the caller places and shows it.
    public MelonCoin GetMelonCoin()
    {
        var coin = UnityEngine.Object.Instantiate(melonCoinPrefab);
        coin.gameObject.SetActive(false);
        return coin;
    }
}
