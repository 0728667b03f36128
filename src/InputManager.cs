/*
 * Static fire and stop-fire events; each Raise method notifies the current subscribers, or no one
 * if there are none.
 */
using System;

public static class InputManager
{
    public static event Action OnFireWeapon;

    public static void RaiseFireWeapon()
    {
        OnFireWeapon?.Invoke();
    }

    public static event Action OnStopFire;

    public static void RaiseStopFire()
    {
        OnStopFire?.Invoke();
    }
}
