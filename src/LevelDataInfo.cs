/*
 * A serializable entry pairing an NPC type with a start level and a count range.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelDataInfo
{
    public NPCType nPCType;
    public int startLevel;
    public Vector2Int countRange;
}
