/*
 * A serializable setting that gives a transform, the axis it spins around and its spin speed.
 */
using System;
using UnityEngine;

[Serializable]
internal class Spin
{
    public Transform part;
    public Vector3 up;
    public float speed;
}
