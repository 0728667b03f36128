/*
 * Static game-wide state plus two delegate registries. Named int callbacks are combined per key
 * with AddCallback, removed with RemoveCallback and run by CallCallback. Base creation from
 * EventsController is routed to Const.BASE_CREATE_CALLBACK with the base index. Message listeners
 * are combined per SendMsgType and receive each EventsController send-message event on their
 * channel. The static constructor wires both hooks, so they exist from the first use of any
 * GLOBALS member.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Game-wide values and the two callback registries: named int callbacks (Add/Remove/CallCallback)
// and message listeners per SendMsgType channel, fed by EventsController.OnSendMsgEvent.
public static class GLOBALS
{
    public static bool IsBoogie;
    public static bool IsPopupActive;

    public static int Stage = 1;
    public static int Wave;
    public static int WaveIndex;

    public static TowerInfo TowerInfo = new TowerInfo();
    public static TutorialBase TutorialBase = new TutorialBase();

    public static string TutorialBasePopupText = "Your main base. Keep it standing: if it falls, the battle is lost.";

    private static readonly Dictionary<string, Action<int>> callbacks = new Dictionary<string, Action<int>>();
    private static readonly Dictionary<SendMsgType, Action<string, SendMsgType>> messageListeners =
        new Dictionary<SendMsgType, Action<string, SendMsgType>>();

    private static readonly int[] hospitalPrices = { 150, 300, 600, 1200 };

    static GLOBALS()
    {
        EventsController.OnSendMsgEvent += CallMessageListionCallback;
        EventsController.OnBaseCreateEvent += index => CallCallback(Const.BASE_CREATE_CALLBACK, index);
    }

    public static void AddCallback(string key, Action<int> cb)
    {
        callbacks.TryGetValue(key, out var current);
        // A missing key leaves current null, and null + cb is just cb, so the first add creates
        // the entry.
        callbacks[key] = current + cb;
    }

    public static void RemoveCallback(string key, Action<int> cb)
    {
        // Removing the last delegate leaves null under the key, which the ?. in the callers skips.
        if (callbacks.TryGetValue(key, out var current))
            callbacks[key] = current - cb;
    }

    // arg is the int handed to the callbacks; anything else (null) hands on 0.
    public static void CallCallback(string key, object arg)
    {
        if (callbacks.TryGetValue(key, out var current))
            current?.Invoke(arg is int value ? value : 0);
    }

    public static void AddMessageListionCallback(SendMsgType type, Action<string, SendMsgType> cb)
    {
        messageListeners.TryGetValue(type, out var current);
        messageListeners[type] = current + cb;
    }

    public static void RemoveMessageListionCallback(SendMsgType type, Action<string, SendMsgType> cb)
    {
        if (messageListeners.TryGetValue(type, out var current))
            messageListeners[type] = current - cb;
    }

    private static void CallMessageListionCallback(string msg, SendMsgType type)
    {
        if (messageListeners.TryGetValue(type, out var current))
            current?.Invoke(msg, type);
    }

    public static BaseType GetBaseIndexByType(int index)
    {
        // A direct cast with no range check, so an index with no BaseType member yields an unnamed
        // value.
        return (BaseType)index;
    }

    // The description written on the PopupInfo of that base type in the scene.
    public static string GetBaseInfoTextByType(int index)
    {
        var type = GetBaseIndexByType(index);

        // Searches every PopupInfo in the loaded scene on each call. The first match found wins,
        // and an empty string means none matched.
        foreach (var info in UnityEngine.Object.FindObjectsByType<PopupInfo>(FindObjectsSortMode.None))
        {
            if (info.baseType == type)
                return info.desc;
        }

        return string.Empty;
    }

    // Price of the next hospital level; -1 at Const.MAX_HOSPITAL.
    public static int GetHospitalPriceByLevel(int level)
    {
        if (level >= Const.MAX_HOSPITAL)
            return -1;

        // Levels below 1 clamp to the first price. Example: level 2 gives index 1 and price 300; a
        // level of 9, if below MAX_HOSPITAL, clamps to index 3 and price 1200.
        return hospitalPrices[Mathf.Clamp(level - 1, 0, hospitalPrices.Length - 1)];
    }
}
