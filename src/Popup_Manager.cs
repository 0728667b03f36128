using UnityEngine;

// Opens popups by object name; the popups themselves are UIManager's.
public class Popup_Manager : MonoBehaviour
{
    public static Popup_Manager instance;

    private void Awake()
    {
        instance = this;
    }

    public void ShowPopup(string name, object objectParams = null)
    {
        var popup = UIManager.Instance != null ? UIManager.Instance.GetPopup(name) : null;
        if (popup == null)
        {
            Debug.LogWarning($"Popup_Manager: no popup named {name}");
            return;
        }

        popup.ShowPopup();
    }
}
