/*
 * Controller for the welfare window. OpenView asks UIViewUtil to open the given window, and once
 * it has loaded, GetUIWindowViewBase keeps its UIWelfareView component. No event listeners are
 * registered, so Dispose only calls the base.
 */
using PureMVC.Interfaces;
using DMProtocol;
using ZalviTix;
using UnityEngine;

/// <summary>
/// 福利-控制器
/// </summary>
public class WelfareCtrl : UISingleton<WelfareCtrl>, ISystemCtrl
{
    /// <summary>
    /// 福利面板
    /// </summary>
    private UIWelfareView m_UIWelfareView;

    public WelfareCtrl()
    {
    }

    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    /// <summary>
    /// 获得界面脚本
    /// </summary>
    /// <param name="obj"></param>
    void GetUIWindowViewBase(GameObject obj)
    {
        m_UIWelfareView = obj.GetComponent<UIWelfareView>();
    }

    public override void Dispose()
    {
        base.Dispose();
    }
}
