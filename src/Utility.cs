/*
 * Static helpers; TKDebug.Log passes any message to Unity's Debug.Log.
 */
using UnityEngine;

public static class Utility
{
    public static class TKDebug
    {
        public static void Log(object msg)
        {
            Debug.Log(msg);
        }
    }
}
