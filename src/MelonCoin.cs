using System;
using System.Collections;
using UnityEngine;

// A coin that flies to its target at the given speed (without a target it stays in place), then
// calls back and hides.
public class MelonCoin : MonoBehaviour
{
    [SerializeField] private Transform target;

    public void StartLerp(Action onDone, float speed)
    {
        StartCoroutine(Lerp(onDone, speed));
    }

    private IEnumerator Lerp(Action onDone, float speed)
    {
        if (target != null)
        {
            while (Vector3.Distance(transform.position, target.position) > 0.01f)
            {
                transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
                yield return null;
            }
        }

        onDone?.Invoke();
        gameObject.SetActive(false);
    }
}
