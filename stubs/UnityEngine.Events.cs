// Stand-in for Unity's event types (UnityEngine.Events): UnityAction delegates and UnityEvent with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> calls = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            if (call != null)
                calls.Add(call);
        }

        /// <summary>
        /// Removes only the last delegate equal to the one given, while Unity's RemoveListener
        /// removes every runtime call with the same target and method.
        /// </summary>
        protected void RemoveCall(Delegate call)
        {
            int index = calls.LastIndexOf(call);
            if (index >= 0)
                calls.RemoveAt(index);
        }

        // A copy, so listeners added or removed while invoking take effect from the next Invoke.
        protected Delegate[] GetCalls()
        {
            return calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in GetCalls())
                ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in GetCalls())
                ((UnityAction<T0>)call)(arg0);
        }
    }
}
