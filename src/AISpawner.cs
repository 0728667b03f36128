/*
 * Holds spawn state for a MonoBehaviour: a public flag for continued enemy spawning, arrays of
 * last NPC and enemy counts, and a BufferZone built from the ALife bases given to its constructor.
 */
using System.Collections.Generic;
using UnityEngine;

public class AISpawner : MonoBehaviour
{
    [HideInInspector]
    public bool keepEnemySpawning = false;

    int[] lastNPCCount;
    int[] lastEnemyCount;

    public BufferZone bufferZone;

    public AISpawner(ALife[] bases)
    {
        bufferZone = new BufferZone(bases);
    }

    private void Start()
    {
    }

    private void OnEnable()
    {
    }

    private void MsgSendCallback(string arg1, SendMsgType msgType)
    {
    }

    private void OnDisable()
    {
    }

    public System.Collections.IEnumerator Spawner(SoldierSpawnInfo[] npcDataList, SoldierSpawnInfo[] enemyDataList)
    {
        yield break;
    }
}
