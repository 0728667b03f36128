/*
 * An empty component in the ScriptableObjects namespace, with no members.
 */
using UnityEngine;

namespace ScriptableObjects
{
    public class Brick : MonoBehaviour
    {
    }
}
