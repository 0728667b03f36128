using System;

// Build times (seconds) of the auto miner's bricks and turret; upgrades change the turret time.
[Serializable]
public class AutoTurret
{
    public int timeToCompleteBrick;
    public int timeToCompleteTurret;
}
