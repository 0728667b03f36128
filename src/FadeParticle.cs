using UnityEngine;

// Plays its particle once and removes the object when the particle has played out.
public class FadeParticle : MonoBehaviour
{
    public void SetParticle()
    {
        ParticleSystem particle = GetComponent<ParticleSystem>();
        particle.Play();
        Destroy(gameObject, particle.main.duration);
    }
}
