using UnityEngine;

// An infantry fighter (bazooka or flame); FireCtrl holds its weapon effects.
public class FighterController : NPCController
{
    public FireController FireCtrl;
}
