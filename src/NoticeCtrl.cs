/*
 * Steps the player through the active notices that NoticeDataCtrl collected, one per close of the
 * notice window. InitData advances index and shows a notice, opening the window if no view is
 * bound yet. The close event, subscribed in the constructor, can record a "don't show again"
 * choice, then either shows _NoticeInfos[index] or ends the sequence once index reaches the list
 * length.
 */
using System;
public class NoticeCtrl : UISingleton<NoticeCtrl>, ISystemCtrl
{
    public UINoticeView m_UINoticeView;
    /// <summary>
    /// Count of notices handed to InitData so far; InitData increments it before showing, so after
    /// the k-th notice it equals k, which is also the list position of the next notice.
    /// </summary>
    public int index=0;
    public bool BPrompt;
    NoticeInfo noticeInfo;
    public NoticeCtrl() 
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UINoticeView_Btn_Close", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(CloseViewClick));
    }

    void CloseViewClick(object[] p)
    {
        if (BPrompt)
        {
            // Key is "notice" plus the id, the same form LoadNoTiceData checks through
            // GetNiticeID, so a ticked notice is left out of later loads.
            UISingleton<NoticeDataCtrl>.Instance.SetNiticeID("notice" + noticeInfo.id);
        }
        // With three notices, the third close sees index 3 <= Count 3 and ends the run:
        // CloseSecondLevelUI on the view, OpenSigninToday, BLogin reset and the list cleared.
        if (UISingleton<NoticeDataCtrl>.Instance._NoticeInfos.Count <= index)
        {
            m_UINoticeView.CloseSecondLevelUI();
            UISingleton<MainMenuCtrl>.Instance.OpenSigninToday();
            UISingleton<NoticeDataCtrl>.Instance.BLogin = false;
            UISingleton<NoticeDataCtrl>.Instance._NoticeInfos.Clear();
        }
        else
        {
            InitData(UISingleton<NoticeDataCtrl>.Instance._NoticeInfos[index]);
        }
    }

    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    /// <summary>
    /// Callback given to OpenWindow by OpenView: binds the view component and, if InitData already
    /// queued a notice, fills the view with it at once.
    /// </summary>
    void GetUIWindowViewBase(UnityEngine.GameObject obj)
    {
        m_UINoticeView = obj.GetComponent<UINoticeView>();
        if (noticeInfo != null)
        {
            m_UINoticeView.InitData(noticeInfo);
        }
    }

    public override void Dispose()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UINoticeView_Btn_Close", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(CloseViewClick));
    }



    public void InitData(NoticeInfo _noticeInfo)
    {
        if (_noticeInfo == null)
        {
            return;
        }
        index++;
        noticeInfo = _noticeInfo;
        if (m_UINoticeView == null)
        {
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UINoticeView);
        }
        else
        {
            m_UINoticeView.InitData(noticeInfo);
        }
    }
}
