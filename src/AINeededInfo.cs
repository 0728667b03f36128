/*
 * Groups the data an AI needs: opponents, their town hall, a retreat path and an advantage flag.
 */
using System.Collections.Generic;
using UnityEngine;
using PathCreation;

internal class AINeededInfo
{
    public List<NPCController> opponentList;
    public ALife opponentTownHall;
    public PathCreator retreatPath;
    public bool UpperHand;
}
