using System;
using System.Collections.Generic;

namespace _Project.Scripts.GamePlay.Services
{
    // Service locator: a service binds itself (usually in its Awake) and others resolve it by type.
    public static class Ioc
    {
        private static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static void BindToInstance<T>(T instance)
        {
            instances[typeof(T)] = instance;
        }

        public static void Unbind<T>()
        {
            instances.Remove(typeof(T));
        }

        public static T Resolve<T>()
        {
            if (instances.TryGetValue(typeof(T), out var instance))
                return (T) instance;

            throw new InvalidOperationException($"Ioc: nothing is bound to {typeof(T).Name}");
        }
    }
}
