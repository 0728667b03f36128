// Free-resources offer shown at the end of a battle when reward units are off; it opens
// through IPopup.ShowPopup like every popup.
public class freeResources : IPopup
{
    public static freeResources Instance;

    public override void Awake()
    {
        Instance = this;
        base.Awake();
    }
}
