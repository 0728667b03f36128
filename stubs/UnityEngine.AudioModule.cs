// Stand-in for Unity's audio module (UnityEngine.AudioModule): clips have a length, sources hold their state
// (clip, mute, playing) and play on the host clock without making a sound.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float m_Length;

        private AudioClip()
        {
        }

        public float length
        {
            get { return m_Length; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        private bool m_Playing;
        private float m_Time;
        private readonly List<float> oneShotsLeft = new List<float>();

        public AudioClip clip { get; set; }

        public bool mute { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        // True while the clip plays or a one-shot is still sounding.
        public bool isPlaying
        {
            get { return m_Playing || oneShotsLeft.Count > 0; }
        }

        // Starts the clip from its beginning; without a clip nothing plays.
        public void Play()
        {
            if (clip == null)
                return;
            m_Playing = true;
            m_Time = 0f;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Time = 0f;
        }

        // Plays the clip over whatever this source plays, without changing its clip.
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
                oneShotsLeft.Add(clip.length);
        }

        // Like Unity: a temporary object at the position plays the clip and is destroyed when it ends.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip == null)
                return;
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Destroy(go, clip.length);
        }

        internal override void EngineUpdate()
        {
            float dt = Time.unscaledDeltaTime;
            for (int i = oneShotsLeft.Count - 1; i >= 0; i--)
            {
                oneShotsLeft[i] -= dt;
                if (oneShotsLeft[i] <= 0f)
                    oneShotsLeft.RemoveAt(i);
            }
            if (!m_Playing || clip == null)
                return;
            m_Time += dt;
            if (m_Time >= clip.length)
                Stop();
        }
    }
}
