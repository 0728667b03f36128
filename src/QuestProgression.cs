/*
 * Stores the quest tutorial state as an int in PlayerPrefs, overwriting any earlier value.
 */
using UnityEngine;

public static class QuestProgression
{
    private const string TutorialStateKey = "QuestTutorialState";

    public static void SetTutorialState(int s)
    {
        PlayerPrefs.SetInt(TutorialStateKey, s);
    }
}
