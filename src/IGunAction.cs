/*
 * An abstract ScriptableObject for gun behaviour: subclasses implement Fire with a direction, a
 * spawn position and an optional damage that defaults to -1, and can read the bullet layer, attack
 * layer, attack tag and source transform, all hidden from the Inspector.
 */
using UnityEngine;

public abstract class IGunAction : ScriptableObject
{
    [HideInInspector] public int bulletLayer;
    [HideInInspector] public int attackLayer;
    [HideInInspector] public string attackTag;
    [HideInInspector] public Transform source;

    public abstract void Fire(Vector3 dir, Vector3 spawnPos, float damage = -1f);
}
