/// <summary>
/// Opens the sign-in window through UIViewUtil. When the window object arrives, it keeps the
/// UISignVIew component and reports sign-in task participation to analytics.
/// </summary>
public class UISignCtrl : UISingleton<UISignCtrl>, ISystemCtrl
{
    public int _loginDayCount;                   //签到天数
    public UISignVIew m_UISignView;

    public UISignCtrl()
    {

    }

    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    void GetUIWindowViewBase(UnityEngine.GameObject obj)
    {
        m_UISignView = obj.GetComponent<UISignVIew>();
        UmengAnalytics.SetTaskParticipation("签到",1);
    }

    public override void Dispose()
    {

    }
}
