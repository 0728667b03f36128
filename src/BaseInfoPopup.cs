/*
 * Fills a popup with the name and info text of a newly created base, or with the tutorial's
 * main-base text, and on close finishes that creation. Its callbacks are added in OnEnable and
 * removed in OnDisable. BaseCreateCallback stores the base index that ClosePopup later reads: for
 * the town hall it adds a cannon to the player base, and for any other base it finishes the base
 * space. ClosePopup then fires the start-game callback.
 */
using UnityEngine;
using TMPro;

public class BaseInfoPopup : IPopup
{
    [SerializeField]
    private TMP_Text title;
    [SerializeField]
    private TMP_Text info;
    private int lastIndex;

    private void OnEnable()
    {
        GLOBALS.AddCallback(Const.BASE_CREATE_CALLBACK, BaseCreateCallback);
        GLOBALS.TutorialBase.AddTutorialAction(ShowMainBaseInfo);
    }

    private void OnDisable()
    {
        GLOBALS.RemoveCallback(Const.BASE_CREATE_CALLBACK, BaseCreateCallback);
        GLOBALS.TutorialBase.RemoveTutorialAction(ShowMainBaseInfo);
    }

    private void ShowMainBaseInfo()
    {
        SetText("MAIN BASE", GLOBALS.TutorialBasePopupText);
    }

    private void SetText(string myTitle, string myInfo)
    {
        title.text = myTitle;
        info.text = myInfo;
    }

    private void BaseCreateCallback(int index)
    {
        lastIndex = index;

        TrackingController.Instance().Track_Upgrade(lastIndex, 0);

        // The title is the enum name returned by GetBaseIndexByType, upper-cased.
        var myTitle = GLOBALS.GetBaseIndexByType(lastIndex).ToString().ToUpper();
        var myInfo = GLOBALS.GetBaseInfoTextByType(lastIndex);

        SetText(myTitle, myInfo);
    }

    public override void ClosePopup()
    {
        var gmCtrl = GameController.Instance();

        if (lastIndex == (int)BaseType.PlayerTownHall)
        {
            gmCtrl.PlayerBase.AddCannon();
        }
        else
        {
            gmCtrl.BaseSpacesController.OnBaseCreateDone();
        }

        GLOBALS.CallCallback(Const.START_GAME_CALLBACK, null);

        base.ClosePopup();
    }

    public override void DoUpgrade(int index)
    {
        
    }
}
