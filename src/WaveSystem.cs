using System;
using System.Collections.Generic;
using UnityEngine;

// Enemy waves grouped in stages (stage counts from 1). While not idle, a new wave begins when
// nextLevelIn has counted down to zero, and OnLevelChange is raised.
public class WaveSystem : MonoBehaviour
{
    public static WaveSystem Instance;

    public event Action OnLevelChange;

    public List<NPCController> allAlive = new List<NPCController>();
    public bool EnableIdle;
    public int stage = 1;
    public int wave;
    public int nextLevelIn;

    // Seconds every wave of a stage lasts, one entry per stage; later stages use the last entry.
    [SerializeField] private float[] stageTimes = { 30f };
    [SerializeField] private int wavesPerStage = 3;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        allAlive.RemoveAll(npc => !npc || npc.health <= 0f);
        if (EnableIdle || nextLevelIn > 0)
            return;
        NextLevel();
    }

    public float GetTimePass(int stage, int wave)
    {
        if (stageTimes.Length == 0)
            return 0f;
        return stageTimes[Mathf.Clamp(stage, 0, stageTimes.Length - 1)];
    }

    private void NextLevel()
    {
        wave++;
        if (wave >= wavesPerStage)
        {
            stage++;
            wave = 0;
        }
        nextLevelIn = Mathf.CeilToInt(GetTimePass(stage - 1, wave));
        OnLevelChange?.Invoke();
        EventsController.RaiseWaveStartEvent();
    }
}
