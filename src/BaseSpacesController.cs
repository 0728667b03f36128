using System;
using UnityEngine;

// The building spaces of the player's base; a base that finished building is counted in
// PPController's completed-base count.
public class BaseSpacesController : MonoBehaviour
{
    public event Action OnBaseCreated;

    public void OnBaseCreateDone()
    {
        PPController.SetBaseCompleteCount(PPController.GetCompleteBaseCount() + 1);
        OnBaseCreated?.Invoke();
    }
}
