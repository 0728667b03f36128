using UnityEngine;

public static class SimpleSfx
{
    // Plays the named clip of the Sfx group at the object's position through the AudioManager.
    public static void GenerateNew(GameObject at, string clip, float delay, float pitchVariation)
    {
        var pitch = 1f + Random.Range(-pitchVariation, pitchVariation);
        AudioManager.Instance.PlayClipAt(AudioManager.Instance.LoadClip("Sfx", clip), at.transform.position, delay, pitch);
    }
}
