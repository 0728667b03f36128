/// <summary>
/// States of the game flow; once Win is set, GameMgr keeps it.
/// </summary>
public enum GameState
{
    Idle,
    MainMenu,
    GetReward,
    MAreaTwo,
    Win
}
