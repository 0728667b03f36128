// Stand-in for Unity's animation constraints namespace (UnityEngine.Animations): the scripts import it and use none of its types.
using System;

namespace UnityEngine.Animations
{
    [Flags]
    public enum Axis
    {
        None = 0,
        X = 1,
        Y = 2,
        Z = 4
    }
}
