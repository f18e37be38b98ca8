/*
 * Runs the first-charge panel: once the window is delivered, the FirstCharge rows are read from
 * their table and passed to the view, and the go-now button opens the gold shop and closes this
 * panel if its view is set.
 */
using ZalviTix;
using UnityEngine;

public class FirstChargeCtrl : UISingleton<FirstChargeCtrl>, ISystemCtrl
{
    private UIFirstChargeView m_UIFirstChargeView;
    /// <summary>
    /// Loaded from FirstChargeManager on the first opening and reused on every later one.
    /// </summary>
    private FirstCharge[] m_FirstCharges;

    public FirstChargeCtrl()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIFirstChargeView_promptlygobtn", OnPromptlygo);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIFirstChargeView_receiveawardbtn", OnReceiveaward);
    }

    void OnReceiveaward(object[] p)
    {
      
    }

    void OnPromptlygo(object[] p)
    {
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIGoldShopView);
        // The shop opens even when this panel's view was never set.
        if (m_UIFirstChargeView != null)
        {
            m_UIFirstChargeView.Close();
        }
    }

    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    void GetUIWindowViewBase(GameObject obj)
    {
        m_UIFirstChargeView = obj.GetComponent<UIFirstChargeView>();

        OnInit();
    }

    void OnInit()
    {
        if (m_FirstCharges == null)
        {
            m_FirstCharges = SingletonTable<FirstChargeManager>.Instance.GetAllItem();
        }
        m_UIFirstChargeView.OnSetUI(m_FirstCharges);
    }

    public override void Dispose()
    {
        base.Dispose();
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIFirstChargeView_promptlygobtn", OnPromptlygo);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIFirstChargeView_receiveawardbtn", OnReceiveaward);
    }
}
