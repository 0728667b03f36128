/*
 * Deactivates a GameObject after a delay through a coroutine on this singleton; the wait ends
 * unfinished if this controller's object is deactivated or destroyed.
 */
using System.Collections;
using UnityEngine;

public class UtilityController : MonoBehaviour
{
    public static UtilityController Instance;

    private void Awake()
    {
        Instance = this;
    }

    // Removes (deactivates, for pooling) the object after delay seconds.
    public void DelayRemovableControl(float delay, GameObject go)
    {
        StartCoroutine(RemoveAfter(delay, go));
    }

    private IEnumerator RemoveAfter(float delay, GameObject go)
    {
        // With no positive delay, the object is deactivated during the call itself.
        if (delay > 0f)
            yield return new WaitForSeconds(delay);

        if (go != null)
            go.SetActive(false);
    }
}
