/*
 * Runs the ranking window. Button events from the view arrive through the UI dispatcher and become
 * network requests for the current-season board, the last-season board, the score-mode board or
 * the last-season reward. Server replies enter through ReceiveRankData, which routes on ranktype,
 * stores that board's entries, records the shown board in targetseasonrank and fills the view.
 * SetData has to come before OpenView, because the window-loaded callback binds the view and
 * replays the stored message at once. Reward replies become a list of gold, diamond and car lines,
 * which is passed to the reward popup.
 */
using System;
using System.Collections.Generic;
using Res_Freemake;
using ZalviTix;

/// <summary>
/// 排行榜
/// </summary>
public class RanklistCtrl : UISingleton<RanklistCtrl>, ISystemCtrl
{
    /// <summary>
    /// Bound in GetUIWindowViewBase. The reply handlers, except ReceivePlayerInfo, use it without a
    /// null check, so they need the window to be open.
    /// </summary>
    public UIRanklistView m_UIRanklistView;
    private rankdata[] m_curr_ceason_datas;//当前赛季
    private rankdata[] m_last_ceason_datas;//上赛季
    private rankdata[] m_endless_ceason_datas;//比分赛排行
    /// <summary>
    /// Holds the message passed to SetData until the window loads and replays it into
    /// ReceiveRankData.
    /// </summary>
    private ZalviTix.s2c_ranklistdata m_s2c_ranklistdata;
    /// <summary>
    /// 1,当前赛季  2，上赛季 3，比分赛历史最高
    /// </summary>
    public byte targetseasonrank;
    //点击头像是否是玩家
    private bool isplayer;
    //领取领取排行奖励看
    private int recv_award;
  
    /// <summary>
    /// Subscribes five view button events. Dispose removes the same five names with the same
    /// handler methods, so any event added here needs a matching removal there.
    /// </summary>
    public RanklistCtrl()
    {
        DispatcherBase<UIDispatcher, Object[], string>.Instance.AddEventLisntener("UIRanklistView_currseasonbtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RanklistCurrseason));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.AddEventLisntener("UIRanklistView_lastseasonbtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RanklistLastseason));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.AddEventLisntener("UIRanklistView_endlesshistorybtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RanklistEndlesshistory));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.AddEventLisntener("UIRanklistView_receiveawardbtnbtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RanklistReceiveaward));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.AddEventLisntener("UIRanklistView_ranktipbtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RanklistRanktipbtn));
    }
    
    /// <summary>
    /// 打开提示排行榜
    /// </summary>
    void RanklistRanktipbtn(Object[] p)
    {
        UISingleton<TipsCtrl>.Instance.OpenTipsView(m_UIRanklistView.ranktipbtn, 3005);
    }
    
    /// <summary>
    /// 领取奖励
    /// </summary>
    void RanklistReceiveaward(Object[] p)
    {
        // Only sends the claim request. The popup appears when the server reply reaches
        // ReceiveRankaward.
        ZalviTix.NetRequest.Send_Rank_last_receiveaward();
    }

    /// <summary>
    /// 接收服务端奖励
    /// </summary>
    public void ReceiveRankaward(ZalviTix.s2c_rank_last_receiveaward msg)
    {
        // Builds and opens the reward popup first, then sets BattleRewardCtrl's BReward flag, then
        // calls the view's receive-button background setter with false. The view must be bound
        // because it is used without a check.
        AddRankaward(msg);
        UISingleton<BattleRewardCtrl>.Instance.BReward = true;
        this.m_UIRanklistView.SetReceiveawardGrayBackground(false);
    }

    /// <summary>
    /// 领取后台奖励弹窗
    /// </summary>
    void AddRankaward(ZalviTix.s2c_rank_last_receiveaward msg)
    {
        // A line is added only for a positive amount. A reply with gold 500, diamond 0 and carId 0
        // gives one gold line, and a reply with all three empty opens the popup with an empty
        // list.
        System.Collections.Generic.List<attleAwardData> awardlist = new System.Collections.Generic.List<attleAwardData>();
       

        if (msg.gold > 0)
        {
            attleAwardData gold = new attleAwardData();
            gold.titlename = "金币";
            gold.spritename = "5";
            gold.num = msg.gold;
            awardlist.Add(gold);
            // Reports the gold amount to the analytics service as soon as the gold line is built,
            // with a fixed description string.
            UmengAnalytics.GetGold("排行榜奖励获得金币", gold.num);
        }

        if (msg.diamond > 0)
        {
            attleAwardData diamond = new attleAwardData();
            diamond.titlename = "钻石";
            diamond.spritename = "4";
            diamond.num = msg.diamond;
            awardlist.Add(diamond);
            UmengAnalytics.GetGem("排行榜奖励获得钻石", diamond.num);
        }

        // The car entry is added when lookup by car id finds it, or else lookup by item id finds
        // it; when neither finds it, no car line is shown.
        if (msg.carId != 0)
        {
            ShopData carDatas = SingletonTable<ShopDataManager>.Instance.GetItemByCarID(msg.carId);
            if (carDatas == null)
            {
                carDatas = SingletonTable<ShopDataManager>.Instance.GetItem(msg.carId);
            }
            if (carDatas != null)
            {
                // A car line always shows a count of one, using the shop entry's name as the title
                // and its ResName as the sprite.
                attleAwardData car = new attleAwardData();
                car.titlename = carDatas.name;
                car.spritename = carDatas.ResName;
                car.num = 1;
                awardlist.Add(car);
            }
        }

        // Called whether or not any line was added.
        UISingleton<BattleRewardCtrl>.Instance.OpenLuckyReward(awardlist);
        
    }
    /// <summary>
    /// 比分赛历史
    /// </summary>
    void RanklistEndlesshistory(Object[] p)
    {
        // A click on the board already shown sends nothing. targetseasonrank changes only when a
        // reply arrives, so a second click before then sends the request again.
        if(targetseasonrank==3){return;}
        ZalviTix.NetRequest.Send_Rank_endless_leaderboard();
    }

    /// <summary>
    ///  上赛季
    /// </summary>
    void RanklistLastseason(Object[] p)
    {
        if (targetseasonrank == 2) { return; }
        ZalviTix.NetRequest.Send_Rank_last_leaderboard();
    }
    /// <summary>
    ///  当前赛季
    /// </summary>
    void RanklistCurrseason(Object[] p)
    {
        if (targetseasonrank == 1) { return; }
        ZalviTix.NetRequest.Send_Rank_curr_leaderboard();
    }

    /// <summary>
    /// Only stores the message. Nothing is shown until OpenView's load callback replays it.
    /// </summary>
    public void SetData(ZalviTix.s2c_ranklistdata s2c_ranklistdata)
    {
        m_s2c_ranklistdata = s2c_ranklistdata;
    }

    public void OpenView(UIASSETS_ID type)
    {
        // GetUIWindowViewBase is passed as the callback that receives the loaded window object.
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
        
    }

    void GetUIWindowViewBase(UnityEngine.GameObject obj)
    {
        m_UIRanklistView = obj.GetComponent<UIRanklistView>();
        // Needs SetData to have been called first, because ReceiveRankData reads msg.ranktype
        // without a null check.
        ReceiveRankData(m_s2c_ranklistdata);
    }

    /// <summary>
    /// 接收服务端数据
    /// </summary>
    public void ReceiveRankData(ZalviTix.s2c_ranklistdata msg)
    {
        // The list animation plays on every reply. A ranktype other than 0, 1 or 2 plays it and
        // changes nothing else.
        this.m_UIRanklistView.ItemGridAnimation.Play();
        // Maps message ranktype to targetseasonrank: 1 becomes 1 (current season), 0 becomes 2
        // (last season) and 2 becomes 3 (score mode). The two numberings differ, so a value from
        // one must not be compared against the other.
        if (msg.ranktype == 1)
        {
            ReceiveRank_curr_leaderboard(msg);
        }
        else if (msg.ranktype == 0)
        {
            ReceiveRank_last_leaderboard(msg);
        }

        else if (msg.ranktype == 2)
        {
            ReceiveRank_endless_leaderboard(msg);
        }

    }

    /// <summary>
    /// 接收当前赛季
    /// </summary>
    void ReceiveRank_curr_leaderboard(ZalviTix.s2c_ranklistdata msg)
    {
        // Recording the shown board is what makes RanklistCurrseason ignore further clicks on this
        // board.
        targetseasonrank = 1;
        m_curr_ceason_datas = msg.datas;
        // The current season shows remaining days. The last season shows the player's own rank and
        // reward instead, and score mode shows the best score.
        this.m_UIRanklistView.SetUIRemainingtime(msg.seasonLeftDay);
        this.m_UIRanklistView.SetUI(m_curr_ceason_datas);
    }

    /// <summary>
    /// 接收上赛季
    /// </summary>
    void ReceiveRank_last_leaderboard(ZalviTix.s2c_ranklistdata msg)
    {
        targetseasonrank = 2;
        m_last_ceason_datas = msg.datas;
        this.m_UIRanklistView.SetUIEmpty(msg.myrank,msg.myreward);
        this.m_UIRanklistView.SetUI(m_last_ceason_datas);
    }

    /// <summary>
    /// 获取玩家所在位置
    /// </summary>
    int GetMyRank(rankdata[] datas, int uid)
    {
        // Returns the 1-based position of uid, or 0 when it is absent. A hit also copies that
        // entry's recv_award into the field. For example, uid found at datas[2] returns 3.
        int num = 0;
        for (int i = 0; i < datas.Length; i++)
        {
            if (uid == datas[i].uid)
            {
                num = i + 1;
                recv_award = datas[i].recv_award;
                break;
            }
        }
        return num;
    }
    
    /// <summary>
    /// 接受比分赛排行
    /// </summary>
    void ReceiveRank_endless_leaderboard(ZalviTix.s2c_ranklistdata msg)
    {
        targetseasonrank = 3;
        m_endless_ceason_datas = msg.datas;
        this.m_UIRanklistView.SetUIHistorymark(msg.endlessMaxScore);
        this.m_UIRanklistView.SetUI(m_endless_ceason_datas);
    }

    /// <summary>
    /// 接收玩家个人信息
    /// </summary>
    public void ReceivePlayerInfo(ZalviTix.s2c_minPlayerInfo data)
    {
        // Does nothing while m_UIRanklistView is null, so profile replies are handled here only
        // once the ranking view has been bound.
        if (m_UIRanklistView == null) { return; }
        // An open profile view is refreshed in place. Otherwise the info goes to
        // PlayerInfoCtrl.SetData and then the profile window is opened.
        if (UISingleton<PlayerInfoCtrl>.Instance.m_UIPlayerInfoView != null)
        {
            UISingleton<PlayerInfoCtrl>.Instance.m_UIPlayerInfoView.InitData(data.info);
        }
        else
        {
            UISingleton<PlayerInfoCtrl>.Instance.SetData(data.info);
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPlayerInfoView);
        }
    }
    public void OnDestoryRank()
    {
        isplayer = false;
    }

    public override void Dispose()
    {
        // Each removal mirrors one subscription in the constructor, by event name and handler
        // method.
        base.Dispose();
        DispatcherBase<UIDispatcher, Object[], string>.Instance.RemoveEventListener("UIRanklistView_currseasonbtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RanklistCurrseason));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.RemoveEventListener("UIRanklistView_lastseasonbtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RanklistLastseason));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.RemoveEventListener("UIRanklistView_endlesshistorybtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RanklistEndlesshistory));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.RemoveEventListener("UIRanklistView_receiveawardbtnbtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RanklistReceiveaward));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.RemoveEventListener("UIRanklistView_ranktipbtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RanklistRanktipbtn));
    }
}
