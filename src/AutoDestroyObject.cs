using UnityEngine;

// Removes its object lifeTime seconds after the component is enabled.
public class AutoDestroyObject : MonoBehaviour
{
    [SerializeField] private float lifeTime = 2f;

    private void OnEnable()
    {
        Destroy(gameObject, lifeTime);
    }
}
