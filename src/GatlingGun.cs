using UnityEngine;

// The jeep's gatling: its fire particle runs while the gun is enabled.
public class GatlingGun : MonoBehaviour
{
    public bool hadSoCare;

    [SerializeField] private ParticleSystem fireParticle;

    public void EnableGatling()
    {
        fireParticle.gameObject.SetActive(true);
        fireParticle.Play();
    }

    public void DisableGatling()
    {
        fireParticle.Stop();
    }
}
