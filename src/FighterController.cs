using UnityEngine;

/// <summary>
/// An infantry fighter (bazooka or flame); FireCtrl holds its weapon effects.
/// </summary>
public class FighterController : NPCController
{
    public FireController FireCtrl;
}
