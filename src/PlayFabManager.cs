using UnityEngine;

public class PlayFabManager : MonoBehaviour
{
    public static PlayFabManager Instance;

    // When on, a lost battle offers reward units (FreeUnitPopupUI) instead of free resources.
    public bool enableRewardUnitInBattleField;

    private void Awake()
    {
        Instance = this;
    }
}
