/*
 * Drives the reward multiplier row. Tiles are filled from a list of values, an arrow is tweened
 * back and forth across them, and a tap reports the multiplier of the tile the arrow last touched.
 * SetOptions overwrites the values and StartMoving runs the endless tween.
 * StopRewardMultiplierSelector kills the tween, hides the arrow and puts it back at its start.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace _Project.Scripts.UI.Reward
{
    public class RewardMultiplierManager : MonoBehaviour
    {
        [Space]
        [SerializeField]
        private List<RewardMultiplierItemManager> rewardMultiplierItems;

        [Space]
        [SerializeField]
        private List<MultiplierItem> multiplierValues;

        [Space]
        [SerializeField]
        private GameObject arrowSelector;
        
        [Space]
        [SerializeField]
        private RectTransform selectorTransform;
        
        [Space]
        [SerializeField]
        private Vector2 startPosition;

        [Space]
        [SerializeField]
        private float arrowMoveDuration;
        
        [Space]
        [SerializeField]
        private Ease easeType;

        [Space]
        public Tween selectorTween;

        public MultiplierSelectedEvent OnMultiplierSelected = new MultiplierSelectedEvent();
        
        private void Start()
        {
            SetMultipliers();
        }

        public void SetMultipliers()
        {
            // Tile i takes value i, so multiplierValues needs at least as many entries as there
            // are tiles.
            for (int i = 0; i < rewardMultiplierItems.Count; i++)
            {
                rewardMultiplierItems[i].SetRewardMultiplier(multiplierValues[i]);
            }
        }

        public void SetOptions(List<int> options)
        {
            // The options fill the tiles in order; each tile keeps its serialized colour.
            for (int i = 0; i < multiplierValues.Count && i < options.Count; i++)
            {
                // MultiplierItem is a class here, so this changes the shared object that tiles and
                // the arrow may already hold.
                multiplierValues[i].multiplierValue = options[i];
            }

            SetMultipliers();
        }

        // The tap that stops the arrow (wired to a button in the scene): the tile the arrow last
        // touched is the chosen multiplier.
        public void SelectMultiplier()
        {
            OnMultiplierSelected.Invoke(arrowSelector.GetComponentInChildren<RewardMultiplierSelector>(true).GetMultiplier());
        }

        public void StartMoving()
        {
            // Goes from the current x to 1250 and back, looping without end until DOKill stops it.
            selectorTransform.DOAnchorPosX(1250f, arrowMoveDuration).SetEase(easeType).SetLoops(-1, LoopType.Yoyo);
        }

        public void StopRewardMultiplierSelector()
        {
            selectorTransform.DOKill();
            arrowSelector.SetActive(false);

            ResetArrowSelectorPosition();
        }
        public void ResetArrowSelectorPosition()
        {
            selectorTransform.anchoredPosition = startPosition;
        }
    }
}
