using System.Collections.Generic;
using UnityEngine;

public class SoldierSpawnManager : MonoBehaviour
{
    // One list of unit prefabs per wave (index GLOBALS.WaveIndex).
    public List<NPCController>[] SoldierPrefabs = new List<NPCController>[0];
}
