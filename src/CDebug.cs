using UnityEngine;

public static class CDebug
{
    public static void Log(object m)
    {
        Debug.Log(m);
    }

    public static void LogError(object m)
    {
        Debug.LogError(m);
    }
}
