using UnityEngine;

/// <summary>
/// Removes its object lifeTime seconds after the component is enabled.
/// </summary>
public class AutoDestroyObject : MonoBehaviour
{
    [SerializeField] private float lifeTime = 2f;

    private void OnEnable()
    {
        Destroy(gameObject, lifeTime);
    }
}
