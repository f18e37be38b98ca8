/*
 * Controls the currency bar that shows the player's gold and diamond counts. Its buttons open tip
 * popups or the gold shop on a gold or gem tab, and its count refresh is held back while a draw or
 * a battle reward is running. OpenView creates the window only once, and GetUIWindowViewBase
 * stores the view, places it and fills in the counts; the other public methods check for a stored
 * view first and do nothing without one.
 */
using ZalviTix;
using UnityEngine;

public class CurrencyResCtrl : UISingleton<CurrencyResCtrl>, ISystemCtrl
{
    private UICurrencyResView m_UICurrencyResView;
    private int curGold;
    private int curDiamond;
    /// <summary>
    /// Two root positions: m_localPosition for normal display and m_PositionZero for when
    /// SetRootLocalPostion is called with bzero.
    /// </summary>
    private Vector3 m_localPosition = new Vector3(0f, -2, 0f);
    private Vector3 m_PositionZero = new Vector3(200f, -2f, 0f);
    /// <summary>
    /// Four button listeners are registered here, and Dispose removes the same four.
    /// </summary>
    public CurrencyResCtrl()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICurrencyResView_Btn_AddGem", OpenGemView);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICurrencyResView_Btn_AddGold", OpenGoldView);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICurrencyResView_Btn_tipGem", OpenTipGemView);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICurrencyResView_Btn_tipGold", OpenTipGoldView);
    }

    /// <summary>
    /// 点击打开金币提示面板
    /// </summary>
    /// <param name="p"></param>
    private void OpenTipGoldView(object[] p)
    {
        UISingleton<TipsCtrl>.Instance.OpenTipsView(m_UICurrencyResView.Btn_tipGold, 3001);
    }

    /// <summary>
    /// 点击打开钻石提示面板
    /// </summary>
    /// <param name="p"></param>
    private void OpenTipGemView(object[] p)
    {
        UISingleton<TipsCtrl>.Instance.OpenTipsView(m_UICurrencyResView.Btn_tipGem, 3002);
    }

    private void OpenGoldView(object[] p)
    {
        // While MaterialShopCtrl reports a draw in progress, the button only logs a message and
        // does nothing else.
        if (UISingleton<MaterialShopCtrl>.Instance.bLuck)
        {
            ClientLog.Instance.Log("正在抽奖");
            return;
        }
        // The gold button passes 0 to the shop and the gem button passes 1; if the shop view is
        // already held, it is re-initialised in place instead of being opened again.
        if (UISingleton<GoldShopCtrl>.Instance.m_UIGoldShopView == null)
        {
            UISingleton<GoldShopCtrl>.Instance.SetData(0);
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIGoldShopView);
        }
        else
        {
            UISingleton<GoldShopCtrl>.Instance.SetData(0);
            UISingleton<GoldShopCtrl>.Instance.InitData();
        }

    }

    private void OpenGemView(object[] p)
    {
        if (UISingleton<MaterialShopCtrl>.Instance.bLuck)
        {
            ClientLog.Instance.Log("正在抽奖");
            return;
        }
        if (UISingleton<GoldShopCtrl>.Instance.m_UIGoldShopView == null)
        {
            UISingleton<GoldShopCtrl>.Instance.SetData(1);
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIGoldShopView);
        }
        else
        {
            UISingleton<GoldShopCtrl>.Instance.SetData(1);
            UISingleton<GoldShopCtrl>.Instance.InitData();
        }
    }

    public void OpenView(UIASSETS_ID type)
    {
        // The window is created only once, and later calls just show the stored view.
        if (m_UICurrencyResView == null)
        {
            UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
        }
        else
        {
            Show();
        }
    }

    public void SetRootLocalPostion(bool bzero = false,bool bSet = false)
    {
        if (m_UICurrencyResView != null)
        {
            // bzero moves the bar to m_PositionZero with no animation; otherwise the bar returns
            // to m_localPosition and plays its animation unless bSet is true.
            if (bzero)
            {
                m_UICurrencyResView.SetRootLocalPostion(m_PositionZero);
            }
            else
            {
                m_UICurrencyResView.SetRootLocalPostion(m_localPosition);
                if (!bSet)
                {
                    m_UICurrencyResView._Animation.Play();
                }
                
            }   
        }
    }

    private void GetUIWindowViewBase(GameObject obj)
    {
        m_UICurrencyResView = obj.GetComponent<UICurrencyResView>();
        // On first open the bar is placed at m_localPosition with its animation, shown, and then
        // filled with the player's current counts.
        UISingleton<CurrencyResCtrl>.Instance.SetRootLocalPostion(false, false);
        Show();
        RefreshNum();
    }

    public void RefreshNum()
    {
        if (m_UICurrencyResView == null)
        {
            return;
        }
        // Skipped during a draw or a battle reward, so the shown counts keep their values until a
        // later call.
        if (UISingleton<MaterialShopCtrl>.Instance.bLuck)
        {
            return;
        }
        if (UISingleton<BattleRewardCtrl>.Instance.BReward)
        {
            return;
        }

        m_UICurrencyResView.SetGlodAnimation(CoreGame.Instance.ClientPlayerInstance.gold);
        m_UICurrencyResView.SetDiamondAnimation(CoreGame.Instance.ClientPlayerInstance.diamond);
    }

    public void Show()
    {
        if (m_UICurrencyResView == null)
        {
            return;
        }

        m_UICurrencyResView.OnShow();
    }

    public void Hide()
    {
        if (m_UICurrencyResView == null)
        {
            return;
        }
        m_UICurrencyResView.OnHide();
    }

    public override void Dispose()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICurrencyResView_Btn_AddGem", OpenGemView);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICurrencyResView_Btn_AddGold", OpenGoldView);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICurrencyResView_Btn_tipGem", OpenTipGemView);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICurrencyResView_Btn_tipGold", OpenTipGoldView);
    }

    public Vector3 getGoldPos()
    {
        // Returns Vector3.zero while no view is stored, and getDimPos does the same.
        if (m_UICurrencyResView == null)
            return Vector3.zero;
        return m_UICurrencyResView.getGoldPos();
    }

    public Vector3 getDimPos()
    {
        if (m_UICurrencyResView == null)
            return Vector3.zero;
        return m_UICurrencyResView.getDimPos();
    }
}
