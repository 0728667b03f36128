/*
 * Shows or hides a settings panel through a CanvasGroup, and can open the first PrivacyPolicyUI
 * found in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsUI : MonoBehaviour
{
    public CanvasGroup canvasGroup;

    bool on = false;
    // Start is called before the first frame update
    void Start()
    {
        Show();
    }

    public void OpenPrivacy()
    {
        FindObjectsByType<PrivacyPolicyUI>(FindObjectsSortMode.None)[0].OpenPrivacyPolicyPopUP();
    }

    public void ToggleSettings(Button button)
    {
        // Start runs Show with on false, so the panel begins hidden and each toggle flips it.
        on = !on;
        Show();
    }

    void Show()
    {
        // Alpha, interactable and raycast blocking all follow on, so a hidden panel neither shows
        // nor catches clicks.
        canvasGroup.alpha = on ? 1 : 0;
        canvasGroup.interactable = on;
        canvasGroup.blocksRaycasts = on;
    }
}
