using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Level
{
    // Level table; the current level index is PPController's saved LevelNo.
    public class LevelManager : MonoBehaviour
    {
        public static LevelManager Instance;

        [SerializeField] private List<LevelData> levels = new List<LevelData>();

        public int CurrentLevelIndex => PPController.GetItem(PPKeys.LevelNo);

        private void Awake()
        {
            Instance = this;
        }

        // Past the last entry the last level's data repeats.
        public LevelData GetCurrentLevelData()
        {
            if (levels.Count == 0)
                return null;

            return levels[Mathf.Clamp(CurrentLevelIndex, 0, levels.Count - 1)];
        }
    }
}
