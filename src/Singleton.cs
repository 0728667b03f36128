/*
 * Exposes one static Instance per type T, set by whichever object last ran Awake.
 */
using UnityEngine;


    public class Singleton<T> : MonoBehaviour where T : Component
    {
        private static T instance;

        public static T Instance
        {
            get { return instance; }
        }

        public void Awake()
        {
            instance = this as T;
        }
    }
