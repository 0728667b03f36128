// Plain stand-in of the ad service's readiness: nothing is loaded; a test may set the flags.
public static class AdManager
{
    public static bool IsInterstitialReady = true;
    public static bool IsRewardedReady = true;
}
