// Plain stand-in of the ad service's continue video: nothing is shown.
using System.Collections;
using UnityEngine;

public static class Advertisement
{
    public static bool hasContinueAdditionBalance;
    public static bool showExtensionLogs;

    public static IEnumerator showVideoAdCR(bool rewarded)
    {
        Debug.Log($"Advertisement: {(rewarded ? "rewarded" : "plain")} video watched");
        // The video counts as finished on the next frame.
        yield return null;
    }
}
