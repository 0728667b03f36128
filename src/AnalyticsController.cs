// Plain stand-in of the analytics service: each event is logged with Debug.Log and nothing is sent.
using UnityEngine;

public static class AnalyticsController
{
    public static void LogButton(string name)
    {
        Log("button", name);
    }

    public static void LogAllButton(string name)
    {
        Log("all_button", name);
    }

    public static void LogFireBase(string evt)
    {
        Log("firebase", evt);
    }

    public static void LogGetBonus(string name)
    {
        Log("get_bonus", name);
    }

    /// <summary>
    /// This always logs the gain_bonus event with the fixed value luck_reward.
    /// </summary>
    public static void LogGainBonusFromLuckReward()
    {
        Log("gain_bonus", "luck_reward");
    }

    /// <summary>
    /// This shares the get_bonus event with LogGetBonus and is told apart only by its fixed value.
    /// </summary>
    public static void LogGetBonusNotLuckReward()
    {
        Log("get_bonus", "not_luck_reward");
    }

    public static void LogRebuildBase()
    {
        Log("rebuild_base", null);
    }

    public static void LogShopExit()
    {
        Log("shop_exit", null);
    }

    private static void Log(string evt, string value)
    {
        // A null value prints just the event name, so Log("shop_exit", null) prints "Analytics:
        // shop_exit"; otherwise the value follows after one space.
        Debug.Log(value == null ? $"Analytics: {evt}" : $"Analytics: {evt} {value}");
    }
}
