/// <summary>
/// Reward kinds; ReinforcementPopUp is the single declared value.
/// </summary>
public enum RewardType
{
    ReinforcementPopUp
}
