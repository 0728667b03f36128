/*
 * Spawns one side's soldiers from prefabs and keeps every unit it creates in list. At Start it
 * spawns initSpawnCount units at spawnPoint, and elitePrefab is used for the leading eliteCount of
 * them. SpawnReinforcement adds normal units at any position. Each new unit is activated, linked
 * back to this component, and sent to the line that isEnemy selects.
 */
using System.Collections.Generic;
using UnityEngine;
using EasyButtons;
using _Project.Scripts;

public class SoldierSpawnInfo : MonoBehaviour
{
    [SerializeField] protected bool isEnemy;
    public float spawnTime;
    [SerializeField] private int initSpawnCount;
    public NPCType npcType;
    public GameObject prefab;
    public GameObject elitePrefab;
    public Transform spawnPoint;
    [SerializeField] private RadialTimerUI radialTimerUI;

    [Space(10)]
    public Transform defendLine;
    public Transform attackLine;

    [HideInInspector]public List<NPCController> list;
    public HashSet<int> indices;

    /// <summary>
    /// Nothing in this class assigns it, so it stays 0 unless a subclass sets it. At 0, every unit
    /// uses prefab.
    /// </summary>
    protected int eliteCount;

    // The AI spawns soldiers from prefab at spawnPoint under these names.
    public GameObject soldierPrefab => prefab;
    public Transform pathPoint => spawnPoint;

    public virtual void Awake()
    {
        // The list is created in Awake so that it exists before Start's first spawn adds to it.
        list = new List<NPCController>();
    }

    public virtual void Start()
    {
        FirstSpawn();
    }

    public void FirstSpawn() {
        // initSpawnCount is passed as both the count and the total. The base SpawnNPC reads only
        // count.
        SpawnNPC(initSpawnCount, initSpawnCount);
    }

    private void OnEnable() {
    }

    private void AttackStartCallback(string msg, SendMsgType msgType) {
    }

    private void OnDisable() {
    }

    public void ReturnIndex(int index) {
    }

    // The first eliteCount units are elite.
    public virtual void SpawnNPC(int count,int totalCount)
    {
        for (int i = 0; i < count; i++)
        {
            // With eliteCount 2 and count 5, units 0 and 1 are elite and units 2 to 4 are normal.
            Spawn(i < eliteCount ? elitePrefab : prefab, spawnPoint.position);
        }
    }

    public NPCController SpawnReinforcement(Vector3 pos) {
        // Reinforcements never use elitePrefab.
        return Spawn(prefab, pos);
    }

    // Enemies head for the attack line, the player's units hold the defend line.
    private NPCController Spawn(GameObject original, Vector3 pos)
    {
        NPCController npc = Instantiate(original, pos, Quaternion.identity).GetComponent<NPCController>();
        // The unit is activated explicitly, so a prefab saved inactive still yields a live unit.
        npc.gameObject.SetActive(true);
        npc.spawnInfo = this;
        list.Add(npc);
        npc.MoveToPoint(new List<Transform> { isEnemy ? attackLine : defendLine }, true, NPCState.Ready, false);
        return npc;
    }

}
