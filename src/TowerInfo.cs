using UnityEngine;

// Blacksmith prices. A price is for going from the given level to the next one; -1 means the
// level is the maximum. Without an argument the current saved level is used.
public class TowerInfo
{
    private readonly int[] damagePrices = { 100, 250, 500, 1000 };
    private readonly int[] armorPrices = { 100, 250, 500, 1000 };

    public int GetUpgradeDamagePrice(int level = -1)
    {
        if (level < 0)
            level = PlayerData.Save.towerDamageLevel;

        return GetPrice(damagePrices, level, Const.MAX_TOWER_DAMAGE);
    }

    public int GetUpgradeArmorPrice(int level = -1)
    {
        if (level < 0)
            level = PlayerData.Save.towerArmorLevel;

        return GetPrice(armorPrices, level, Const.MAX_TOWER_ARMOR);
    }

    private static int GetPrice(int[] prices, int level, int maxLevel)
    {
        if (level >= maxLevel)
            return -1;

        return prices[Mathf.Clamp(level - 1, 0, prices.Length - 1)];
    }
}
