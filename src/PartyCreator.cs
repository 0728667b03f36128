using UnityEngine;

/// <summary>
/// The party set-up before a battle; the battle waits while IsPartyInProgress is on.
/// </summary>
public class PartyCreator : MonoBehaviour
{
    public static PartyCreator i;

    public bool IsPartyInProgress;

    private void Awake()
    {
        i = this;
    }
}
