/*
 * Serializable per-level point value with min and max multipliers that default to 1.
 */
using System;

namespace _Project.Scripts.Level
{
    [Serializable]
    public class LevelData
    {
        public int currentLevelPoint;
        public float minLevelPointMultiplier = 1f;
        public float maxLevelPointMultiplier = 1f;
    }
}
