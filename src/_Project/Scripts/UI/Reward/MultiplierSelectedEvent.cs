/*
 * Holds listeners with no argument and listeners that take an int in one UnityEventBase call list.
 * Invoke tells them apart by delegate type, so only the int listeners receive the multiplier.
 */
using System;
using UnityEngine.Events;

namespace _Project.Scripts.UI.Reward
{
    // Takes listeners with and without the chosen multiplier; all of them run in the order they
    // were added.
    [Serializable]
    public class MultiplierSelectedEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void AddListener(UnityAction<int> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void RemoveListener(UnityAction<int> call)
        {
            RemoveCall(call);
        }

        public void Invoke(int multiplier)
        {
            foreach (Delegate call in GetCalls())
            {
                // Any delegate that is not a parameterless UnityAction is cast to UnityAction<int>
                // and called with the multiplier.
                if (call is UnityAction withoutValue)
                    withoutValue();
                else
                    ((UnityAction<int>)call)(multiplier);
            }
        }
    }
}
