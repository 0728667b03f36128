// Stand-in for the AppLovin MAX ads SDK: the configuration type, the initialised callback and InitializeSdk.
public class MaxSdkBase
{
    public class SdkConfiguration
    {
    }
}

// The SDK reports itself initialised through this event; InitializeSdk answers at once.
public static class MaxSdkCallbacks
{
    public static event System.Action<MaxSdkBase.SdkConfiguration> OnSdkInitializedEvent;

    internal static void Initialised() => OnSdkInitializedEvent?.Invoke(new MaxSdkBase.SdkConfiguration());
}

public class MaxSdk : MaxSdkBase
{
    public static void InitializeSdk() => MaxSdkCallbacks.Initialised();
}
