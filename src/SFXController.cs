/*
 * Plays the character death sound through AudioManager, doing nothing without its instance.
 */
using System;

[Serializable]
public class SFXController
{
    public void PlayingCharacterDeath()
    {
        if (AudioManager.Instance != null)
            AudioManager.Instance.PlayDeadAudio();
    }
}
