/*
 * Battle-scene controller that exposes itself through Instance() and spawns soldier or tank units
 * from serialized prefab lists by NPCType. Awake registers the instance, and OnDestroy clears it
 * only if it is still the registered one.
 */
using System.Collections.Generic;
using UnityEngine;

// Battle scene controller: holds the scene's base, ads and spawn helpers and spawns units by type.
public class GameController : MonoBehaviour
{
    private static GameController instance;

    public static bool LevelFinished;

    public ADController ADController;
    public BaseSpacesController BaseSpacesController;
    public PlayerBase PlayerBase;
    public SoldierSpawnManager SoldierSpawnManager;
    public SFXController TheSFXController = new SFXController();

    [SerializeField] private List<NPCController> soldierPrefabs = new List<NPCController>();
    [SerializeField] private List<NPCController> tankPrefabs = new List<NPCController>();

    public static GameController Instance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public NPCController SpawnOneSolder(NPCType type, Vector3 pos)
    {
        return Spawn(soldierPrefabs, type, pos);
    }

    public NPCController SpawnTankSolder(NPCType type, Vector3 pos)
    {
        return Spawn(tankPrefabs, type, pos);
    }

    private static NPCController Spawn(List<NPCController> prefabs, NPCType type, Vector3 pos)
    {
        // The first prefab whose npcType matches wins, so later prefabs of the same type are never
        // used; null entries are skipped.
        var prefab = prefabs.Find(p => p != null && p.npcType == type);
        if (prefab == null)
        {
            Debug.LogWarning($"GameController: no prefab for {type}");
            // Callers get null when no prefab matches and must check for it.
            return null;
        }

        return Instantiate(prefab, pos, Quaternion.identity);
    }
}
