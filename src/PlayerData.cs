// The player's save object (tower and hospital levels, owned soldiers...) and the coin spending
// that goes through PPController's coin count.
public static class PlayerData
{
    // Saved soldier ids start at 1.
    public enum SoliderNames
    {
        Soldier = 1,
        Medic,
        Bazooka,
        FlameTower,
        Lancer,
        Tank,
        T_AA,
        T_Nuke
    }

    public static SaveData Save = new SaveData();

    public static bool UseCoin(int amount)
    {
        if (amount < 0 || PPController.GetItem(PPKeys.Coin) < amount)
            return false;

        PPController.RemoveItem(PPKeys.Coin, amount);
        return true;
    }

    public static void UpgradeTowerDamage()
    {
        if (Save.towerDamageLevel >= Const.MAX_TOWER_DAMAGE)
            return;

        Save.towerDamageLevel++;
        Save.dataChanged = true;
        EventsController.RaiseDamageLevelUpEvent();
    }

    public static void UpgradeTowerArmor()
    {
        if (Save.towerArmorLevel >= Const.MAX_TOWER_ARMOR)
            return;

        Save.towerArmorLevel++;
        Save.dataChanged = true;
        EventsController.RaiseArmorLevelUpEvent();
    }

    public static void HospitalLevel()
    {
        if (Save.hospitalLevel >= Const.MAX_HOSPITAL)
            return;

        Save.hospitalLevel++;
        Save.dataChanged = true;
    }

    // How many popup opens and closes of this type come between two interstitials.
    public static int GetADCountByPopupUpgradeType(int type)
    {
        switch ((PopupUpgradeType)type)
        {
            case PopupUpgradeType.BasicPopup:
                return 6;
            default:
                return int.MaxValue;
        }
    }
}
