/*
 * Runs the online room window. When the window loads, it hides the currency display, requests the
 * friend list, marks the friends UI as used for room matching and applies the last room message
 * stored by SetData. RefreshRoom decides from the host id whether the local player hosts, enables
 * the start button's collider only for the host, and fills the head-portrait slots. Starting sends
 * a team battle request only for the host. Closing closes the second-level UI and sends an
 * exit-room request.
 */
using System;
using System.Linq;
using ZalviTix;

/// <summary>
/// 联机房间，Ctrl
/// </summary>
public class RoomMatchingCtrl : UISingleton<RoomMatchingCtrl>, ISystemCtrl
{
    public UIRoomMatchingView m_UIRoomMatchingView;

    //判断是否为房主
    bool isroom;

    /// <summary>
    /// Holds the room message until the window loads.
    /// </summary>
    private ZalviTix.s2c_roominfo _s2CRoominfo;
    public RoomMatchingCtrl() {
        // Both subscriptions are removed in Dispose under the same names.
        DispatcherBase<UIDispatcher, Object[], string>.Instance.AddEventLisntener("UIRoomMatchingView_beganBtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoomMatchingBegan));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.AddEventLisntener("UIRoomMatchingView_CloseBtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoomPromptClose));
}


    void RoomPromptClose(Object[] p)
    {
        m_UIRoomMatchingView.CloseSecondLevelUI();
        ZalviTix.NetRequest.Send_ExitRoom();
        
    }

    void RoomMatchingBegan(Object[] p)
    {
       
        // isroom is set only by RefreshRoom. Before any refresh it is false, so the start button
        // only logs.
        if (isroom)
        {
            // The game mode is set before the battle request is sent.
            CoreGame.Instance.GameMode = ZalviTix.battletype.BATTLETYPE_TEAM;
            ZalviTix.NetRequest.Send_EnterBattle_Msg(1);
        }
        else
        {
            ClientLog.Instance.Log("抱歉，你不是房主");
        }
    }



    /// <summary>
    /// 更新房间，好友列表
    /// </summary>
    public void RefreshFriends(ZalviTix.s2c_syn_friends _s2CSynFriends)
    {
        // Friend updates are dropped while no room view is bound.
        if (m_UIRoomMatchingView == null) { return; }
        m_UIRoomMatchingView.UpdateFriends(_s2CSynFriends);
    }
    /// <summary>
    /// 更新房间，好友列表
    /// </summary>
    public void UpdateTypeFriends()
    {
        ZalviTix.NetRequest.Send_get_friendlist(ZalviTix.eFriendsTag.FriendList);

    }
    /// <summary>
    /// 更新房间信息
    /// </summary>
    public void RefreshRoom(ZalviTix.s2c_roominfo _cRoominfo)
    {
        // Null messages or null player arrays are ignored. Beyond that, the view is used without a
        // check.
        if (_cRoominfo == null|| _cRoominfo.infos == null) { return; }
        // Host status and the start button's collider are updated together on every refresh.
        if (CoreGame.Instance.ClientPlayerInstance.bUser(_cRoominfo.hostuserid))
        {
            isroom = true;
            m_UIRoomMatchingView.beganBtn.GetComponent<UnityEngine.BoxCollider>().enabled = true;
        }
        else
        {
            isroom = false;
            m_UIRoomMatchingView.beganBtn.GetComponent<UnityEngine.BoxCollider>().enabled = false;
        }
        // The host's slot is initialised with true. When there are fewer players than slots, the
        // remaining slots get Init(null,false). For example, 2 players and 4 slots fill slots 0
        // and 1 and clear slots 2 and 3.
        if (_cRoominfo.infos.Length >= m_UIRoomMatchingView.HeadPortraitItemList.Count)
        {
            for (int i = 0; i < _cRoominfo.infos.Length; i++)
            {
                if (_cRoominfo.hostuserid == _cRoominfo.infos[i].userid)
                {
                    m_UIRoomMatchingView.HeadPortraitItemList[i].Init(_cRoominfo.infos[i],true);
                }
                else
                {
                    m_UIRoomMatchingView.HeadPortraitItemList[i].Init(_cRoominfo.infos[i], false);
                }
            }
        }
        else
        {
            for (int i = 0; i < _cRoominfo.infos.Length; i++)
            {
                if (_cRoominfo.hostuserid == _cRoominfo.infos[i].userid)
                {
                    m_UIRoomMatchingView.HeadPortraitItemList[i].Init(_cRoominfo.infos[i], true);
                }
                else
                {
                    m_UIRoomMatchingView.HeadPortraitItemList[i].Init(_cRoominfo.infos[i], false);
                }
            }
            for (int i = _cRoominfo.infos.Length; i < m_UIRoomMatchingView.HeadPortraitItemList.Count; i++)
            {
                m_UIRoomMatchingView.HeadPortraitItemList[i].Init(null,false);
            }
        }
    }

    public void SetData(ZalviTix.s2c_roominfo s2CRoominfo)
    {
        _s2CRoominfo = s2CRoominfo;
    }

    public void OpenView(UIASSETS_ID type)
    {
        
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);

    }

    void GetUIWindowViewBase(UnityEngine.GameObject obj)
    {
        //应该在打开界面前，隐藏资源
        UISingleton<CurrencyResCtrl>.Instance.Hide();
        m_UIRoomMatchingView = obj.GetComponent<UIRoomMatchingView>();
        ZalviTix.NetRequest.Send_get_friendlist(ZalviTix.eFriendsTag.FriendList);
        

        // Records room matching as the current friends UI type in GlobalDataMgr.
        GlobalDataMgr.Instance.m_eFriendsUIType = eFriendsUIType.RoomMatching;
        // Applied only when SetData stored a message before the window loaded.
        if (_s2CRoominfo != null)
        {
            RefreshRoom(_s2CRoominfo);
        }
    }

    public override void Dispose()
    {
        // Each removal mirrors one subscription in the constructor.
        base.Dispose();
        DispatcherBase<UIDispatcher, Object[], string>.Instance.RemoveEventListener("UIRoomMatchingView_beganBtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoomMatchingBegan));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.RemoveEventListener("UIRoomMatchingView_CloseBtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoomPromptClose));
    }

    public void CloseView()
    {
        // Closes the room view, then opens the main menu.
        m_UIRoomMatchingView.Close();
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIMainMenuView);
    }
}
