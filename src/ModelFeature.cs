using System;
using UnityEngine;

// Where a skin's model puts the hands and armour, and the skin's level.
[Serializable]
public class ModelFeature
{
    public int Level;
    public Vector3 HandPos;
    public float ArmorXPos;
}
