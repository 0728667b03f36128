using UnityEngine;

namespace _Project.Scripts.UI.Reward
{
    public class RewardMultiplierSelector : MonoBehaviour
    {
        [Space]
        [SerializeField]
        private bool isCollision;

        [Space]
        [SerializeField]
        private MultiplierItem multiplierItem;

        private void OnEnable()
        {
            EnableRewardSelectorCollision();
        }

        private void EnableRewardSelectorCollision()
        {
            isCollision = true;
        }

        private void DisAbleRewardSelectorCollision()
        {
            isCollision = false;
        }
        
        /// <summary>
        /// The last tile entered while enabled wins, so the chosen multiplier is whichever tile the
        /// arrow touched most recently.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (isCollision && other.TryGetComponent(out RewardMultiplierItemManager multiplierItemManager))
            {
                multiplierItem = multiplierItemManager.GetMultiplierValues();
            }
        }

        /// <summary>
        /// Disabling stops any further tile hits from changing the stored multiplier.
        /// </summary>
        private void OnDisable()
        {
            DisAbleRewardSelectorCollision();
        }

        /// <summary>
        /// Returns the last stored value, which can be the serialized default if the arrow never
        /// touched a tile.
        /// </summary>
        public int GetMultiplier()
        {
            return multiplierItem.multiplier;
        }
    }
}
