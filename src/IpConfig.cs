using System.Collections.Generic;

// Remote-config values; a plain stand-in holding the values locally.
public static class IpConfig
{
    // Multipliers offered on the reward wheel besides the fixed 5.
    public static List<int> LuckyRewards = new List<int> { 2, 3, 4 };

    public static List<int> FetchLuckyReward()
    {
        return new List<int>(LuckyRewards);
    }
}
