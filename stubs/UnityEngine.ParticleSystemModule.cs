// Stand-in for Unity's particle module (UnityEngine.ParticleSystemModule): a system holds whether it plays, its
// time, duration and loop; its time runs on the host clock and a non-looping system stops after its duration.
// No particles are made, and a system plays only when Play is called (no play-on-awake).
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private static readonly List<ParticleSystem> playing = new List<ParticleSystem>();
        private static bool hooked;

        private bool m_Playing;
        private float m_Duration = 5f;
        private bool m_Loop = true;

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.m_Duration; }
                set { system.m_Duration = value; }
            }

            public bool loop
            {
                get { return system.m_Loop; }
                set { system.m_Loop = value; }
            }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public bool isStopped
        {
            get { return !m_Playing; }
        }

        public float time { get; set; }

        // Plays this system and the ones below it; a stopped system starts again from time 0.
        public void Play()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
                system.PlaySelf();
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            if (!withChildren)
            {
                StopSelf();
                return;
            }
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
                system.StopSelf();
        }

        private void PlaySelf()
        {
            if (m_Playing)
                return;
            m_Playing = true;
            time = 0f;
            if (!hooked)
            {
                hooked = true;
                Host.Frame += Advance;
            }
            playing.Add(this);
        }

        private void StopSelf()
        {
            m_Playing = false;
            playing.RemoveAll(p => ReferenceEquals(p, this));
        }

        private static void Advance()
        {
            foreach (ParticleSystem system in playing.ToArray())
            {
                if (system == null)
                {
                    playing.RemoveAll(p => ReferenceEquals(p, system));
                    continue;
                }
                if (!system.gameObject.activeInHierarchy)
                    continue;
                system.time += Time.deltaTime;
                if (!system.m_Loop && system.time >= system.m_Duration)
                {
                    system.time = system.m_Duration;
                    system.StopSelf();
                }
            }
        }
    }
}
