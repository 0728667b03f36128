using System;

[Serializable]
public class GameInfo
{
    public int baseUpgradeCount;

    // Number of the level being played (the saved level index plus one).
    public int LevelTotal => PPController.GetItem(PPKeys.LevelNo) + 1;
}
