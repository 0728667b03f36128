using UnityEngine;
using UnityEngine.UI;

public class SettingsUI : MonoBehaviour
{
    public CanvasGroup canvasGroup;

    bool on = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OpenPrivacy()
    {
    }

    public void ToggleSettings(Button button)
    {
    }
}
