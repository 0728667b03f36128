// Grants resources; coins go to PPController's coin count.
public class ResourceController
{
    private static ResourceController instance;

    /// <summary>
    /// Creates the shared instance on first call; it is a plain object, so no scene is needed.
    /// </summary>
    public static ResourceController Instance()
    {
        if (instance == null)
            instance = new ResourceController();
        return instance;
    }

    public void AddCoins(int amount)
    {
        PPController.AddCoin(amount);
    }

    /// <summary>
    /// Only raises the rebuild-all-base event.
    /// </summary>
    public void FallenRebuild()
    {
        EventsController.RaiseRebuildAllBaseEvent();
    }
}
