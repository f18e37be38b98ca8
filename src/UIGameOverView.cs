/*
 * Fills the end-of-battle results window. InitView sorts the player results by rank. For roomtype
 * 0 it builds one row per player in a grid. For roomtypes 1 and 2 it fills a fixed set of team
 * rows and shows the team rank and kill totals. In the single-player layout, the first row
 * belonging to another player is registered once with the guidance manager. The exit button is the
 * only click the window handles.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using DG.Tweening;
using ZalviTix;

public class UIGameOverView : UIWindowViewBase
{
	#region Serializable Fields
	
	[SerializeField]
	public GameObject Btn_exit; //退出按钮

    [SerializeField]
    private GameObject personal; //单人

    [SerializeField]
    private GameObject gameoverItem; //结束预设

    [SerializeField]
    private UIGrid personalGrid; //单人

    [SerializeField]
    private GameOverItem GameOverItem_me; //自己的结束预设

    [SerializeField]
    private GameObject team; //队伍

    [SerializeField]
    private UILabel lb_titleRank; //抬头深排名文本

    [SerializeField]
    private UILabel lb_maccarnum; //星数

    [SerializeField]
    private UILabel lb_Accidentaldeathnum; //晶体

    [SerializeField]
    private UISprite sp_rank; //排名图

    [SerializeField]
    private UILabel lb_leftrank; //左边排名文本

    [SerializeField]
    private List<GameOverItem> TeamItem;

    /// <summary>
    /// Set once a row has been registered for guidance, so later rows and later InitView calls on
    /// this view register nothing more.
    /// </summary>
    bool bGuild;
    [HideInInspector]
    public GameOverItem _GuildItem;

    #endregion Serializable Fields



    protected override void OnStart()
    {
        base.OnStart();
        UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UIGameOverpanel, this);
    }
    protected override void OnGetBtnClick(GameObject go)
    {
        // Handles only Btn_exit, matched by name ignoring case; this override does not call
        // base.OnGetBtnClick.
        if (Btn_exit != null && go.name.Equals(Btn_exit.name, System.StringComparison.CurrentCultureIgnoreCase))
            {
                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIGameOverpanel_Btn_exit);
            }
    }

    protected override void OnOpen()
    {
    }



    /// <summary>
    /// Compares every pair (i, j) over the whole range and swaps when rank i is below rank j. This
    /// ends in ascending rank order, reorders the caller's array in place and returns that same
    /// array. For example, ranks [3,1,2] swap at (1,0) to give [1,3,2], then at (2,1) to give
    /// [1,2,3]. The array must not be null.
    /// </summary>
    private stPlayerResult[] sort(stPlayerResult[] playerinfo)
    {
        for (int i = 0; i < playerinfo.Length; i++)
        {
            for (int j = 0; j < playerinfo.Length; j++)
            {
                if (playerinfo[i].rank < playerinfo[j].rank)
                {
                    stPlayerResult temp = playerinfo[i];
                    playerinfo[i] = playerinfo[j];
                    playerinfo[j] = temp;
                }
            }
        }
        return playerinfo;
    }

    /// <summary>
    /// 初始化结束面板
    /// </summary>
    /// <param name="m_battleresultdata">结算数据</param>
    public void InitView(s2c_battleresult m_battleresultdata)
    {
        // Because the sort works in place, m_battleresultdata.playerinfo itself is also reordered.
        stPlayerResult[] playerinfo = sort(m_battleresultdata.playerinfo);

        if (m_battleresultdata.roomtype == 0)
        {
            personal.SetActive(true);
            team.SetActive(false);
            if (playerinfo.Length > 0)
            {
                for (int i = 0; i < playerinfo.Length; i++)
                {
                    if (gameoverItem != null)
                    {
                        // A new row is instantiated under the grid for each player, and Reposition
                        // below lays the rows out in sorted order.
                        GameObject go = UnityEngine.Object.Instantiate(gameoverItem) as GameObject;
                        go.transform.parent = personalGrid.transform;
                        go.transform.localPosition = Vector3.zero;
                        go.transform.localEulerAngles = Vector3.zero;
                        go.transform.localScale = Vector3.one;
                        go.SetActive(true);
                        go.GetComponent<GameOverItem>().Init(playerinfo[i], m_battleresultdata.roomtype);

                        //组件模块引导
                        if (!bGuild && !CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(playerinfo[i].userid))
                        {
                            _GuildItem = go.GetComponent<GameOverItem>();
                            UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.GameOverItem, _GuildItem);
                            bGuild = true;
                        }
                    }
                    // This check is independent of gameoverItem, so the player's own summary row
                    // is filled even when the row prefab is unassigned.
                    if (CoreGame.Instance.ClientPlayerInstance.bUser(playerinfo[i].userid))
                    {
                        GameOverItem_me.Init(playerinfo[i], m_battleresultdata.roomtype);
                    }
                }
                personalGrid.Reposition();
            }
        }
        else if (m_battleresultdata.roomtype == 2 || m_battleresultdata.roomtype == 1)
        {
            personal.SetActive(false);
            team.SetActive(true);

            lb_titleRank.text = m_battleresultdata.teamRank.ToString();
            lb_leftrank.text = m_battleresultdata.teamRank.ToString();
            // The sum of all players' kills goes to lb_maccarnum, while lb_Accidentaldeathnum
            // shows teamKill minus that sum. For example, teamKill 10 with player kills of 3 and 4
            // shows 7 and 3.
            int accidentalnum = GetAccidentaldeath(playerinfo);
            lb_Accidentaldeathnum.text = ((int)m_battleresultdata.teamKill - accidentalnum).ToString();
            lb_maccarnum.text = accidentalnum.ToString();

            if (m_battleresultdata.teamRank == 1)
            {
                sp_rank.spriteName = "team_modular7";
            }
            else
            {
                sp_rank.spriteName = "team_modular8";
            }
            // TeamItem must have at least as many entries as there are players. Rows past the
            // player count are hidden below, but rows in use are not re-activated here.
            for (int i = 0; i < playerinfo.Length; i++)
            {
                TeamItem[i].Init(playerinfo[i], m_battleresultdata.roomtype);
            }
            if (playerinfo.Length < TeamItem.Count)
            {
                for (int i = playerinfo.Length; i < TeamItem.Count; i++)
                {
                    TeamItem[i].gameObject.SetActive(false);
                }
            }

        }

        
    }
    
    public int  GetAccidentaldeath(stPlayerResult[] _s2CBattleresult)
    {
        int kill=0;
        // Null or empty input yields 0; otherwise each kill value is cast to int before being
        // added.
        if (_s2CBattleresult == null || _s2CBattleresult.Length <= 0)
        {
            return 0;
        }

        for (int i = 0; i < _s2CBattleresult.Length; i++)
        {
            kill = kill + (int)_s2CBattleresult[i].kill;
        }
        return kill;
    }
}
