/*
 * Sound states checked by SoundController.SetMusicFrom; MUSIC is the only one.
 */
namespace _Project.Scripts.Audio
{
    public enum SoundState
    {
        MUSIC
    }
}
