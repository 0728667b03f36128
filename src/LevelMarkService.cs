using _Project.Scripts.Level;
using UnityEngine;

// Marks the level being played as finished (its index under LEVEL_MARKED_FINAL) and moves the
// player on to the next level: the bases and the player level up.
public static class LevelMarkService
{
    private const string MarkKey = "LEVEL_MARKED_FINAL";

    public static void MarkLevelAsFinal()
    {
        var index = LevelManager.Instance != null
            ? LevelManager.Instance.CurrentLevelIndex
            : PPController.GetItem(PPKeys.LevelNo);

        PlayerPrefs.SetInt(MarkKey, index);
        PPController.SetItem(PPKeys.LevelNo, index + 1);
        EventsController.RaiseLevelUp();
        EventsController.RaisePlayerLevelUpEvent();
    }
}
