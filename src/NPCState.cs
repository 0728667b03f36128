/// <summary>
/// The lifecycle states of an NPC, from Awake through Ready and Attacking to Dead, plus Override.
/// </summary>
public enum NPCState
{
    Awake,
    Ready,
    Attacking,
    Dead,
    Override
}
