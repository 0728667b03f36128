using UnityEngine;

// Audio asset access: CreateSource makes a source for the named clip of a group (e.g. "Sfx").
// The source belongs to the AudioManager, so it follows the sound switch.
public class AudioAssets
{
    private static AudioAssets instance;

    public static AudioAssets GetAudioAssets()
    {
        return instance ?? (instance = new AudioAssets());
    }

    public T CreateSource<T>(string name, string group) where T : Component
    {
        var source = AudioManager.Instance.CreateSfxSource(AudioManager.Instance.LoadClip(group, name));
        return source.GetComponent<T>();
    }
}
