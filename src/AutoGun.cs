using System;
using System.Collections;
using UnityEngine;

// A minigun: once enabled it turns to targetPos, fires a burst and reports it with onFireBulletDone.
public class AutoGun : MonoBehaviour
{
    public event Action onFireBulletDone;

    public Vector3 targetPos;

    [SerializeField] private ParticleSystem fireParticle;
    [SerializeField] private float burstTime = 0.5f;

    public void EnableGun()
    {
        StopAllCoroutines();
        StartCoroutine(FireBurst());
    }

    public void DisableGun()
    {
        StopAllCoroutines();
        fireParticle.Stop();
    }

    private IEnumerator FireBurst()
    {
        transform.LookAt(targetPos);
        fireParticle.Play();
        yield return new WaitForSeconds(burstTime);
        fireParticle.Stop();
        onFireBulletDone?.Invoke();
    }
}
