// Stand-in for the Path Creator asset (PathCreation): the scripts only hold PathCreator references.
using UnityEngine;

namespace PathCreation
{
    public class PathCreator : MonoBehaviour
    {
    }
}
