using System;

public static class AIEvents
{
    // Nothing in the game's files raises it yet.
    public static event Action OnPlayerSoldierAllDied;
}
