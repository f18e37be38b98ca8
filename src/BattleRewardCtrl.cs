/*
 * Drives one result window that shows a team ranking, a battle reward list, a lucky draw result or
 * an exchange reward list, depending on _type. Each Open or Set entry point stores its data and
 * the mode in fields. It then either requests the window or, when a view is already attached,
 * fills it at once. GetUIWindowViewBase fills a newly attached view from those same fields, so the
 * data and _type must be set before the view arrives. The Init methods build attleAwardData rows,
 * lay them out in the view's grid and hand each to a GameOverAwardItem for a staggered reveal.
 */
using System.Collections.Generic;
using ZalviTix;
using UnityEngine;

public class BattleRewardCtrl : UISingleton<BattleRewardCtrl>, ISystemCtrl
{
    /// <summary>
    /// Set when the window's GameObject is attached. While it is null, each Open or Set method
    /// requests the window instead of refreshing it in place.
    /// </summary>
    public UIBattleRewardView m_BattleRewardView;
    /// <summary>
    /// 实值是否是抽奖的结算
    /// </summary>
    public bool BReward;

    /// <summary>
    /// Mode of the finished battle. It decides the button caption and whether exit leaves the
    /// battle or opens the game over view.
    /// </summary>
    battletype m_battletype;

    /// <summary>
    /// Battle reward message stored by SetbattleRewardData. It is null after UnloadData, and then
    /// InitData skips straight to the game over view.
    /// </summary>
    s2c_battlereward cBattlereward;
    /// <summary>
    /// 队伍名次
    /// </summary>
    int rank;
    /// <summary>
    /// 抽奖的结算界面数据
    /// </summary>
    List<attleAwardData> attleAwardDatas;

    s2c_exchangereward cExchangereward;

    /// <summary>
    /// Items of the current list in display order, rebuilt by each Init method. Only the last one
    /// is flagged to report that the whole reveal has ended.
    /// </summary>
    List<GameOverAwardItem> _awardItems = new List<GameOverAwardItem>();

    public BattleRewardCtrl()
    {
        // These subscriptions are removed in Dispose with the same event names and handlers.
        // Changing a name or handler on only one side would leave a handler attached after
        // disposal.
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIBattleRewardView_Btn_exit", GameOverExit);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIBattleRewardView_Btn_confirm", GameOverConfirm);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIBattleRewardView_Btn_luckexit", GameOverLuckexit);
    }

    /// <summary>
    /// Closes the lucky draw result and lets the material shop and sign views update when they are
    /// open. Currency numbers are refreshed in every case.
    /// </summary>
    void GameOverLuckexit(object[] p)
    {
        BReward = false;
        m_BattleRewardView.CloseSecondLevelUI();
        if (UISingleton<MaterialShopCtrl>.Instance.m_UIMaterialShopView != null)
        {
            UISingleton<MaterialShopCtrl>.Instance.LuckyPlayFinish();
        }
        if (UISingleton<UISignCtrl>.Instance.m_UISignView != null)
        {
            UISingleton<UISignCtrl>.Instance.m_UISignView.SetData();
        }
        UISingleton<CurrencyResCtrl>.Instance.RefreshNum();
    }

    /// <summary>
    /// Switches the open window from the team ranking page to the battle reward page for the same
    /// battle type. This works because OpenBattleRewardView refills an attached view through
    /// InitData.
    /// </summary>
    void GameOverConfirm(object[] p)
    {
      OpenBattleRewardView(m_battletype);
    }

    void GameOverExit(object[] p)
    {
        m_BattleRewardView.CloseSecondLevelUI();
        // Career mode leaves the battle for the local player. Every other mode goes on to the game
        // over view.
        if (m_battletype == battletype.BATTLETYPE_CareerMode)
        {
            CoreGame.Instance.ExitBattle(CoreGame.Instance.ClientPlayerInstance.playerID);//生涯模式返回
        }
        else
        {
            UISingleton<GameOverCtrl>.Instance.OpenGameoverView();
        }
    }

    public override void Dispose()
    {
        // Unhooks the three button handlers that the constructor registered.
        base.Dispose();
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIBattleRewardView_Btn_exit", GameOverExit);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIBattleRewardView_Btn_confirm", GameOverConfirm);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIBattleRewardView_Btn_luckexit", GameOverLuckexit);
    }

    public void OpenView(UIASSETS_ID type)
    {
        // Passes GetUIWindowViewBase as the callback that receives the window's GameObject.
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    public void GetUIWindowViewBase(GameObject obj)
    {
        // Fills the view according to _type, which the requesting Open or Set method set
        // beforehand. A _type with no branch below leaves the content untouched but still sets the
        // button caption.
        m_BattleRewardView = obj.GetComponent<UIBattleRewardView>();
        if (_type == RewardType.TeamRank)
        {
            m_BattleRewardView.initTeam(rank);
        }
        else if (_type == RewardType.BattleReward)
        {
            InitData();
        }
        else if (_type == RewardType.LuckyReward)
        {
            InitLuckyViewData();
        }
        else if (_type == RewardType.ExchangeReward)
        {
            InitExchangeReward();

        }

        // Career mode labels the button as a return and other modes as continue, matching what
        // GameOverExit does for each.
        if (m_battletype == battletype.BATTLETYPE_CareerMode)
        {
            m_BattleRewardView.Setlb_BtnName("返回");
        }
        else
        {
            m_BattleRewardView.Setlb_BtnName("继续");
        }
    }

    public void SetbattleRewardData(s2c_battlereward _cBattlereward)
    {
        // Only stores the data. OpenBattleRewardView must be called afterwards to show it.
        cBattlereward = _cBattlereward;
    }

    public void OpenBattleRewardView(battletype _battletype)
    {
        // Records the battle type before the window opens, so that GetUIWindowViewBase and
        // GameOverExit both see it.
        m_battletype = _battletype;
        _type = RewardType.BattleReward;
        if (m_BattleRewardView == null)
        {
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIBattleRewardView);
        }
        else
        {
            InitData();
        }
    }
    RewardType _type;
    /// <summary>
    /// 打开战斗结算界面
    /// </summary>
    /// <param name="_rank">名次</param>
    /// <param name="_battletype"></param>
    public void OpenBattleTeamRank(int _rank, battletype _battletype)
    {
        rank = _rank;
        m_battletype = _battletype;
        _type = RewardType.TeamRank;
        // When a view is already attached, only the ranking is refreshed. Otherwise the ranking is
        // shown through GetUIWindowViewBase once the view arrives.
        if (m_BattleRewardView == null)
        {
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIBattleRewardView);
        }
        else
        {
            m_BattleRewardView.initTeam(rank);
        }
    }

    /// <summary>
    /// Turns cBattlereward.rewards into display rows, at most one row per record. Unknown types,
    /// and records whose table lookup returns null, produce no row.
    /// </summary>
    public void InitData()
    {
        // Without reward data there is nothing to list, so the window closes and the game over
        // view opens instead.
        if (cBattlereward == null)
        {
            m_BattleRewardView.CloseSecondLevelUI();
            UISingleton<GameOverCtrl>.Instance.OpenGameoverView();
            return;
        }
        m_BattleRewardView.initView(cBattlereward);
        List<attleAwardData> _dataLst = new List<attleAwardData>();
        for (int i = 0; i < cBattlereward.rewards.Length; i++)
        {
            // A type 2 row is shown only when its amount is non-zero, but the amount is reported
            // to UmengAnalytics even when it is zero.
            if (cBattlereward.rewards[i].type == 2)
            {
                attleAwardData _attleAwardData = new attleAwardData();
                _attleAwardData.titlename = "钻石";
                _attleAwardData.spritename = "4";
                _attleAwardData.num = cBattlereward.rewards[i].itemnum;
                if (cBattlereward.rewards[i].itemnum != 0)
                {
                    _dataLst.Add(_attleAwardData);
                }
                UmengAnalytics.GetGem("战斗结算获得钻石", _attleAwardData.num);
            }
            else if (cBattlereward.rewards[i].type == 9)
            {
                // Type 9 and type 10 records need a config row for the player's level or season
                // rank. Without that row the record is dropped and nothing is reported.
                UserLevelData level = SingletonTable<UserLevelConfigManager>.Instance.GetItem(CoreGame.Instance.ClientPlayerInstance.level);
                if (level != null)
                {
                    attleAwardData _attleAwardData = new attleAwardData();
                    _attleAwardData.titlename = "金币";
                    _attleAwardData.spritename = "jibijiaceng";
                    _attleAwardData.num = cBattlereward.rewards[i].itemnum;
                    // The bonus line prints the table's addgold as a percentage, so addgold 20
                    // gives a 20% label. The amount shown is the server's itemnum and is not
                    // recomputed here.
                    _attleAwardData.add = "等级加成" + level.addgold + "%";
                    _dataLst.Add(_attleAwardData);
                    UmengAnalytics.GetGold("战斗结算等级加成获得钻石", _attleAwardData.num);
                }
            }
            else if (cBattlereward.rewards[i].type == 10)
            {
                Fractionposition fractionposition = SingletonTable<FractionpositionManager>.Instance.GetItem(CoreGame.Instance.ClientPlayerInstance.thisSeasonDuan);
                if (fractionposition != null)
                {
                    attleAwardData _attleAwardData = new attleAwardData();
                    _attleAwardData.titlename = "金币";
                    _attleAwardData.spritename = "5";
                    _attleAwardData.num = cBattlereward.rewards[i].itemnum;
                    // rewardGold is a fraction stored as text, so "0.5" is shown as 50%.
                    // float.Parse throws a FormatException when the text is not a number, which
                    // stops the whole list from being built.
                    _attleAwardData.add = "段位加成" + float.Parse(fractionposition.rewardGold) * 100 + "%";
                    _dataLst.Add(_attleAwardData);
                    UmengAnalytics.GetGold("战斗结算段位加成获得钻石", _attleAwardData.num);
                }
            }
            else if (cBattlereward.rewards[i].type == 3)
            {
                // Type 3 and type 4 records look up the material table by itemid and always show a
                // count of 1, whatever itemnum holds.
                MaterialData materialdata = SingletonTable<MaterialDataManager>.Instance.GetItem(cBattlereward.rewards[i].itemid);
                if (materialdata != null)
                {
                    attleAwardData _attleAwardData = new attleAwardData();
                    _attleAwardData.titlename = materialdata.name;
                    _attleAwardData.spritename = materialdata.icon;
                    _attleAwardData.num = 1;
                    _dataLst.Add(_attleAwardData);
                }
            }
            else if (cBattlereward.rewards[i].type == 4)
            {
                MaterialData materialdata = SingletonTable<MaterialDataManager>.Instance.GetItem(cBattlereward.rewards[i].itemid);
                if (materialdata != null)
                {
                    attleAwardData _attleAwardData = new attleAwardData();
                    _attleAwardData.titlename = materialdata.name;
                    _attleAwardData.spritename = materialdata.icon;
                    _attleAwardData.num = 1;
                    _dataLst.Add(_attleAwardData);
                }
            }
            else if (cBattlereward.rewards[i].type == 8)
            {
                // Worked example: itemnum 3 with a streak bonus of 2 gives num 5 and a "+2" bonus
                // line. itemnum -3 keeps num -3 and gets the deduction line, whatever the bonus
                // is.
                attleAwardData _attleAwardData = new attleAwardData();
                _attleAwardData.titlename = "徽章";
                _attleAwardData.spritename = "6";
                _attleAwardData.num = cBattlereward.rewards[i].itemnum;
                // Takes the itemnum of the first record whose type equals eRewardCupByWin, or 0
                // when there is none.
                int _eRewardCupByWin = GeteRewardNum(eRewardType.eRewardCupByWin);
                if (cBattlereward.rewards[i].itemnum < 0)
                {
                    _attleAwardData.add = "失败扣除";
                }
                else if (_eRewardCupByWin != 0)
                {
                    _attleAwardData.num = cBattlereward.rewards[i].itemnum + _eRewardCupByWin;
                    _attleAwardData.add = "连胜奖励+" + _eRewardCupByWin;
                }
                // The row is hidden when the record plus the bonus is zero, for example itemnum 0
                // with no bonus, or itemnum -2 with a bonus of 2.
                if (cBattlereward.rewards[i].itemnum + _eRewardCupByWin != 0)
                {
                    _dataLst.Add(_attleAwardData);
                }
            }
            else if (cBattlereward.rewards[i].type == 1)
            {
                // Type 1 is plain gold with no bonus line. It is added even when its amount is
                // zero.
                attleAwardData _attleAwardData = new attleAwardData();
                _attleAwardData.titlename = "金币";
                _attleAwardData.spritename = "jibijiaceng";
                _attleAwardData.num = cBattlereward.rewards[i].itemnum;
                _dataLst.Add(_attleAwardData);
            }
            else if (cBattlereward.rewards[i].type == 5)
            {
                // Types 5 and 6 show the server's itemnum as the count, unlike types 3 and 4.
                FittingData fittingData = SingletonTable<FittingDataManager>.Instance.GetItem(cBattlereward.rewards[i].itemid);
                if (fittingData != null)
                {
                    attleAwardData _attleAwardData = new attleAwardData();
                    _attleAwardData.titlename = fittingData.name;
                    _attleAwardData.spritename = fittingData.icon;
                    _attleAwardData.num = cBattlereward.rewards[i].itemnum;
                    _dataLst.Add(_attleAwardData);
                }
            }
            else if (cBattlereward.rewards[i].type == 6)
            {
                BumperCarAttribute bumpercarAttribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(cBattlereward.rewards[i].itemid);
                if (bumpercarAttribute != null)
                {
                    attleAwardData _attleAwardData = new attleAwardData();
                    _attleAwardData.titlename = bumpercarAttribute.name;
                    _attleAwardData.spritename = bumpercarAttribute.UIItemIcon;
                    _attleAwardData.num = cBattlereward.rewards[i].itemnum;
                    _dataLst.Add(_attleAwardData);
                }
            }
        }
        // _dataLst is never null here. An empty list leaves the view's earlier items as they were.
        if (_dataLst != null && _dataLst.Count > 0)
        {
            _awardItems.Clear();
            for (int i = 0; i < _dataLst.Count; i++)
            {
                // The first row reuses the template SP_AwardItem itself. Each later row is a clone
                // parented to the grid, with its local transform reset so the grid lays it out
                // from a clean state.
                if (i == 0)
                {
                    GameOverAwardItem _A = m_BattleRewardView.SP_AwardItem.GetComponent<GameOverAwardItem>();
                    _A.Init(_dataLst[i]);
                    _awardItems.Add(_A);

                }
                else
                {
                    GameObject _T = GameObject.Instantiate(m_BattleRewardView.SP_AwardItem) as GameObject;
                    _T.transform.parent = m_BattleRewardView.grid.transform;
                    _T.transform.localPosition = Vector3.zero;
                    _T.transform.localEulerAngles = Vector3.zero;
                    _T.transform.localScale = Vector3.one;
                    GameOverAwardItem _A = _T.GetComponent<GameOverAwardItem>();
                    _A.Init(_dataLst[i]);
                    _awardItems.Add(_A);
                }
            }
            // Lays the items out once, then disables the grid. This keeps the grid from moving the
            // children while InitPos offsets and animates them from the positions just computed.
            m_BattleRewardView.grid.Reposition();
            m_BattleRewardView.grid.enabled = false;
            for (int i = 0; i < _awardItems.Count; i++)
            {
                // Only the last item gets the finish flag, so the view is told the reveal is over
                // when the final card turns.
                if (i == _awardItems.Count - 1)
                {
                    _awardItems[i].InitPos(i, true);
                }
                else
                {
                    _awardItems[i].InitPos(i);
                }
            }
        }
    }

    /// <summary>
    /// Linear scan that returns the itemnum of the first record of the given type, or 0 when none
    /// matches. It requires cBattlereward to be non-null.
    /// </summary>
    public int GeteRewardNum(eRewardType _eRewardType)
    {
        for (int i = 0; i < cBattlereward.rewards.Length; i++)
        {
            if (cBattlereward.rewards[i].type == (int)_eRewardType)
            {
                return cBattlereward.rewards[i].itemnum;
            }
        }
        return 0;
    }

    /// <summary>
    /// Lucky draw rows arrive already built, so they are stored and shown without any table lookup.
    /// </summary>
    public void OpenLuckyReward(List<attleAwardData> _attleAwardDatas)
    {
        attleAwardDatas = _attleAwardDatas;
        _type = RewardType.LuckyReward;
        if (m_BattleRewardView == null)
        {
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIBattleRewardView);
        }
        else
        {
            InitLuckyViewData();
        }
    }

    /// <summary>
    /// Uses the same layout as InitData (reuse the template for the first row, clone it for the
    /// rest), but on the lucky draw variant of the view.
    /// </summary>
    public void InitLuckyViewData()
    {
        if (attleAwardDatas == null)
            return;
        m_BattleRewardView.InitLuckyView();
        if (attleAwardDatas != null && attleAwardDatas.Count > 0)
        {
            _awardItems.Clear();
            for (int i = 0; i < attleAwardDatas.Count; i++)
            {
                if (i == 0)
                {
                    GameOverAwardItem _A = m_BattleRewardView.SP_AwardItem.GetComponent<GameOverAwardItem>();
                    _A.Init(attleAwardDatas[i]);
                    _awardItems.Add(_A);
                }
                else
                {
                    GameObject _T = GameObject.Instantiate(m_BattleRewardView.SP_AwardItem) as GameObject;
                    _T.transform.parent = m_BattleRewardView.grid.transform;
                    _T.transform.localPosition = Vector3.zero;
                    _T.transform.localEulerAngles = Vector3.zero;
                    _T.transform.localScale = Vector3.one;
                    GameOverAwardItem _A = _T.GetComponent<GameOverAwardItem>();
                    _A.Init(attleAwardDatas[i]);
                    _awardItems.Add(_A);
                }
            }
            m_BattleRewardView.grid.Reposition();
            m_BattleRewardView.grid.enabled = false;
            for (int i = 0; i < _awardItems.Count; i++)
            {
                if (i == _awardItems.Count - 1)
                {
                    _awardItems[i].InitPos(i, true);
                }
                else
                {
                    _awardItems[i].InitPos(i);
                }
            }
        }

    }

    public void UnloadData()
    {
        // Clears the cached data of every mode. _type, m_battletype and the view reference keep
        // their values.
        attleAwardDatas = null;
        rank = 0;
        cBattlereward = null;
        cExchangereward = null;
    }

    public void SetExchangeRewardData(s2c_exchangereward _cExchangereward)
    {
        // Stores the exchange result and shows it like the other entry points: it requests the
        // window when none is attached, or refreshes the view in place.
        cExchangereward = _cExchangereward;
        _type = RewardType.ExchangeReward;
        if (m_BattleRewardView == null)
        {
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIBattleRewardView);
        }
        else
        {
            InitExchangeReward();
        }
    }

    public void InitExchangeReward()
    {
        // Returns without touching the view when there is nothing to show.
        if (cExchangereward == null || cExchangereward.rewards == null || cExchangereward.rewards.Length == 0)
            return;
        // Exchange rewards use the lucky draw layout of the view.
        m_BattleRewardView.InitLuckyView();
        List<attleAwardData> _dataLst = new List<attleAwardData>();

        for (int i = 0; i < cExchangereward.rewards.Length; i++)
        {
            // Unlike InitData, gold and diamond rows here are added even at zero and never carry a
            // bonus line.
            if (cExchangereward.rewards[i].type == 1)
            {
                attleAwardData _attleAwardData = new attleAwardData();
                _attleAwardData.titlename = "金币";
                _attleAwardData.spritename = "jibijiaceng";
                _attleAwardData.num = cExchangereward.rewards[i].itemnum;
                _dataLst.Add(_attleAwardData);
            }
            else if (cExchangereward.rewards[i].type == 2)
            {
                attleAwardData _attleAwardData = new attleAwardData();
                _attleAwardData.titlename = "钻石";
                _attleAwardData.spritename = "4";
                _attleAwardData.num = cExchangereward.rewards[i].itemnum;
                _dataLst.Add(_attleAwardData);
            }
            else if (cExchangereward.rewards[i].type == 3)
            {
                // Here material rows show itemnum, while fitting and car rows show a count of 1,
                // which is the reverse of InitData.
                MaterialData materialdata = SingletonTable<MaterialDataManager>.Instance.GetItem(cExchangereward.rewards[i].itemid);
                if (materialdata != null)
                {
                    attleAwardData _attleAwardData = new attleAwardData();
                    _attleAwardData.titlename = materialdata.name;
                    _attleAwardData.spritename = materialdata.icon;
                    _attleAwardData.num = cExchangereward.rewards[i].itemnum;
                    _dataLst.Add(_attleAwardData);
                }
            }
            else if (cExchangereward.rewards[i].type == 4)
            {
                MaterialData materialdata = SingletonTable<MaterialDataManager>.Instance.GetItem(cExchangereward.rewards[i].itemid);
                if (materialdata != null)
                {
                    attleAwardData _attleAwardData = new attleAwardData();
                    _attleAwardData.titlename = materialdata.name;
                    _attleAwardData.spritename = materialdata.icon;
                    _attleAwardData.num = cExchangereward.rewards[i].itemnum;
                    _dataLst.Add(_attleAwardData);
                }
            }
            else if (cExchangereward.rewards[i].type == 5)
            {
                FittingData fittingData = SingletonTable<FittingDataManager>.Instance.GetItem(cExchangereward.rewards[i].itemid);
                if (fittingData != null)
                {
                    attleAwardData _attleAwardData = new attleAwardData();
                    _attleAwardData.titlename = fittingData.name;
                    _attleAwardData.spritename = fittingData.icon;
                    _attleAwardData.num = 1;
                    _dataLst.Add(_attleAwardData);
                }
            }
            else if (cExchangereward.rewards[i].type == 6)
            {
                BumperCarAttribute bumpercarAttribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(cExchangereward.rewards[i].itemid);
                if (bumpercarAttribute != null)
                {
                    attleAwardData _attleAwardData = new attleAwardData();
                    _attleAwardData.titlename = bumpercarAttribute.name;
                    // Car rows read the table's icon field, where InitData reads UIItemIcon.
                    _attleAwardData.spritename = bumpercarAttribute.icon;
                    _attleAwardData.num = 1;
                    _dataLst.Add(_attleAwardData);
                }
            }
        }
        // Same layout and staggered reveal as InitData.
        if (_dataLst != null && _dataLst.Count > 0)
        {
            _awardItems.Clear();
            for (int i = 0; i < _dataLst.Count; i++)
            {
                if (i == 0)
                {
                    GameOverAwardItem _A = m_BattleRewardView.SP_AwardItem.GetComponent<GameOverAwardItem>();
                    _A.Init(_dataLst[i]);
                    _awardItems.Add(_A);

                }
                else
                {
                    GameObject _T = GameObject.Instantiate(m_BattleRewardView.SP_AwardItem) as GameObject;
                    _T.transform.parent = m_BattleRewardView.grid.transform;
                    _T.transform.localPosition = Vector3.zero;
                    _T.transform.localEulerAngles = Vector3.zero;
                    _T.transform.localScale = Vector3.one;
                    GameOverAwardItem _A = _T.GetComponent<GameOverAwardItem>();
                    _A.Init(_dataLst[i]);
                    _awardItems.Add(_A);
                }
            }
            m_BattleRewardView.grid.Reposition();
            m_BattleRewardView.grid.enabled = false;
            for (int i = 0; i < _awardItems.Count; i++)
            {
                if (i == _awardItems.Count - 1)
                {
                    _awardItems[i].InitPos(i, true);
                }
                else
                {
                    _awardItems[i].InitPos(i);
                }
            }
        }

    }

}
