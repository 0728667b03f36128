/// <summary>
/// Message kinds: town hall losses are -1, attack start 0 and enemy town hall loss 1, so
/// SEND_MSG_COMMON gets 2 and SEND_MSG_FREE_OFFER gets 3.
/// </summary>
public enum SendMsgType
{
    PlayerTownHallDestroyed = -1,
    AttackStarted = 0,
    EnemyTownhallDestroyed = 1,
    SEND_MSG_COMMON,
    SEND_MSG_FREE_OFFER
}
