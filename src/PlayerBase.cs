using UnityEngine;

/// <summary>
/// The player's main base; building it out adds its cannon.
/// </summary>
public class PlayerBase : MonoBehaviour
{
    [SerializeField] private GameObject cannon;

    public void AddCannon()
    {
        cannon.SetActive(true);
    }
}
