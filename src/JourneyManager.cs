/*
 * Serializable holder of the callback run when the player spawns.
 */
using System;

[Serializable]
public class JourneyManager
{
    public Action onSpawnPlayer;
}
