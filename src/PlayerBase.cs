using UnityEngine;

// The player's main base; building it out adds its cannon.
public class PlayerBase : MonoBehaviour
{
    [SerializeField] private GameObject cannon;

    public void AddCannon()
    {
        cannon.SetActive(true);
    }

    // The player coming back to the base is the reach home.
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(BattleLand.Tag.Player))
            EventsController.RaiseReachHomeEvent();
    }
}
