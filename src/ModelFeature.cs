using System;
using UnityEngine;

/// <summary>
/// Where a skin's model puts the hands and armour, and the skin's level.
/// </summary>
[Serializable]
public class ModelFeature
{
    public int Level;
    public Vector3 HandPos;
    public float ArmorXPos;
}
