using System.Collections;
using UnityEngine;

// Model side of a unit: its missile launch points and its damage explosion.
public class ALifeVisual : MonoBehaviour
{
    public GameObject launchPoint1;
    public GameObject launchPoint2;
    [SerializeField] private ParticleSystem explosion;

    public void PlayExplosion(float scale, float delay)
    {
        StartCoroutine(DoPlayExplosion(scale, delay));
    }

    private IEnumerator DoPlayExplosion(float scale, float delay)
    {
        yield return new WaitForSeconds(delay);
        explosion.transform.localScale = Vector3.one * scale;
        explosion.gameObject.SetActive(true);
        explosion.Play();
    }
}
