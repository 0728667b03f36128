/*
 * A colour-coded logging gate. Each call prints through Unity's log only when the settings asset
 * has loaded and showLog is on. The message is wrapped in a rich-text colour tag chosen for its
 * log level.
 */
using Custom_Debug_Log.Scripts;
using UnityEngine;

public static class CDebug
{
    // The settings asset; without one nothing is printed.
    public static CustomDebugSettings settings = Resources.Load<CustomDebugSettings>("CustomDebugSettings");

    public static void Log(object m)
    {
        if (settings != null && settings.showLog)
            Debug.Log(Paint(m, settings.logColorType));
    }

    public static void LogWarning(object m)
    {
        if (settings != null && settings.showLog)
            Debug.LogWarning(Paint(m, settings.warningColorType));
    }

    public static void LogError(object m)
    {
        if (settings != null && settings.showLog)
            Debug.LogError(Paint(m, settings.errorColorType));
    }

    // Rich-text colour; gold has no colour name there.
    private static string Paint(object m, CustomColorType color)
    {
        // Any colour other than Gold uses its enum name in lower case.
        var name = color == CustomColorType.Gold ? "#ffd700" : color.ToString().ToLower();
        return $"<color={name}>{m}</color>";
    }
}
