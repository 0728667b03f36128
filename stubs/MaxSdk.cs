// Stand-in for the AppLovin MAX ads SDK: only the configuration type its initialised callback receives.
public class MaxSdkBase
{
    public class SdkConfiguration
    {
    }
}
