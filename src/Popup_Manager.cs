using UnityEngine;

// Opens popups by object name; the popups themselves are UIManager's. A question asked on
// SEND_MSG_COMMON opens the purchase confirmation.
public class Popup_Manager : MonoBehaviour
{
    public static Popup_Manager instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        EventsController.OnSendMsgEvent += OnSendMsg;
    }

    private void OnDisable()
    {
        EventsController.OnSendMsgEvent -= OnSendMsg;
    }

    // The answers "Y" and "N" come back on the same channel.
    private void OnSendMsg(string msg, SendMsgType type)
    {
        if (type == SendMsgType.SEND_MSG_COMMON && msg != "Y" && msg != "N")
            ShowPopup("PurchaseConfirmation", msg);
    }

    public void ShowPopup(string name, object objectParams = null)
    {
        var popup = UIManager.Instance != null ? UIManager.Instance.GetPopup(name) : null;
        if (popup == null)
        {
            Debug.LogWarning($"Popup_Manager: no popup named {name}");
            return;
        }

        if (popup is PurchaseConfirmationPopup confirmation)
            confirmation.Ask(objectParams);
        else
            popup.ShowPopup();
    }
}
