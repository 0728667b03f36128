using UnityEngine;

// The party set-up before a battle; the battle waits while IsPartyInProgress is on.
public class PartyCreator : MonoBehaviour
{
    public static PartyCreator i;

    public bool IsPartyInProgress;

    private void Awake()
    {
        i = this;
    }
}
