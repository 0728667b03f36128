using UnityEngine;

namespace _Project.Scripts.Boost
{
    public class BoostManager
    {
        private static BoostManager instance;

        public static BoostManager Instance => instance ?? (instance = new BoostManager());

        // Kept under the shop's last-selected key; the first boost until one is chosen.
        public BoostType SelectedBoostType
        {
            get { return (BoostType) PlayerPrefs.GetInt(ShopUI.LastSelectSkin, (int) BoostType.DOUBLE_IMPACT); }
            set { PlayerPrefs.SetInt(ShopUI.LastSelectSkin, (int) value); }
        }
    }
}
