public static class FeatureManager
{
    // When on, a lost battle continues by itself (after a video when there is ad balance).
    public static bool isAutoContinue;
}
