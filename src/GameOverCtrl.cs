/*
 * Shows the end-of-battle result and lets the player leave the battle. SetGameoverData stores the
 * server result and closes the setup and resurgence popups. It then opens a team-rank or reward
 * view by room type, reports the outcome to analytics, and stops battle operation and music. The
 * result view is filled separately: OpenGameoverView opens the window or refreshes an existing
 * one, and InitData pushes the stored result into it, so SetGameoverData must run first or the
 * view stays empty. The exit event is subscribed in the constructor and removed in Dispose.
 */
using UnityEngine;
using ZalviTix;

/// <summary>
/// 游戏结束
/// </summary>
public class GameOverCtrl : UISingleton<GameOverCtrl>, ISystemCtrl
{
    public UIGameOverView m_UIGameOverView;
    /// <summary>
    /// Last result given to SetGameoverData; it stays null until then, and InitData does nothing
    /// while it is null.
    /// </summary>
    private ZalviTix.s2c_battleresult m_battleresultdata;

    public  GameOverCtrl()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIGameOverpanel_Btn_exit", GameOverExit);
    }

    public override void Dispose()
    {
        base.Dispose();
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIGameOverpanel_Btn_exit", GameOverExit);
    }

    private void GameOverExit(object[] p)
    {
        CoreGame.Instance.ExitBattle(CoreGame.Instance.ClientPlayerInstance.playerID);
    }

    public void SetGameoverData( ZalviTix.s2c_battleresult _s2CBattleresult )
    {

        if (_s2CBattleresult == null)
        {
            return;
        }
        UISystemGuidanceMgr.Instance.OpenUIGuidanceView(UISceneViewBase.Insance.Container_Center);

        m_battleresultdata = _s2CBattleresult;
        if (UISingleton<SetupCtrl>.Instance.m_UISetupView != null)
        {
            UISingleton<SetupCtrl>.Instance.m_UISetupView.CloseSecondLevelUI();
        }
        if ( UISingleton<ResurgenceCtrl>.Instance.m_UIResurgenceView != null )
        {
            UISingleton<ResurgenceCtrl>.Instance.m_UIResurgenceView.CloseSecondLevelUI();
        }

        // Only a team rank of exactly 1 gets the win label for analytics; every other rank,
        // including 0, keeps the loss label.
        string rankStr = "失败";
        if (_s2CBattleresult.teamRank == 1)
        {
            rankStr = "胜利";
        }

        // Room types 2 and 1 both show the team rank; every other room type opens the reward view
        // instead.
        if ( m_battleresultdata.roomtype == 2)
        {
            UISingleton<BattleRewardCtrl>.Instance.OpenBattleTeamRank( m_battleresultdata.teamRank,(battletype) m_battleresultdata.roomtype );    //组队对战排名
        }
        else if( m_battleresultdata.roomtype == 1)
        {
            UISingleton<BattleRewardCtrl>.Instance.OpenBattleTeamRank(m_battleresultdata.teamRank, (battletype)m_battleresultdata.roomtype);    //组队对战排名
        }
        else
        {
            UISingleton<BattleRewardCtrl>.Instance.OpenBattleRewardView((battletype) m_battleresultdata.roomtype);
        }
        if (m_battleresultdata.roomtype == 2)
        {
            UmengAnalytics.SetPvpPartici("娱乐模式", 1, rankStr, _s2CBattleresult.teamRank);
        }
        else if (m_battleresultdata.roomtype == 1)
        {
            UmengAnalytics.SetPvpPartici("组队模式", 1, rankStr, _s2CBattleresult.teamRank);
        }
        else
        {
            // For other room types the local player's own rank is looked up in playerinfo and
            // reported; if the local player is not in the list, nothing is reported.
            for (int i = 0; i < _s2CBattleresult.playerinfo.Length; i++)
            {
                if (_s2CBattleresult.playerinfo[i].userid == CoreGame.Instance.ClientPlayerInstance.playerID)
                {
                    UmengAnalytics.SetPvpPartici("生存模式", 1, "胜利", _s2CBattleresult.playerinfo[i].rank);
                    break;
                }
            }
        }

        UISingleton<BattleCtrl>.Instance.SetOperationRoot(false, true);

        //游戏结束了 停止战斗音乐
        BattleSoundManager.Stop_Battle_Music();
    }

    public void OpenGameoverView()
    {
        // When the view already exists it is refilled at once from the stored result; otherwise
        // the window is opened through the view manager.
        if ( m_UIGameOverView == null)
        {
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIGameOverpanel);
        }
        else
        {
            InitData();
        }
    }

    public void GetUIWindowViewBase(GameObject obj)
    {
        // Window-created callback handed over in OpenView: it binds the view component and fills
        // it straight away.
        m_UIGameOverView = obj.GetComponent<UIGameOverView>();

        InitData();
    }

    public void InitData()
    {
        if (m_battleresultdata == null)
        {
            return;
        }
        m_UIGameOverView.InitView(m_battleresultdata);
    }


    public void Init()
    {

    }


    public void CloseGameoverUI()
    {
        if (m_UIGameOverView == null)
        {
            return;
        }
        m_UIGameOverView.Close();
    }

    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);

    }
}
