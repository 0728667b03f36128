using UnityEngine;

/// <summary>
/// Plays its particle once and removes the object when the particle has played out.
/// </summary>
public class FadeParticle : MonoBehaviour
{
    public void SetParticle()
    {
        ParticleSystem particle = GetComponent<ParticleSystem>();
        particle.Play();
        Destroy(gameObject, particle.main.duration);
    }
}
