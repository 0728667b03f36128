/// <summary>
/// Lists the kinds of bases and units that can be placed, from the player's town hall and buildings
/// to vehicles and aircraft.
/// </summary>
public enum BaseType
{
    PlayerTownHall,
    Marketplace,
    AutoMiner,
    Blacksmith,
    Hospital,
    BarrackShieldman,
    BarrackSniper,
    BarrackShotgun,
    WatchTower,
    WatchTower2,
    Tank,
    Fighter,
    Rambo,
    Jeep,
    Spy,
    Helicopter,
    MissileTruck,
    MammothTank,
}
