using _Project.Scripts.GamePlay.Services;
using UnityEngine;

namespace _Project.Scripts.GamePlay
{
    public class EnemyManager : MonoBehaviour
    {
        public int NumberOfEnemyKilledInThisLevel;

        private void Awake()
        {
            Ioc.BindToInstance(this);
        }

        private void OnEnable()
        {
            // The level's count starts again each time the manager is enabled for a level.
            NumberOfEnemyKilledInThisLevel = 0;
        }

        private void OnDestroy()
        {
            Ioc.Unbind<EnemyManager>();
        }
    }
}
