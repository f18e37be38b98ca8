/*
 * Controls the revive window shown when a player-death message arrives. OpenResurgence stores the
 * message. If the view is not loaded yet, it asks UIViewMgr to open it; otherwise InitData fills
 * the view and starts a 5-second countdown. OnUpdate, called from the view's own update, counts
 * that down before enabling the revive button. Revive and exit clicks reach this class as
 * dispatcher events that are registered in the constructor and removed in Dispose.
 */
using UnityEngine;

public class ResurgenceCtrl : UISingleton<ResurgenceCtrl>, ISystemCtrl
{
    public UIResurgenceView m_UIResurgenceView;
    //复活消息
    private ZalviTix.s2c_player_die cPlayerDie;
    //5秒倒计时
    private bool bStart;
    /// <summary>
    /// Seconds left in the countdown; it is reset to 5 in OnUpdate when it reaches zero, not in
    /// InitData.
    /// </summary>
    private float intervaltimestop = 5f;
    public ResurgenceCtrl()
    {
        // These event names must match the strings that UIResurgenceView dispatches from
        // OnGetBtnClick.
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIResurgenceView_Btn_resurgence", Resurgence);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIResurgenceView_Btn_exit", Exit);
    }

    public override void Dispose()
    {
        base.Dispose();
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIResurgenceView_Btn_resurgence", Resurgence);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIResurgenceView_Btn_exit", Exit);
    }

    private void Exit(object[] p)
    {
        // Opens the exit prompt box in mode 1 rather than leaving directly.
        UISingleton<ExitPromptboxCtrl>.Instance.SetData(1);
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIExitPromptboxpanel);
    }

    //关闭
    public void Close()
    {
        if(null == m_UIResurgenceView)return;
        m_UIResurgenceView.gameObject.SetActive(false);
    }

    public void RefreshScore()
    {
        if (null == m_UIResurgenceView) return;
        m_UIResurgenceView.RefreshScore();
    }

    //原地复活
    private void Resurgence(object[] p)
    {
        // Reads m_UIResurgenceView without a null check, then sends the revive request with
        // argument 0.
        m_UIResurgenceView.gameObject.SetActive(false);
        ZalviTix.NetRequest.Send_Resurrection(0);
       
    }
    //打开复活界面
    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    private void GetUIWindowViewBase(GameObject obj)
    {
        // Callback from UIViewUtil.OpenWindow: stores the view and leaves it hidden with the
        // revive button disabled until InitData shows it.
        m_UIResurgenceView = obj.GetComponent<UIResurgenceView>();
        m_UIResurgenceView.BResurgence(false);
        m_UIResurgenceView.gameObject.SetActive(false);
    }

	//复活开启，关闭设置界面
    public void OpenResurgence(ZalviTix.s2c_player_die _cPlayerDie)
    {
        cPlayerDie = _cPlayerDie;
        // Any open second-level settings UI is closed before the revive window appears.
        if (UISingleton<SetupCtrl>.Instance.m_UISetupView != null)
            UISingleton<SetupCtrl>.Instance.m_UISetupView.CloseSecondLevelUI();

        // With no view loaded yet, this call only opens the window; InitData is not called from
        // here in that case.
        if (m_UIResurgenceView == null )
        {
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIResurgenceView);
        }
        else
        {
            InitData();
        }
    }

    public void InitData()
    {
        if (null == m_UIResurgenceView) return;
        m_UIResurgenceView.BResurgence(false);
        m_UIResurgenceView.gameObject.SetActive(true);
        // An attacker value of 0 makes the view show the accident text for userid instead of a
        // killer name.
        m_UIResurgenceView.init(cPlayerDie.attacker, cPlayerDie.userid);
        bStart = true;
    }


    public void OnUpdate()
    {
        if (bStart)
        {
            intervaltimestop -= Time.deltaTime;
            // The label shows the truncated remaining seconds: 4.7 shows 4, and the last fraction
            // of a second shows 0.
            m_UIResurgenceView.Setlb_resurgence(((int)intervaltimestop).ToString());
            // At zero the timer is reset for the next death and the revive button replaces its
            // placeholder.
            if (intervaltimestop <= 0)
            {
                intervaltimestop = 5f;
                m_UIResurgenceView.BResurgence(true);
                bStart = false;
            }
        }
    }
}
