// Stand-in for Unity's animation module (UnityEngine.AnimationModule): an Animator holds the parameters set on it
// and an Animation holds its states' times; nothing is animated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly HashSet<string> triggers = new HashSet<string>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        // A trigger reads as true once set, as a bool parameter.
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) ? value : triggers.Contains(name);

        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;

        // The trigger stays set: there is no state machine to consume it.
        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        // The parameters set so far, for the host to show.
        public override string ToString() =>
            string.Join(", ", bools.Select(p => $"{p.Key} {p.Value}").Concat(floats.Select(p => $"{p.Key} {p.Value:0.##}")).Concat(triggers));
    }

    public sealed class AnimationState
    {
        internal AnimationState()
        {
        }

        public float time { get; set; }
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        // There are no clips to list, so a state is made the first time its name is asked for.
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState state))
                {
                    state = new AnimationState();
                    states[name] = state;
                }
                return state;
            }
        }
    }
}
