/*
 * Scene singleton, reached through Instance(), that plays its wake-up clip at its own position via
 * AudioManager after the given delay.
 */
using UnityEngine;

public class SoundSystem : MonoBehaviour
{
    private static SoundSystem instance;

    [SerializeField] private AudioClip wakeUpClip;

    public static SoundSystem Instance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    public void PlayWakeUpSound(float delay)
    {
        AudioManager.Instance.PlayClipAt(wakeUpClip, transform.position, delay);
    }
}
