namespace _Project.Scripts.Audio
{
    // Music and sound switches; everything plays through the AudioManager, which owns the sources.
    public class SoundController
    {
        private static SoundController instance;

        public static SoundController Instance => instance ?? (instance = new SoundController());

        public void PlayMusic()
        {
            AudioManager.Instance.PlayMusic();
        }

        public void StopMusic()
        {
            AudioManager.Instance.StopMusic();
        }

        public void FadeOutMusic(float duration)
        {
            AudioManager.Instance.FadeOutMusic(duration);
        }

        public void MuteSounds(bool mute)
        {
            AudioManager.Instance.MuteSounds(mute);
        }

        // MUSIC brings the game music back (after a fade-out) when the music switch is on.
        public void SetMusicFrom(SoundState state)
        {
            if (state == SoundState.MUSIC && AudioManager.IsMusicOn)
                AudioManager.Instance.PlayMusic();
        }
    }
}
