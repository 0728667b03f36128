/*
 * Asset holding one unit type's spawn timing and starting count, normal and elite prefabs,
 * pricing, and display text. Every value is set in the inspector and can only be read from code.
 */
using UnityEngine;

/// <summary>
/// The create menu offers it under Scriptable/PlayerUnitData, with a default file name of
/// PlayerUnitData.
/// </summary>
[CreateAssetMenu(menuName = "Scriptable/PlayerUnitData", fileName = "PlayerUnitData")]
public class PlayerUnitData : ScriptableObject
{
    [field: SerializeField] public NPCType NPC { get; private set; }
    [field: SerializeField] public BaseType Base { get; private set; }
    //하나 생성하고 다음 생성까지 대기 시간.
    [field: SerializeField] public float SpawnInterval { get; private set; }
    [field: SerializeField] public float InitSpawnCount { get; private set; }
    [field: SerializeField] public GameObject NormalUnitPrefab { get; private set; }
    [field: SerializeField] public GameObject EliteUnitPrefab { get; private set; }
    //기본가
    [field: SerializeField] public int BasePrice { get; private set; }
    [field: SerializeField] public int PriceAddPerLevel { get; private set; }
    [field: SerializeField] public string Title { get; private set; }
    [field: SerializeField] public string Description { get; private set; }
}
