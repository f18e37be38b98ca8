/*
 * Runs the level guide popup that comes before either a team match or a single-player battle.
 * SetData chooses the mode before OpenView; once the window is bound, OnInit clears the check flag
 * and sets up the view for that mode. Confirm starts the chosen mode, saving a mode-specific
 * preference when the check is set, then closes the view. Close just closes it and hands control
 * to the guidance system for the player's level. Page and check buttons are forwarded to the view.
 */
using ZalviTix;
using UnityEngine;

public class LevelGuideCtrl : UISingleton<LevelGuideCtrl>, ISystemCtrl
{
    UILevelGuideView m_UILevelGuideView;

    public LevelGuideCtrl()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UILevelGuideView_turningLeftbtn",  OnTurningLeft);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UILevelGuideView_turningRightbtn", OnTurningRight);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UILevelGuideView_confirmbtn", OnConfirm);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UILevelGuideView_checkbtn", OnCheck);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UILevelGuideView_closebtn", OnClose);
    }

    void OnClose(object[] p)
    {
        // Closing does not save the check preference; only confirm writes it.
        m_UILevelGuideView.Close();
        UISystemGuidanceMgr.Instance.OnTriggerGuide(CoreGame.Instance.ClientPlayerInstance.level);
    }

    void OnCheck(object[] p)
    {
        m_UILevelGuideView.OnCheck();
    }

    /// <summary>
    /// Set from outside through SetCheck and reset to false each time the view is bound, so a check
    /// from an earlier opening does not carry over.
    /// </summary>
    private bool bCheck;
    public void SetCheck(bool check)
    {
        bCheck = check;
    }

    private bool bteammodel;
    void OnConfirm(object[] p)
    {
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_SPECIALBUTTONCLICK, false, 1f);
        // Team mode sets the friends UI to room matching before asking the server to create a
        // room; single mode sets the game mode to the limit battle type before requesting battle
        // entry.
        if (bteammodel)
        {
            if (bCheck)
            {
                PlayerPrefs.SetInt("Prefs_LevelGuideTeamTip", 1);
            }
            BattleSoundManager.Stop_Main_Music();
            GlobalDataMgr.Instance.m_eFriendsUIType = eFriendsUIType.RoomMatching;
            ZalviTix.NetRequest.Send_CreateRoom(0);
        }
        else
        {
            if (bCheck)
            {
                PlayerPrefs.SetInt("Prefs_LevelGuideSingleTip", 1);
            }
            CoreGame.Instance.GameMode = battletype.BATTLETYPE_LIMIT;
            NetRequest.Send_EnterBattle_Msg(0);
            BattleSoundManager.Stop_Main_Music();
        }
        m_UILevelGuideView.Close();
    }

    void OnTurningRight(object[] p)
    {
        m_UILevelGuideView.OnClickRight();
    }

    void OnTurningLeft(object[] p)
    {
        m_UILevelGuideView.OnClickLeft();
    }


    public void SetData(bool teammodel)
    {
        bteammodel = teammodel;
    }

    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);

    }

    void GetUIWindowViewBase(GameObject obj)
    {
        m_UILevelGuideView = obj.GetComponent<UILevelGuideView>();

        OnInit();
    }

    void OnInit()
    {
        bCheck = false;
        m_UILevelGuideView.SetUI(bteammodel);
    }

    public void BeforeOnDestroy()
    {
    }


    public override void Dispose()
    {
        base.Dispose();
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UILevelGuideView_turningLeftbtn", OnTurningLeft);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UILevelGuideView_turningRightbtn", OnTurningRight);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UILevelGuideView_confirmbtn", OnConfirm);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UILevelGuideView_checkbtn", OnCheck);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UILevelGuideView_closebtn", OnClose);

    }

}
