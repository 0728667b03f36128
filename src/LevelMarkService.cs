using _Project.Scripts.Level;
using UnityEngine;

// Marks the level being played as finished (its index under LEVEL_MARKED_FINAL); marking it
// again changes nothing.
public static class LevelMarkService
{
    private const string MarkKey = "LEVEL_MARKED_FINAL";

    public static void MarkLevelAsFinal()
    {
        var index = LevelManager.Instance != null
            ? LevelManager.Instance.CurrentLevelIndex
            : PPController.GetItem(PPKeys.LevelNo);

        PlayerPrefs.SetInt(MarkKey, index);
    }
}
