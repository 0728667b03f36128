// Stand-in for the VoxTrail trail-effect asset: the scripts import the namespace and use none of its types.
using UnityEngine;

namespace VoxTrail
{
    public class Trail : MonoBehaviour
    {
    }
}
