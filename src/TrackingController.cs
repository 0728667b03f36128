// Plain stand-in of the tracking (analytics) service: each event is logged with Debug.Log and
// nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public class TrackingController
{
    private static TrackingController instance;

    /// <summary>
    /// Creates the single instance the first time it is asked for and reuses it afterwards.
    /// </summary>
    public static TrackingController Instance()
    {
        return instance ?? (instance = new TrackingController());
    }

    /// <summary>
    /// The two numbers are logged as given, with no labels.
    /// </summary>
    public void Track_Upgrade(int a, int b)
    {
        Debug.Log($"Tracking: upgrade {a} {b}");
    }

    public void Track_Game_Need_Soldiers(int stage, int prevStage, int wave)
    {
        Debug.Log($"Tracking: need soldiers stage {stage} previous {prevStage} wave {wave}");
    }

    /// <summary>
    /// The chosen ids are joined with commas, so a list of 1, 2 and 3 logs as chosen 1,2,3.
    /// </summary>
    public void Track_Give_Soldiers(int stage, int wave, List<int> chosen)
    {
        Debug.Log($"Tracking: give soldiers stage {stage} wave {wave} chosen {string.Join(",", chosen)}");
    }

    public void Track_AD_Close(int id)
    {
        Debug.Log($"Tracking: ad close {id}");
    }

    /// <summary>
    /// The item is printed through its ToString.
    /// </summary>
    public void Track_IAP(IAPItem item)
    {
        Debug.Log($"Tracking: iap {item}");
    }
}
