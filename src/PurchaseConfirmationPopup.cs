using _Project.Scripts.UI;
using TMPro;
using UnityEngine;

// The "PurchaseConfirmation" popup. Popup_Manager opens it with what is asked: a popup's question on
// SEND_MSG_COMMON (IPopup.SendMessageWithType) or a skin id from SkinSelectPopup. It opens over the
// asking popup, which keeps waiting for the answer.
public class PurchaseConfirmationPopup : IPopup
{
    [SerializeField] private TMP_Text question;
    [SerializeField] private SkinSelectPopup skinSelectPopup;

    private int skinId = -1;

    public void Ask(object objectParams)
    {
        skinId = objectParams is int id ? id : -1;
        question.text = skinId >= 0 ? $"SKIN {skinId}" : $"{objectParams}";
        OnPopupOpen();
    }

    public void OnYesPressed()
    {
        ClosePopup();
        if (skinId >= 0)
            skinSelectPopup.DoUpgrade(skinId);
        else
            EventsController.RaiseSendMsgEvent("Y", SendMsgType.SEND_MSG_COMMON);
    }

    public void OnNoPressed()
    {
        ClosePopup();
        if (skinId < 0)
            EventsController.RaiseSendMsgEvent("N", SendMsgType.SEND_MSG_COMMON);
    }
}
