/*
 * Spawns particle prefabs by ParticleType through the static instance set in Awake; each call
 * instantiates a new active copy at the position with no rotation.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    public enum ParticleType
    {
        Enemy_Floatng_Bullet
    }

    public static ParticleManager instance;

    // One prefab per ParticleType, in the enum's order.
    [SerializeField] private GameObject[] particlePrefabs;

    private void Awake()
    {
        instance = this;
    }

    public GameObject CreateParticle(ParticleType type, Vector3 pos, bool play = false)
    {
        GameObject particle = Instantiate(particlePrefabs[(int)type], pos, Quaternion.identity);
        particle.SetActive(true);
        // Only the root object's ParticleSystem is checked and started, and only when play is
        // true.
        if (play && particle.TryGetComponent(out ParticleSystem ps))
        {
            ps.Play();
        }
        return particle;
    }
}
