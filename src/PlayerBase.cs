using UnityEngine;

// The player's main base; building it out adds its cannon.
public class PlayerBase : MonoBehaviour
{
    [SerializeField] private GameObject cannon;

    public void AddCannon()
    {
        cannon.SetActive(true);
    }
}
