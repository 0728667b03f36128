/*
 * Fades a canvas group to transparent over fadeTime seconds and stops it catching input at once.
 */
using System.Collections;
using UnityEngine;

// Fades a CanvasGroup (the HUD) out over fadeTime seconds.
public class GraphicsFader : MonoBehaviour
{
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private float fadeTime = 0.5f;

    public void FadeOut()
    {
        if (canvasGroup == null)
            return;

        canvasGroup.blocksRaycasts = false;

        // A coroutine cannot start on an inactive object, so in that case alpha jumps straight to
        // zero.
        if (isActiveAndEnabled)
            StartCoroutine(Fade(canvasGroup.alpha, 0f));
        else
            canvasGroup.alpha = 0f;
    }

    private IEnumerator Fade(float from, float to)
    {
        float time = 0f;
        while (time < fadeTime)
        {
            time += Time.deltaTime;
            canvasGroup.alpha = Mathf.Lerp(from, to, time / fadeTime);
            yield return null;
        }

        // Covers a fadeTime of zero or less, where the loop never runs.
        canvasGroup.alpha = to;
    }
}
