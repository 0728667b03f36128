/// <summary>
/// Ids of UI screens and events; UIManager records shown screens by them.
/// </summary>
public enum TypeID
{
    HelpJourneyScreen,
    PlayerArmor,
    PlayerHealEvent,
    PlayerRevive,
    PlayerTowerFall,
    RARE_AI_APPLIED,
    SpawnTreasure
}
