using UnityEngine;

namespace _Project.Scripts.Data
{
    // Reads typed values from PlayerPrefs (bool is stored as int 0/1).
    public static class Save
    {
        public static T Load<T>(string key, T defaultValue)
        {
            if (!PlayerPrefs.HasKey(key))
                return defaultValue;

            object value;
            if (typeof(T) == typeof(bool))
                value = PlayerPrefs.GetInt(key) != 0;
            else if (typeof(T) == typeof(int))
                value = PlayerPrefs.GetInt(key);
            else if (typeof(T) == typeof(float))
                value = PlayerPrefs.GetFloat(key);
            else if (typeof(T) == typeof(string))
                value = PlayerPrefs.GetString(key);
            else
                return defaultValue;

            return (T)value;
        }
    }
}
