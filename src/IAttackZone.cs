using UnityEngine;

// The trigger zone of an attack: hands trigger enter and exit to the IAttack on the same object.
public class IAttackZone : MonoBehaviour
{
    private IAttack attack;

    private void Awake()
    {
        attack = GetComponent<IAttack>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (attack != null)
            attack.CallTriggerEnter(other);
    }

    private void OnTriggerExit(Collider other)
    {
        if (attack != null)
            attack.CallTriggerExit(other);
    }
}
