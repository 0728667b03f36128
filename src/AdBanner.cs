// Plain stand-in of the ad service's banner: it requests nothing and shows no ad.
using UnityEngine;

public class AdBanner : MonoBehaviour
{
    public AdPosition position;

    public void Show()
    {
        // Bought remove-ads hides every banner.
        if (Store.isRemoveAd)
        {
            gameObject.SetActive(false);
            return;
        }

        Debug.Log($"AdBanner: banner at {position} shown");
    }
}
