using System;

public static class AIEvents
{
    public static event Action OnPlayerSoldierAllDied;

    public static void RaisePlayerSoldierAllDied()
    {
        OnPlayerSoldierAllDied?.Invoke();
    }
}
