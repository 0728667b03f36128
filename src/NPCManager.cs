using UnityEngine;

// Knows the bases of both sides and every NPC in the scene. Runs before AIManager, whose Awake
// reads it.
[DefaultExecutionOrder(-3)]
public class NPCManager : MonoBehaviour
{
    public static NPCManager Instance;

    public ALife[] playerBases;
    public ALife[] enemyBases;
    public NPCController[] allNPC;

    private void Awake()
    {
        Instance = this;
        allNPC = FindObjectsByType<NPCController>(FindObjectsSortMode.None);
    }
}
