using System;
using System.Collections.Generic;
using UnityEngine;

// The battle's waves grouped in stages (stage counts from 1). While not idle, a new wave begins
// when the wave's time is over, and OnLevelChange is raised; nextLevelIn holds the wave's seconds
// for the countdown that AIManager runs on it.
public class WaveSystem : MonoBehaviour
{
    public static WaveSystem Instance;

    public event Action OnLevelChange;

    public List<NPCController> allAlive = new List<NPCController>();
    public bool EnableIdle = true;
    public int stage = 1;
    public int wave;
    public int nextLevelIn;

    // Seconds every wave of a stage lasts, one entry per stage; later stages use the last entry.
    [SerializeField] private float[] stageTimes = { 30f };
    [SerializeField] private int wavesPerStage = 3;

    private float timeLeft;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        allAlive.RemoveAll(npc => !npc || npc.health <= 0f);
        if (EnableIdle)
            return;
        timeLeft -= Time.deltaTime;
        if (timeLeft > 0f)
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
        timeLeft = GetTimePass(stage - 1, wave);
        nextLevelIn = Mathf.CeilToInt(timeLeft);
        OnLevelChange?.Invoke();
        EventsController.RaiseWaveStartEvent();
    }
}
