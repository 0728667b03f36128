using _Project.Scripts.Boost;

public class UpgradeManager
{
    private static UpgradeManager instance;

    public static UpgradeManager Instance => instance ?? (instance = new UpgradeManager());

    // A watched video selects the boost of shop button id (the same id + 1 mapping as ShopUI).
    public void ShowAdForSkin(string name, int id)
    {
        Ads.ShowVideo(() => BoostManager.Instance.SelectedBoostType = (BoostType) id + 1, null, name);
    }
}
