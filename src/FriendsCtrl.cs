/*
 * Manages the friends screen with four server lists (friends, recommended, applications, search
 * results), requested with Send_get_friendlist or Send_search_friend. Clicking a tab only sends a
 * request; the tab and _FriendType change when the reply reaches Receive, which sorts the entries
 * by online state and fills a pool of FriendItem rows held by the view, while the wrap content
 * callbacks fill rows scrolled into view. Friends and applications share one pool and pair of
 * dictionaries, recommended and search results the other. Separately, UpdateFriendToBattleFinish
 * builds a lasting record of friends that BFriend queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalviTix;
using UnityEngine;

public class FriendsCtrl : UISingleton<FriendsCtrl>, ISystemCtrl
{
    public UIFriendsView m_FriendsView;
    /// <summary>
    /// Maps userid to the pooled row showing that user in the friends/applications list; rebuilt on
    /// every fill.
    /// </summary>
    public Dictionary<int, FriendItem> FriendItemdic = new Dictionary<int, FriendItem>();
    /// <summary>
    /// Entries shown in the friends/applications list, keyed by userid; the wrap callback reads its
    /// values to fill rows.
    /// </summary>
    public Dictionary<int, stFrindInfo> FridensDic = new Dictionary<int,stFrindInfo>();

    /// <summary>
    /// Same pair of dictionaries for the recommended/search list.
    /// </summary>
    public Dictionary<int, FriendItem> FriendItemAdddic = new Dictionary<int, FriendItem>();
    public Dictionary<int, stFrindInfo> AddFridensDic = new Dictionary<int, stFrindInfo>();

    /// <summary>
    /// Friends gathered by UpdateFriendToBattleFinish; entries are added or overwritten but never
    /// removed here, and this is what BFriend checks.
    /// </summary>
    private Dictionary<int, stFrindInfo> _frindInfos = new Dictionary<int, stFrindInfo>();

    /// <summary>
    /// Scratch list rebuilt from a dictionary on each wrap callback.
    /// </summary>
    private List<stFrindInfo> _stFrindInfoList = new List<stFrindInfo>();

    public FriendType _FriendType;
    /// <summary>
    /// Last list message received or set with SetMsgs; GetUIWindowViewBase replays it when the
    /// window opens.
    /// </summary>
    private s2c_syn_friends msgs;
    public int synid;
    /// <summary>
    /// Red-dot count kept so it can be shown again when the view is opened later.
    /// </summary>
    private int m_reddotcount;

    public FriendsCtrl()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIFriendsView_Btn_friendbtn", friendsClick);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIFriendsView_Btn_auditbtn", auditClick);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIFriendsView_Btn_searchbtn", searchbtnClick);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIFriendsView_Btn_addFriendbtn", addFriendClick);
    }

    public void UpdateFriendToBattleFinish(s2c_syn_friends _cSynFriends)
    {
        // Nothing changes for a null message, null list or empty list. Each entry overwrites an
        // existing userid or adds a new one, so a later duplicate in the same message wins.
        if (_cSynFriends == null || _cSynFriends.infoss == null || _cSynFriends.infoss.Length == 0)
        {
            return;
        }
        for (int i = 0; i < _cSynFriends.infoss.Length; i++)
        {
            if (_frindInfos.ContainsKey(_cSynFriends.infoss[i].userid))
            {
                _frindInfos[_cSynFriends.infoss[i].userid] = _cSynFriends.infoss[i];
            }
            else
            {
                _frindInfos.Add(_cSynFriends.infoss[i].userid, _cSynFriends.infoss[i]);
            }
        }
    }

    public bool BFriend(int userid)
    {
        // False whenever no friends have been recorded, otherwise whether the userid is among
        // them.
        if (_frindInfos == null || _frindInfos.Count == 0)
        {
            return false;
        }
        if (_frindInfos.ContainsKey(userid))
        {
            return true;
        }
        return false;
    }

    public override void Dispose()
    {
        base.Dispose();
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIFriendsView_Btn_friendbtn", friendsClick);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIFriendsView_Btn_auditbtn", auditClick);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIFriendsView_Btn_searchbtn", searchbtnClick);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIFriendsView_Btn_addFriendbtn", addFriendClick);
    }

    public void SetMsgs(s2c_syn_friends msg)
    {
        msgs = msg;
    }

    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    public void GetUIWindowViewBase(GameObject obj)
    {
        m_FriendsView = obj.GetComponent<UIFriendsView>();
        // Without a stored message the method returns before the wrap callbacks are hooked up, so
        // no list is filled and the red dot is not restored.
        if (msgs == null)
        {
            return;
        }

        m_FriendsView.FriendAndAuditUIWrapContent.onInitializeItem = OnUpdateItem;
        m_FriendsView.addFriendUIWrapContent.onInitializeItem = OnUpdateItemAddFriend;

        Receive(msgs);
        ShowReddot(m_reddotcount);
    }

    public void ResetEmpty()
    {
        m_reddotcount = 0;
    }

    void searchbtnClick(object[] p)
    {
        // Empty input shows a MessageCtrl prompt instead of sending a search.
        if (m_FriendsView.GetinputLabel() == null || m_FriendsView.GetinputLabel() == string.Empty || m_FriendsView.GetinputLabel().Length == 0)
        {
            UISingleton<MessageCtrl>.Instance.Show(30, UIMessageType.none);
        }
        else
        {
            ZalviTix.NetRequest.Send_search_friend(m_FriendsView.GetinputLabel());
        }
    }

    void addFriendClick(object[] p)
    {
        // A click on the tab already shown sends nothing; otherwise the recommended list is
        // requested and the own-ID label is filled from GlobalFunc.ChangeUserId of the local user
        // id.
        if (this._FriendType == FriendType.addFriend)
        {
            return;
        }
        ZalviTix.NetRequest.Send_get_friendlist(eFriendsTag.RecommandList);
        int nTmp = GlobalFunc.ChangeUserId(CoreGame.Instance.ClientPlayerInstance.userID);
        m_FriendsView.SetmeidLabel(nTmp.ToString());
    }

    void auditClick(object[] p)
    {
        if (_FriendType == FriendType.audit)
        {
            return;
        }
        ZalviTix.NetRequest.Send_get_friendlist(eFriendsTag.ApplyList);
    }

    void friendsClick(object[] p)
    {
        if (_FriendType == FriendType.friends)
        {
            return;
        }
        ZalviTix.NetRequest.Send_get_friendlist(eFriendsTag.FriendList);

    }

    public void RefreshItem()
    {
        // Re-requests the current tab's list; on the add-friend tab nothing is sent.
        if (_FriendType == FriendType.friends)
        {
            ZalviTix.NetRequest.Send_get_friendlist(eFriendsTag.FriendList);
        }
        else if (_FriendType == FriendType.audit)
        {
            ZalviTix.NetRequest.Send_get_friendlist(eFriendsTag.ApplyList);
        }
    }

    public void ShowPlayerInfo(s2c_minPlayerInfo data)
    {
        // Player info is shown only while the friends view is open; an open player info view is
        // updated in place, otherwise the data is stored and its window opened.
        if (m_FriendsView == null)
        {
            return;
        }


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
    /// <summary>
    /// =0/*好友*/,=1/*推荐好友*/,=2/*申请列表*/,=3/*搜索列表*/
    /// </summary>
    /// <param name="msg"></param>
    public void Receive(s2c_syn_friends msg)
    {
        // m_FriendsView must already be set. Every non-null message replaces msgs; tag values
        // other than 0 to 3 change nothing else.
        if (msg == null)
        {
            return;
        }
        msgs = msg;
        if (msg.tag == 0)
        {
            this._FriendType = FriendType.friends;
            this.m_FriendsView.SetBtnClickState(this._FriendType);
            this.UpdateItemFriendAndAudit(sort(msg.infoss));
            if (msg.infoss != null)
            {
                // The wrap content counts down from 0: with 5 entries minIndex is 1 - 5 = -4 and
                // maxIndex 0, so realIndex runs from -4 to 0 and the callback's Mathf.Abs turns it
                // into list positions 4 down to 0.
                this.m_FriendsView.FriendAndAuditUIWrapContent.minIndex = 1 - msg.infoss.Length;
                this.m_FriendsView.FriendAndAuditUIWrapContent.maxIndex = 0;
            }

        }
        else if (msg.tag == 1)
        {
            // Recommended friends (tag 1) and search results (tag 3) both use the add-friend tab
            // and its pool.
            this._FriendType = FriendType.addFriend;
            this.m_FriendsView.SetBtnClickState(this._FriendType);
            this.UpdateItemAddFriend(sort(msg.infoss));

            if (msg.infoss != null)
            {
                this.m_FriendsView.addFriendUIWrapContent.minIndex = 1 - msg.infoss.Length;
                this.m_FriendsView.addFriendUIWrapContent.maxIndex = 0;
            }

        }
        else if (msg.tag == 2)
        {
            // Applications reuse the friends pool and dictionaries, with the audit type passed to
            // each row.
            this._FriendType = FriendType.audit;
            this.m_FriendsView.SetBtnClickState(this._FriendType);
            this.UpdateItemFriendAndAudit(sort(msg.infoss));
            if (msg.infoss != null)
            {
                this.m_FriendsView.FriendAndAuditUIWrapContent.minIndex = 1 - msg.infoss.Length;
                this.m_FriendsView.FriendAndAuditUIWrapContent.maxIndex = 0;
            }

        }
        else if (msg.tag == 3)/*搜索列表*/
        {
            this._FriendType = FriendType.addFriend;
            this.m_FriendsView.SetBtnClickState(this._FriendType);
            this.UpdateItemAddFriend(sort(msg.infoss));
            if (msg.infoss != null)
            {
                this.m_FriendsView.addFriendUIWrapContent.minIndex = 1 - msg.infoss.Length;
                this.m_FriendsView.addFriendUIWrapContent.maxIndex = 0;
            }

        }
    }


    /// <summary>
    /// Drops one user from the shown friends/applications entries, then sorts and redraws the rest;
    /// an unknown userid only redraws.
    /// </summary>
    public void UpdateFridensDic(int userid)
    {
        if (FridensDic.ContainsKey(userid))
        {
            FridensDic.Remove(userid);
        }
        UpdateItemFriendAndAudit(sort(FridensDic.Values.ToArray<stFrindInfo>()));
    }

    void UpdateItemFriendAndAudit(stFrindInfo[] _stFrindInfo)
    {
        // A null list hides every pooled row and shows the empty label, with one text for the
        // friends tab and another otherwise.
        if (_stFrindInfo == null)
        {
            for (int i = 0; i < m_FriendsView.FriendAndAudits.Count; i++)
            {
                m_FriendsView.FriendAndAudits[i].gameObject.SetActive(false);
            }
            if (this._FriendType == FriendType.friends)
            {
                m_FriendsView.SetfriendsnullLb(true, "您的好友列表为空，赶紧去添加吧！");
            }
            else
            {
                m_FriendsView.SetfriendsnullLb(true, "暂时没有未处理的消息！");
            }
        }
        else
        {
            // A zero-length array also takes this branch: the empty label is hidden and every
            // pooled row ends up switched off.
            m_FriendsView.SetfriendsnullLb(false, string.Empty);
            m_FriendsView.FriendAndAuditUIWrapContent.SortAlphabetically();
            m_FriendsView.FriendAndAuditscrollView.ResetPosition();

            if (FridensDic != null)
            {
                FridensDic.Clear();
                FridensDic = null;
            }
            // Rebuilt from scratch on every fill; of several entries with the same userid only the
            // first is kept.
            FridensDic = new Dictionary<int, stFrindInfo>();
            for (int i = 0; i < _stFrindInfo.Length; i++)
            {
                if (!FridensDic.ContainsKey(_stFrindInfo[i].userid))
                {
                    FridensDic.Add(_stFrindInfo[i].userid, _stFrindInfo[i]);
                }

            }

            if (FriendItemdic != null)
            {
                FriendItemdic.Clear();
                FriendItemdic = null;
            }

            FriendItemdic = new Dictionary<int, FriendItem>();
            // With at least as many entries as pooled rows, every row is filled from the first
            // entries and the rest wait for the wrap callback; otherwise unused rows are hidden,
            // e.g. 3 entries and 8 rows show rows 0 to 2 and hide 3 to 7.
            if (_stFrindInfo.Length >= m_FriendsView.FriendAndAudits.Count)
            {
                for (int i = 0; i < m_FriendsView.FriendAndAudits.Count; i++)
                {
                    m_FriendsView.FriendAndAudits[i].gameObject.SetActive(true);
                    m_FriendsView.FriendAndAudits[i].Init(_stFrindInfo[i], _FriendType);
                    if (!FriendItemdic.ContainsKey(_stFrindInfo[i].userid))
                    {
                        FriendItemdic.Add(_stFrindInfo[i].userid, m_FriendsView.FriendAndAudits[i]);
                    }
                    
                }

            }
            else
            {
                for (int i = 0; i < _stFrindInfo.Length; i++)
                {
                    m_FriendsView.FriendAndAudits[i].gameObject.SetActive(true);
                    m_FriendsView.FriendAndAudits[i].Init(_stFrindInfo[i], _FriendType);
                    if (!FriendItemdic.ContainsKey(_stFrindInfo[i].userid))
                    {
                        FriendItemdic.Add(_stFrindInfo[i].userid, m_FriendsView.FriendAndAudits[i]);
                    }
                }
                for (int i = _stFrindInfo.Length; i < m_FriendsView.FriendAndAudits.Count; i++)
                {
                    m_FriendsView.FriendAndAudits[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 服务器过来的数据
    /// </summary>
    /// <param name="go"></param>
    /// <param name="wrapIndex"></param>
    /// <param name="realIndex"></param>
    private void OnUpdateItem(GameObject go, int wrapIndex, int realIndex)
    {
        // Inactive rows are skipped. The list is rebuilt from FridensDic on every call, and
        // realIndex is made non-negative because Receive sets the wrap range from 1 - count up to
        // 0.
        if (!go.activeSelf)
        {
            return;
        }
        FriendItem friendItem = go.GetComponent<FriendItem>();

        this._stFrindInfoList = this.FridensDic.Values.ToList();

        if (_stFrindInfoList == null || _stFrindInfoList.Count <= 0)
        {
            return;
        }

        realIndex = Mathf.Abs(realIndex);

        // Positions past the end of the list leave the row as it was; a user is recorded in
        // FriendItemdic only if that userid has no row yet.
        if (_stFrindInfoList.Count > realIndex)
        {
            if (!FriendItemdic.ContainsKey(_stFrindInfoList[realIndex].userid))
            {
                FriendItemdic.Add(_stFrindInfoList[realIndex].userid, friendItem);
            }
            if (_stFrindInfoList[realIndex] != null)
            {
                friendItem.Init(_stFrindInfoList[realIndex], _FriendType);
            }
        }


    }

    /// <summary>
    /// Same fill as UpdateItemFriendAndAudit for the add-friend pool, except that a null list only
    /// hides rows and shows no empty text.
    /// </summary>
    void UpdateItemAddFriend(stFrindInfo[] _stFrindInfo)
    {
        if (_stFrindInfo == null)
        {
            for (int i = 0; i < m_FriendsView.addFriends.Count; i++)
            {
                m_FriendsView.addFriends[i].gameObject.SetActive(false);
            }
        }
        else
        {
            m_FriendsView.addFriendUIWrapContent.SortAlphabetically();
            m_FriendsView.addFriendscrollView.ResetPosition();

            if (AddFridensDic != null)
            {
                AddFridensDic.Clear();
                AddFridensDic = null;
            }
            AddFridensDic = new Dictionary<int, stFrindInfo>();
            for (int i = 0; i < _stFrindInfo.Length; i++)
            {
                if (!AddFridensDic.ContainsKey(_stFrindInfo[i].userid))
                {
                    AddFridensDic.Add(_stFrindInfo[i].userid, _stFrindInfo[i]);
                }

            }

            if (FriendItemAdddic != null)
            {
                FriendItemAdddic.Clear();
                FriendItemAdddic = null;
            }

            FriendItemAdddic = new Dictionary<int, FriendItem>();
            if (_stFrindInfo.Length >= m_FriendsView.addFriends.Count)
            {
                for (int i = 0; i < m_FriendsView.addFriends.Count; i++)
                {
                    m_FriendsView.addFriends[i].gameObject.SetActive(true);
                    m_FriendsView.addFriends[i].Init(_stFrindInfo[i], _FriendType);
                    if (!FriendItemAdddic.ContainsKey(_stFrindInfo[i].userid))
                    {
                        FriendItemAdddic.Add(_stFrindInfo[i].userid, m_FriendsView.addFriends[i]);
                    }

                }

            }
            else
            {
                for (int i = 0; i < _stFrindInfo.Length; i++)
                {
                    m_FriendsView.addFriends[i].gameObject.SetActive(true);
                    m_FriendsView.addFriends[i].Init(_stFrindInfo[i], _FriendType);
                    if (!FriendItemAdddic.ContainsKey(_stFrindInfo[i].userid))
                    {
                        FriendItemAdddic.Add(_stFrindInfo[i].userid, m_FriendsView.addFriends[i]);
                    }
                }
                for (int i = _stFrindInfo.Length; i < m_FriendsView.addFriends.Count; i++)
                {
                    m_FriendsView.addFriends[i].gameObject.SetActive(false);
                }
            }
        }
    }

    private void OnUpdateItemAddFriend(GameObject go, int wrapIndex, int realIndex)
    {
        if (!go.activeSelf)
        {
            return;
        }
        FriendItem friendItem = go.GetComponent<FriendItem>();
        // The row is named after the raw realIndex, so the name is zero or negative, e.g. "-3".
        go.name = realIndex.ToString();
        _stFrindInfoList = this.AddFridensDic.Values.ToList();

        if (_stFrindInfoList == null || _stFrindInfoList.Count <= 0)
        {
            return;
        }

        realIndex = Mathf.Abs(realIndex);

        if (_stFrindInfoList.Count > realIndex)
        {
            if (!FriendItemAdddic.ContainsKey(_stFrindInfoList[realIndex].userid))
            {
                FriendItemAdddic.Add(_stFrindInfoList[realIndex].userid, friendItem);
            }
            if (_stFrindInfoList[realIndex] != null)
            {
                friendItem.Init(_stFrindInfoList[realIndex], _FriendType);
            }
        }
    }

    /// <summary>
    /// The count is stored even with no view open, so GetUIWindowViewBase can show it later;
    /// ResetEmpty sets it back to 0.
    /// </summary>
    public void ShowReddot(int reddotcount)
    {
        m_reddotcount = reddotcount;
        if (m_FriendsView != null)
        {
            m_FriendsView.ShowReddot(reddotcount);
        }
    }


    /// <summary>
    /// Reorders the given array in place and returns the same array, or null for null. For every i
    /// it compares with every j and swaps when entry i has the higher onlineState, leaving the
    /// highest states first: for states 1, 2 the pass with i = 1, j = 0 swaps them into 2, 1.
    /// </summary>
    private stFrindInfo[] sort(stFrindInfo[] _stFrindInfos)
    {
        if (_stFrindInfos == null)
        {
            return null;
        }

        for (int i = 0; i < _stFrindInfos.Length; i++)
        {
            for (int j = 0; j < _stFrindInfos.Length; j++)
            {
                if (_stFrindInfos[i].onlineState > _stFrindInfos[j].onlineState)
                {
                    stFrindInfo tmp = _stFrindInfos[i];
                    _stFrindInfos[i] = _stFrindInfos[j];
                    _stFrindInfos[j] = tmp;
                }
            }
        }

        return _stFrindInfos;
    }
}
