using UnityEngine;

/// <summary>
/// The jeep's gatling: its fire particle runs while the gun is enabled.
/// </summary>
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
