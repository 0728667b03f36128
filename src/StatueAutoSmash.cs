/*
 * Empty MonoBehaviour with no members, adding no behaviour of its own.
 */
using UnityEngine;

public class StatueAutoSmash : MonoBehaviour
{
}
