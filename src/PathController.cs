/*
 * A component that holds an editable ordered list of path point transforms.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathController : MonoBehaviour
{
    public List<Transform> pathPoints = new List<Transform>();
}
