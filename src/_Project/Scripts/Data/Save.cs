using UnityEngine;

namespace _Project.Scripts.Data
{
    // Reads saved values from PlayerPrefs (a bool is stored as int 0/1).
    public static class Save
    {
        public static bool Load(string key, bool defaultValue)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) != 0 : defaultValue;
        }
    }
}
