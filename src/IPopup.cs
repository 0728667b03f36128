using System;
using System.Collections;
using UnityEngine;

// Base class of every popup (despite the I-prefix). UIManager opens and closes popups by their
// popupType; ShowPopup/ClosePopup activate and deactivate the popup's object.
public abstract class IPopup : MonoBehaviour
{
    public PopupType popupType;
    public CanvasGroup canvas_group;

    public bool IsOpen { get; private set; }

    protected bool isDoIt;
    protected bool doingEvent;

    private MsgType pendingMsg;
    private SendMsgType pendingChannel;
    private bool waitingAnswer;

    public virtual void Awake()
    {
        if (UIManager.Instance != null)
            UIManager.Instance.AddPopup(this);

        EventsController.OnCloseOtherPopupEvent += CloseOtherPopupCallback;
    }

    public virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
        EventsController.OnCloseOtherPopupEvent -= CloseOtherPopupCallback;
        StopWaitingAnswer();

        if (UIManager.Instance != null)
            UIManager.Instance.RemovePopup(this);
    }

    public void ShowPopup()
    {
        EventsController.RaiseCloseOtherPopupEvent(this);
        IsOpen = true;
        gameObject.SetActive(true);
        OnPopupOpen();
    }

    public virtual void ClosePopup()
    {
        OnPopupClose();
        IsOpen = false;
        gameObject.SetActive(false);
    }

    public virtual void OnPopupOpen()
    {
        IsOpen = true;
        gameObject.SetActive(true);
        GLOBALS.IsPopupActive = true;
    }

    public virtual void OnPopupClose()
    {
        StopWaitingAnswer();
        IsOpen = false;
        GLOBALS.IsPopupActive = false;
        gameObject.SetActive(false);
    }

    public virtual void OnCloseForOtherPopup()
    {
        if (IsOpen)
            ClosePopup();
    }

    public virtual void DoUpgrade(int index)
    {
    }

    // Asks for confirmation: the question (the MsgType name) goes out on the channel through
    // EventsController.RaiseSendMsgEvent; the answer comes back on the same channel, and "Y"
    // runs DoUpgrade((int)type). Any other answer drops the request.
    protected void SendMessageWithType(MsgType type, SendMsgType sendType)
    {
        StopWaitingAnswer();

        EventsController.RaiseSendMsgEvent(type.ToString(), sendType);

        pendingMsg = type;
        pendingChannel = sendType;
        waitingAnswer = true;
        GLOBALS.AddMessageListionCallback(sendType, MessageAnswerCallback);
    }

    private void MessageAnswerCallback(string answer, SendMsgType sendType)
    {
        var type = pendingMsg;
        StopWaitingAnswer();

        if (answer == "Y")
            DoUpgrade((int)type);
    }

    private void StopWaitingAnswer()
    {
        if (!waitingAnswer)
            return;

        waitingAnswer = false;
        GLOBALS.RemoveMessageListionCallback(pendingChannel, MessageAnswerCallback);
    }

    // Popups with a wheel redraw it here.
    protected virtual void UpdateWheel()
    {
    }

    public IEnumerator WaitThenExexuteFunc(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action?.Invoke();
    }

    private void CloseOtherPopupCallback(IPopup popup)
    {
        if (popup != this)
            OnCloseForOtherPopup();
    }
}
