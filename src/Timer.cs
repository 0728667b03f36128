/*
 * Scene singleton that runs an action once after a delay, on its own coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

public class Timer : MonoBehaviour
{
    public static Timer Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void ScheduleTimer(Action action, float delay)
    {
        StartCoroutine(RunAfter(action, delay));
    }

    private IEnumerator RunAfter(Action action, float delay)
    {
        // WaitForSeconds counts scaled time, so a zero time scale holds the action back.
        yield return new WaitForSeconds(delay);
        action?.Invoke();
    }
}
