/*
 * Snaps a CanvasGroup to full alpha on each hit and fades it to zero over fadeTime seconds in a
 * coroutine; a new hit stops the running fade, so the fade restarts from full.
 */
using System.Collections;
using UnityEngine;

// Screen-edge red vignette shown for a moment when the player takes damage.
public class UIVisualFeedBack : MonoBehaviour
{
    [SerializeField] private CanvasGroup damageVignette;
    [SerializeField] private float fadeTime = 0.5f;

    private Coroutine vignetteRoutine;

    public void TakeDamageVignette()
    {
        if (damageVignette == null)
            return;

        if (vignetteRoutine != null)
            StopCoroutine(vignetteRoutine);

        damageVignette.alpha = 1f;
        // A disabled component cannot start a coroutine, so the vignette is hidden at once instead
        // of staying stuck at full alpha.
        if (isActiveAndEnabled)
            vignetteRoutine = StartCoroutine(FadeVignette());
        else
            damageVignette.alpha = 0f;
    }

    private IEnumerator FadeVignette()
    {
        float time = 0f;
        while (time < fadeTime)
        {
            time += Time.deltaTime;
            damageVignette.alpha = 1f - Mathf.Clamp01(time / fadeTime);
            yield return null;
        }

        damageVignette.alpha = 0f;
        vignetteRoutine = null;
    }
}
