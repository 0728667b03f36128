/// <summary>
/// Enumerates keys for resources, level and enemy progress, upgrade levels, attack start and wave
/// count, level earnings and coin multiplier, first tower fall, and unit counts.
/// </summary>
public enum PPKeys
{
    Rock,
    Coin,

    LevelNo,
    TotalSoldier,
    _EnemyLevel,
    EnemyCount,

    PlayerHealthLevel,
    PlayerTownHallLevel,
    TowerOneLevel,
    TowerTwoLevel,
    AutoMineLevel,
    DamageLevel,
    ArmorLevel,

    AttackStart,
    WaveCount,

    MoneyEarnedInLevel,
    CoinMultiplier,

    RateFirstTowerFall,

    SwordmenCount,
    ArcherCount,
    HorsemenCount
}
