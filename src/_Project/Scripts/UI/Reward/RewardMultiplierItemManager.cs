/*
 * Shows one reward multiplier tile. SetRewardMultiplier stores the given item, writes its value as
 * text with an x prefix and tints the image with its colour. GetMultiplierValues hands the stored
 * item back to the arrow that touches the tile.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Project.Scripts.UI.Reward
{
    public class RewardMultiplierItemManager : MonoBehaviour
    {
        [Space]
        [SerializeField]
        private TMP_Text multiplierText;

        [Space]
        [SerializeField]
        private Image multiplierImage;

        [Space]
        [SerializeField]
        private MultiplierItem currentMultiplierValue;
        public void SetRewardMultiplier(MultiplierItem multiplierItem)
        {
            currentMultiplierValue = multiplierItem;

            multiplierText.text = "x" + currentMultiplierValue.multiplierValue.ToString();
            multiplierImage.color = currentMultiplierValue.multiplierColor;
        }

        public MultiplierItem GetMultiplierValues() => currentMultiplierValue;
    }
}
