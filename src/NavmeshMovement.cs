/*
 * Empty MonoBehaviour; attaching it adds no behaviour to its GameObject.
 */
using UnityEngine;

public class NavmeshMovement : MonoBehaviour
{
}
