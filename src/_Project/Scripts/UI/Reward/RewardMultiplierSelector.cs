/*
 * Tracks which multiplier tile the moving arrow is over. While collisions are on, each trigger
 * entry with a tile stores that tile's item, and GetMultiplier reads its value. StartTransition
 * shows the arrow, turns collisions on and starts the manager's tween. StopTransition turns
 * collisions off, stops the tween through the manager and raises OnTransitionEnded. ClampPosition
 * and JuicyPosition keep the arrow's x inside the min and max bounds.
 */
using UnityEngine;
using UnityEngine.Events;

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

        [Space]
        [SerializeField]
        private RewardMultiplierManager rewardMultiplierManager;

        [Space]
        [SerializeField]
        private RectTransform arrowTransform;

        [Space]
        [SerializeField]
        private float minPositionX = -1250f;

        [Space]
        [SerializeField]
        private float maxPositionX = 1250f;

        [Space]
        [SerializeField]
        private float juicyOffset = 50f;

        public UnityEvent OnTransitionEnded = new UnityEvent();

        private bool inTransition;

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
        
        private void OnTriggerEnter(Collider other)
        {
            // Later entries overwrite earlier ones, so the last tile entered wins; colliders
            // without a tile are ignored.
            if (isCollision && other.TryGetComponent(out RewardMultiplierItemManager multiplierItemManager))
            {
                multiplierItem = multiplierItemManager.GetMultiplierValues();
            }
        }

        private void OnDisable()
        {
            DisAbleRewardSelectorCollision();
        }

        public void ClampPosition()
        {
            var position = arrowTransform.anchoredPosition;
            // For example, x = 1280 with the default bounds becomes 1250.
            position.x = Mathf.Clamp(position.x, minPositionX, maxPositionX);
            arrowTransform.anchoredPosition = position;
        }

        // A small random nudge, so each run starts from a slightly different spot on the row.
        public void JuicyPosition()
        {
            var position = arrowTransform.anchoredPosition;
            // Random.Range with floats includes both ends; from x = 1230 a nudge of +40 gives
            // 1270, which is then clamped to 1250.
            position.x += Random.Range(-juicyOffset, juicyOffset);
            arrowTransform.anchoredPosition = position;
            ClampPosition();
        }

        public void StartTransition()
        {
            inTransition = true;
            // OnEnable re-enables collisions only when the arrow was inactive.
            gameObject.SetActive(true);
            EnableRewardSelectorCollision();
            rewardMultiplierManager.StartMoving();
        }

        // Stops the arrow and keeps the tile it last touched; the end is raised once per transition.
        public void StopTransition()
        {
            if (!inTransition) return;
            inTransition = false;
            DisAbleRewardSelectorCollision();
            rewardMultiplierManager.StopRewardMultiplierSelector();
            OnTransitionEnded.Invoke();
        }

        public int GetMultiplier()
        {
            // Before any tile is entered, this is the serialized item's value; the item is a
            // reference, so a later SetOptions change shows here.
            return multiplierItem.multiplierValue;
        }
    }
}
