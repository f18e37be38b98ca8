/*
 * Drives the entertainment room screen: view button events arrive through the UI dispatcher and
 * become create-room, change-map and enter-battle requests, and room info from the server is
 * written into the view. If room info arrives before the view exists, OnReceiveRoomInfo closes all
 * windows, stores the message with SetData and opens the window. GetUIWindowViewBase later
 * receives the view and replays that message, or shows the mode-selection box if nothing is
 * stored. The host id and map list taken from room info gate the switch-map and start buttons.
 */
using ZalviTix;
using UnityEngine;

/// <summary>
/// 娱乐模式
/// </summary>
public class EntertainmentModeCtrl : UISingleton<EntertainmentModeCtrl>, ISystemCtrl
{
    public UIEntertainmentModeView m_UIEntertainmentModeView;
    /// <summary>
    /// Host of the room last applied to the view; the switch-map and start buttons act only when
    /// the local player is this user.
    /// </summary>
    private int hostuserid;

    /// <summary>
    /// Map ids for the room's mode; null until room info has been applied to an open view.
    /// </summary>
    private int[] mapIds;
    private int mapdatasindex = 0;
    private int mapId;
    /// <summary>
    /// Minimum seconds between two accepted map switches; _LimitTime is the Time.time from which
    /// the next one is allowed.
    /// </summary>
    private float _LimitDurationTime = 0.6f;
    private float _LimitTime;
    private s2c_roominfo m_s2c_roominfo;
    /// <summary>
    /// True after the window opens and after ResetEmpty; CloseView replaces it with its argument,
    /// and ResetEmpty sends the exit-room request only while it is true.
    /// </summary>
    private bool bCloseView = false; 
    private float intervalTime = 15.0f;
    public EntertainmentModeCtrl()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIEntertainmentModeView_mode1v1Btn", EntertainmentMode1v1);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIEntertainmentModeView_mode2v2Btn", EntertainmentMode2v2);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIEntertainmentModeView_mode3v3Btn", EntertainmentMode13v3);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIEntertainmentModeView_switchoverBtn", EntertainmentSwitchover);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIEntertainmentModeView_beganBtn", EntertainmentBegan);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIEntertainmentModeView_refuseBtn", EntertainmentRefuse);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIEntertainmentModeView_acceptBtn", EntertainmentAccept);
    }

    /// <summary>
    /// Each mode button sends its own number, 1, 2 or 3, with the create-room request.
    /// </summary>
    void EntertainmentMode1v1(object[] p)
    {
        NetRequest.Send_CreateRoom(1);
    }

    void EntertainmentMode2v2(object[] p)
    {
        NetRequest.Send_CreateRoom(2);
    }

    void EntertainmentMode13v3(object[] p)
    {
        NetRequest.Send_CreateRoom(3);
    }

    public void OnReceiveRoomInfo(s2c_roominfo msg)
    {
        if (m_UIEntertainmentModeView == null)
        {
            UISingleton<UIViewUtil>.Instance.OnCloseAll();
            UISingleton<EntertainmentModeCtrl>.Instance.SetData(msg);
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIEntertainmentModeView);
        }
        else
        {
            // An active view replays the particle effect; an inactive one only switches the
            // effect's object on.
            if (m_UIEntertainmentModeView.gameObject.activeSelf)
            {
                m_UIEntertainmentModeView._ParticleSystem.Play();
            }
            else
            {
                m_UIEntertainmentModeView._ParticleSystem.gameObject.SetActive(true);
            }

            hostuserid = msg.hostuserid;
            m_UIEntertainmentModeView.SetBaseBox_01(false);
            m_UIEntertainmentModeView.SetBaseBox_02(true);

            // SetNotHostuser gets true when the local player is the host and false otherwise.
            if (CoreGame.Instance.ClientPlayerInstance.bUser(hostuserid))
            {
                m_UIEntertainmentModeView.SetNotHostuser(true);
            }
            else
            {
                m_UIEntertainmentModeView.SetNotHostuser(false);
            }

            // mapdatasindex keeps its value here, so the next switch continues from that position
            // in the new list.
            mapIds = SingletonTable<EntertainmentModeMapManager>.Instance.GetMapIds(msg.mode);
            m_UIEntertainmentModeView.SetBaseBox_02UI(msg);
            // The map label is set only when msg.mapid has a row in the level district table.
            LeveldistrictinfoData data = SingletonTable<LeveldistrictinfoDataManager>.Instance.GetItem(msg.mapid);
            if (data != null)
            {
                m_UIEntertainmentModeView.SetlblDescMap(data.Name);
            }
            NetRequest.Send_get_friendlist(eFriendsTag.FriendList);
        }
    }

    public void OnReceiveFriends(s2c_syn_friends msg)
    {
        m_UIEntertainmentModeView.UpdateFriends(msg);
    }

    void EntertainmentSwitchover(object[] p)
    {
        // Rejected clicks (not the host, or under 0.6 s since the last accepted switch) leave the
        // index unchanged.
        if (!CoreGame.Instance.ClientPlayerInstance.bUser(hostuserid))
            return;
        if (Time.time < _LimitTime)
            return;
        _LimitTime = Time.time + _LimitDurationTime;
        mapdatasindex = mapdatasindex + 1;
        // Wraps around: with three maps, index 2 becomes 3 and is reset to 0. mapIds must already
        // be loaded, since its Length is read before SetChangeMap checks for null.
        if (mapdatasindex >= mapIds.Length)
        {
            mapdatasindex = 0;
        }
        SetChangeMap();
        NetRequest.Send_ChangeMap(mapId);
    }

    void EntertainmentBegan(object[] p)
    {
        if (CoreGame.Instance.ClientPlayerInstance.bUser(hostuserid))
        {
            // The start request always carries 2.
            ZalviTix.NetRequest.Send_EnterBattle_Msg(2);
        }
    }

    void SetChangeMap()
    {
        // Leaves mapId unchanged when no list is loaded or the index is past its end.
        if (mapIds == null)
            return;
        if (mapdatasindex >= mapIds.Length)
        {
            return;
        }
        mapId = mapIds[mapdatasindex];
    }

    void EntertainmentRefuse(object[] p)
    {

    }

    void EntertainmentAccept(object[] p)
    {

    }

    public void SetData(s2c_roominfo _s2c_roominfo)
    {
        m_s2c_roominfo = _s2c_roominfo;
    }

    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    void GetUIWindowViewBase(GameObject obj)
    {
        UISingleton<CurrencyResCtrl>.Instance.Hide();
        // Marks the view as open, so a later ResetEmpty sends the exit-room request.
        bCloseView = true;
        GlobalDataMgr.Instance.m_eFriendsUIType = eFriendsUIType.Entertainment;
        m_UIEntertainmentModeView = obj.GetComponent<UIEntertainmentModeView>();
        if (m_s2c_roominfo != null)
        {
            OnReceiveRoomInfo(m_s2c_roominfo);
        }
        else
        {
            m_UIEntertainmentModeView.SetBaseBox_01(true);
            m_UIEntertainmentModeView.SetBaseBox_02(false);
            SetChangeMap();
        }
    }

    public void OnUpdate()
    {
        intervalTime -= Time.deltaTime;
        if (intervalTime <= 0)
        {
            // Reset to 15 rather than carrying over the overshoot; at 60 frames per second the
            // friend list is requested about every 900 frames.
            intervalTime = 15;
            NetRequest.Send_get_friendlist(eFriendsTag.FriendList);
        }
    }

    public void CloseView(bool _CloseView = false)
    {
        // The default false makes the next ResetEmpty skip the exit-room request; CloseView(true)
        // keeps it.
        bCloseView = _CloseView;
        m_UIEntertainmentModeView.Close();
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIMainMenuView);
    }

    public void ResetEmpty()
    {
        if (bCloseView)
            NetRequest.Send_ExitRoom();
        // Both cached references are cleared and the flag goes back to true whether or not the
        // request was sent.
        m_s2c_roominfo = null;
        m_UIEntertainmentModeView = null;
        bCloseView = true;
    }

    public override void Dispose()
    {
        base.Dispose();
        // Removes the seven listeners added in the constructor, by the same event names and
        // handlers.
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIEntertainmentModeView_mode1v1Btn", EntertainmentMode1v1);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIEntertainmentModeView_mode2v2Btn", EntertainmentMode2v2);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIEntertainmentModeView_mode3v3Btn", EntertainmentMode13v3);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIEntertainmentModeView_switchoverBtn", EntertainmentSwitchover);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIEntertainmentModeView_beganBtn", EntertainmentBegan);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIEntertainmentModeView_refuseBtn", EntertainmentRefuse);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIEntertainmentModeView_acceptBtn", EntertainmentAccept);
    }
}
