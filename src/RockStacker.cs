/*
 * Holds a set of brick objects and a stack size vector set in the Inspector.
 */
using UnityEngine;

public class RockStacker : MonoBehaviour
{
    [SerializeField] private GameObject[] bricks;
    [SerializeField] private Vector3 stackSize;
}
