using UnityEngine;

// The journey help screen; while enabled UIManager lists it as TypeID.HelpJourneyScreen.
public class UIScreenJourney : MonoBehaviour
{
    public static UIScreenJourney instance;

    public bool isHelpLastPanelShown;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        if (UIManager.Instance != null)
            UIManager.Instance.AddScreen(TypeID.HelpJourneyScreen);
    }

    private void OnDisable()
    {
        if (UIManager.Instance != null)
            UIManager.Instance.RemoveScreen(TypeID.HelpJourneyScreen);
    }
}
