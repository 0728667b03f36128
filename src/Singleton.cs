using UnityEngine;


    public class Singleton<T> : MonoBehaviour where T : Component
    {
        private static T instance;

        public static T Instance
        {
            // Awake never assigns the backing field, so this stays null unless a subclass sets it.
            get { return instance; }
        }

        public void Awake()
        {
            instance = this as T;
        }
    }
