// Plain stand-in of the native analytics (Firebase) bridge: each event is logged with Debug.Log
// and nothing is sent.
using UnityEngine;

namespace _ADS.Scripts
{
    public static class NativeController
    {
        public static void LogFirebaseEvent(string name)
        {
            Debug.Log($"Firebase: {name}");
        }

        public static void LogFirebaseEvent(string name, string json)
        {
            Debug.Log($"Firebase: {name} {json}");
        }
    }
}
