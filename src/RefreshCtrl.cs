/// <summary>
/// Binds the refresh window's view in OpenView's load callback, and closes its second-level UI on
/// request, doing nothing if no view has been bound.
/// </summary>
public class RefreshCtrl : UISingleton<RefreshCtrl>, ISystemCtrl
{
    public UIRefreshView m_UIRefreshView;
    public RefreshCtrl()
    {
        
    }

    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
        
    }

    void GetUIWindowViewBase(UnityEngine.GameObject obj)
    {
        m_UIRefreshView = obj.GetComponent<UIRefreshView>();
    }

    public void RefreshCloseView()
    {
        if (m_UIRefreshView == null) { return; }
        m_UIRefreshView.CloseSecondLevelUI();
    }
}
