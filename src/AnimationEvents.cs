using UnityEngine;

public class AnimationEvents : MonoBehaviour
{
    void JackHammerAnimEvent()
    {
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
    }

    void FireBulletEvent()
    {
    }
}
