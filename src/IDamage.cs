/*
 * Serializable base type holding an integer base damage that anyone can read and only subclasses
 * can set.
 */
using System;
using UnityEngine;

[System.Serializable]
public abstract class IDamage
{
    [SerializeField] private int baseDamage;
    
    public int BaseDamage
    {
        get => baseDamage;
        
        protected set
        {
            baseDamage = value;
        }
    }
}
