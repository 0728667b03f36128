/*
 * Serializable pair of float stats: AttackPower and Reach.
 */
using System;

[Serializable]
public class UnitAttributes
{
    public float AttackPower;
    public float Reach;
}
