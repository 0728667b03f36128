/// <summary>
/// Health that starts full on Awake and shows a red damage vignette on each health change.
/// </summary>
public class PlayerLife : ALife
{
    private void Awake()
    {
        SetCurrentHealth(maxHealth);
    }

    public override void OnHealthChange()
    {
        // red vignette
        UIManager.Instance.visualFeedBack.TakeDamageVignette();
    }
}
