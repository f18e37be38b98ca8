/*
 * Drives a prompt box with two modes, chosen by the int in the ParamData given to SetData. Mode 0
 * shows a battle invitation with accept and refuse. Any other value asks to confirm deleting a
 * friend. SetData has to come before OpenView, because the load callback builds the UI from the
 * stored mode and data. In invitation mode, when the car shop view exists, its model camera is
 * changed on open and restored by BeforeOnDestroy.
 */
using System;


public class RoomPromptboxCtrl : UISingleton<RoomPromptboxCtrl>, ISystemCtrl
{
    public UIRoomPromptboxView m_RoomPromptboxView;

    private ZalviTix.s2c_beinvited _s2c_beinvited;

    /// <summary>
    /// 0 means invitation and any other value means deletion. It keeps its value until the next
    /// SetData.
    /// </summary>
    private int Paneltype;

    //删除好友用Id
    private int delectUserID;

    private string DelectName;

    /// <summary>
    /// Four subscriptions, each removed in Dispose under the same name.
    /// </summary>
    public RoomPromptboxCtrl() {
        DispatcherBase<UIDispatcher, Object[], string>.Instance.AddEventLisntener("UIRoomPromptboxView_Btn_refuse", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoomPromptRefuse));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.AddEventLisntener("UIRoomPromptboxView_Btn_accept", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoomPromptAccept));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.AddEventLisntener("UIRoomPromptboxView_Btn_Delete", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoomPromptDelect));
        DispatcherBase<UIDispatcher, Object[]  , string>.Instance.AddEventLisntener("UIRoomPromptboxView_Btn_cancel", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoomPromptCancel));
    }

    void RoomPromptCancel(Object[] p)
    {
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK, false, 1f);
        m_RoomPromptboxView.CloseSecondLevelUI();
    }

    void RoomPromptDelect(Object[] p)
    {
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK, false, 1f);
     
        // Sends the delete request and removes the same id from FriendsCtrl's dictionary without
        // waiting for a reply, then closes the box.
        ZalviTix.NetRequest.Send_friend_option(ZalviTix.eFriendsOpt.DeleteFriend, delectUserID);

        UISingleton<FriendsCtrl>.Instance.UpdateFridensDic(delectUserID);

        m_RoomPromptboxView.CloseSecondLevelUI();
    }

    void RoomPromptAccept(Object[] p)
    {
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK, false, 1f);
        // The invite response is 1 for accept and 0 for refuse, as in RoomPromptRefuse.
        ZalviTix.NetRequest.Send_InviteResponse(1);
        m_RoomPromptboxView.CloseSecondLevelUI();
    }

    void RoomPromptRefuse(Object[] p)
    {
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK, false, 1f);
        ZalviTix.NetRequest.Send_InviteResponse(0);
        m_RoomPromptboxView.CloseSecondLevelUI();
        
    }

    public override void Dispose()
    {
        base.Dispose();
        DispatcherBase<UIDispatcher, Object[], string>.Instance.RemoveEventListener("UIRoomPromptboxView_Btn_refuse", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoomPromptRefuse));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.RemoveEventListener("UIRoomPromptboxView_Btn_accept", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoomPromptAccept));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.RemoveEventListener("UIRoomPromptboxView_Btn_Delete", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoomPromptDelect));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.RemoveEventListener("UIRoomPromptboxView_Btn_cancel", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoomPromptCancel));

    }

    public void SetData(ParamData param)
    {
        // Only the fields of the chosen mode are overwritten. Those of the other mode keep their
        // older values.
        Paneltype = param.iParam;
        if(Paneltype == 0)
        {
            _s2c_beinvited = param._S2CBeinvited;
        }
        else
        {
            delectUserID = param.iParam2;
            DelectName = param.szParam;
            
        }
       
    }

    public void OpenView(UIASSETS_ID type)
    {

        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);

    }

    public void GetUIWindowViewBase(UnityEngine.GameObject obj)
    {
        m_RoomPromptboxView = obj.GetComponent<UIRoomPromptboxView>();
        if(Paneltype == 0)
        {
            m_RoomPromptboxView.SetInvitationBattleUI(_s2c_beinvited);
          
            // The camera is changed only when the car shop view exists. BeforeOnDestroy applies
            // the same check before restoring it.
            if(UISingleton<CarsShopCtrl>.Instance.m_UICarsShopView != null)
            {
                UISingleton<CarsShopCtrl>.Instance.m_UICarsShopView.SetModelCamera();
            }
            
        }
        else
        {
            m_RoomPromptboxView.SetDeletefriends(DelectName);
        }
    }

    /// <summary>
    /// Replaces the stored invitation and redraws it. The view must already be bound.
    /// </summary>
    public void SetRefresh(ZalviTix.s2c_beinvited _beinvited)
    {
        _s2c_beinvited = _beinvited;
        m_RoomPromptboxView.SetInvitationBattleUI(_s2c_beinvited);
    }

    public void BeforeOnDestroy()
    {
        // In invitation mode, redraws the stored invitation and then restores the shop's model
        // camera, mirroring what GetUIWindowViewBase did on open.
        if (Paneltype == 0)
        {
            m_RoomPromptboxView.SetInvitationBattleUI(_s2c_beinvited);

            if (UISingleton<CarsShopCtrl>.Instance.m_UICarsShopView != null)
            {
                UISingleton<CarsShopCtrl>.Instance.m_UICarsShopView.OnRecoverModelCamera();
            }

        }
    }
}
