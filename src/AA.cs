using UnityEngine;

// Audio asset access: RE makes a source for the named clip of a group (e.g. "Sfx"). The source
// belongs to the AudioManager, so it follows the sound switch.
public class AA
{
    private static AA instance;

    public static AA GetAA()
    {
        return instance ?? (instance = new AA());
    }

    public T RE<T>(string name, string group) where T : Component
    {
        var source = AudioManager.Instance.CreateSfxSource(AudioManager.Instance.LoadClip(group, name));
        return source.GetComponent<T>();
    }
}
