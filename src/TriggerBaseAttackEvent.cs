/*
 * When a collider's layer number equals attackLayer, raises the town-hall attack event with that
 * collider's transform.
 */
using UnityEngine;

public class TriggerBaseAttackEvent : MonoBehaviour
{
    [SerializeField] private int attackLayer;

    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer == attackLayer)
        {
            EventsController.RaisePlayerAttackTownhallEvent(other.transform);
        }
    }
}
