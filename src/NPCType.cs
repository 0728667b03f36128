/// <summary>
/// Lists every NPC type, including vehicles, support units and two Package_ variants.
/// </summary>
public enum NPCType
{
    Shieldman,
    Sniper,
    Shotgun,
    Tank,
    Fighter,
    Rambo,
    Jeep,
    Spy,
    Helicopter,
    MissileTruck,
    MammothTank,
    Military,
    Medic,
    Bazooka,
    Flame,
    Lancer,
    AntiAir,
    Nuke,
    Package_AntiAir,
    Package_Nuke
}
