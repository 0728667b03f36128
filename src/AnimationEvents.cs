/*
 * Receives animation event calls and forwards three of them, for jackhammer, chest opening and
 * bullet firing, up the parent chain by method name.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour
{
    void JackHammerAnimEvent()
    {
        // DontRequireReceiver lets the message go out even when no ancestor defines the callback.
        SendMessageUpwards("JackHammerAnimCallback", null, SendMessageOptions.DontRequireReceiver);
    }

    void SwordAttackEvent()
    {
    }

    void SwordAttackStartEvent()
    {
    }

    void BowAttackEvent()
    {
    }

    void ChestOpenEvent()
    {
        SendMessageUpwards("ChestOpenCallback", null, SendMessageOptions.DontRequireReceiver);
    }

    void FireBulletEvent()
    {
        SendMessageUpwards("FireBulletCallback", null, SendMessageOptions.DontRequireReceiver);
    }
}
