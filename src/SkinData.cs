/*
 * Serializable skin data: one class holds an array of gun idle rotations, and the other holds a
 * skin's animator, gun, jackhammer and armor points, model dimension and material.
 */
using System;
using UnityEngine;

[Serializable]
internal class SkinGunIdleRotation
{
    public Vector3[] gunIdleRotation;
}

[Serializable]
public class SkinInfo
{
    public Animator animator;
    public Transform gunPoint;
    public Transform jackHammer;
    public Transform armorPoint;
    public Vector3 ModelDimension;
    public SkinMaterial SkinMat;
}
