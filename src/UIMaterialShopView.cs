/*
 * NGUI window for the shop, which has three tabs selected through MaterialType (Material,
 * Component and Lucky), a refresh cost display, two countdown labels, and lock and red-dot
 * markers. Clicks on the tab, exit, refresh and draw buttons are matched by object name and turned
 * into named UIDispatcher events, so their handling lives with whatever listens for those names;
 * the list buttons instead open UIRewardTips directly unless a draw is running. Other code pushes
 * state in through the setter methods, and OnUpdate runs MaterialShopCtrl.Update on every view
 * update.
 */
using UnityEngine;
using System;
using System.Collections;

public class UIMaterialShopView : UIWindowViewBase
{
    public MaterialBatchBuyItem m_MaterialBatchBuyItem;
    /// <summary>
    /// 刷新按钮
    /// </summary>
    [SerializeField]
    GameObject Btn_Refresh;
    /// <summary>
    /// 退出按钮
    /// </summary>
    [SerializeField]
    public GameObject Btn_Exit;
    /// <summary>
    /// 抽奖按钮
    /// </summary>
    [SerializeField]
    public GameObject Btn_startluck;
    [SerializeField]
    public GameObject btn_list;
    [SerializeField]
    public GameObject btn_listleft;
    [SerializeField]
    public GameObject btn_listright;
    /// <summary>
    /// 组件按钮
    /// </summary>
    [SerializeField]
    GameObject Btn_Component;
    /// <summary>
    /// 材料按钮
    /// </summary>
    [SerializeField]
    GameObject Btn_Material;
    /// <summary>
    /// 幸运抽奖按钮
    /// </summary>
    [SerializeField]
    public GameObject Btn_Lucky;
    /// <summary>
    /// 系统时间
    /// </summary>
    [SerializeField]
    UILabel lb_time;
    /// <summary>
    /// 刷新消耗价格
    /// </summary>
    [SerializeField]
    UILabel ls_refreshprice;
    /// <summary>
    /// 免费
    /// </summary>
    [SerializeField]
    UILabel lb_Free;
    /// <summary>
	/// 刷新消耗物
	/// </summary>
    [SerializeField]
    UISprite sp_refreshsprite;
    /// <summary>
    /// 标题
    /// </summary>
    [SerializeField]
    UILabel title_lb;

    public System.Collections.Generic.List<MaterialShopItem> MaterialShopItemList;
    public UIGrid Grid;

    /// <summary>
    /// 组件锁
    /// </summary>
    public GameObject ComponentLock;
    /// <summary>
    /// 幸运锁
    /// </summary>
    public GameObject LuckyLock;

    public GameObject Lucky;
    public GameObject shop;
    /// <summary>
    /// 抽奖时旋转的组件
    /// </summary>
    public GameObject StartLuckEffect;
    public GameObject SpreadEffect;
    public FrameUpdate matleft;
    public FrameUpdate matRight;
    /// <summary>
    /// 红点显示
    /// </summary>
    [SerializeField]
    public GameObject _objComponentRedDot;
    [SerializeField]
    public GameObject _objLuckyRedDot;
    /// <summary>
    /// The null guard lets the view work in layouts with no red dot assigned; SetLuckyRedDot does
    /// the same for its own dot.
    /// </summary>
    public void SetComponentRedDot(bool b)
    {
        if (_objComponentRedDot == null)
        {
            return;
        }
        _objComponentRedDot.SetActive(b);
    }

    public void SetLuckyRedDot(bool b)
    {
        if (_objLuckyRedDot == null)
        {
            return;
        }
        _objLuckyRedDot.SetActive(b);
    }

    /// <summary>
    /// 引导用的空物体
    /// </summary>
    public GameObject guideDefaultObj;

    protected override void OnStart()
    {
        base.OnStart();
        // Registers this view with the guidance manager under its asset id before the list buttons
        // are wired.
        UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UIMaterialShopView, this);

        // All three list buttons share one handler, and plain assignment replaces any onClick
        // already set on their listeners.
        UIEventListener.Get(btn_list).onClick = BtnListClick;
        UIEventListener.Get(btn_listleft).onClick = BtnListClick;
        UIEventListener.Get(btn_listright).onClick = BtnListClick;
    }
    /// <summary>
    /// 解锁
    /// </summary>
    public void OnDeblocking()
    {
        // Locks change only in guidance mode; otherwise they keep their current state. A lock
        // stays on until both level and guide step reach its threshold: level 6 with guide step 4
        // unlocks Lucky (both >= 4) but keeps Component locked (step < 5).
        if (CommonDefines.bGuidance)  //是否是引导
        {
            LuckyLock.SetActive(CoreGame.Instance.ClientPlayerInstance.level < 4 || (CoreGame.Instance.ClientPlayerInstance.guidestep < 4));
            ComponentLock.SetActive(CoreGame.Instance.ClientPlayerInstance.level < 5 || (CoreGame.Instance.ClientPlayerInstance.guidestep < 5));

        }
    }


    void BtnListClick(GameObject go)
    {
        // While MaterialShopCtrl.bLuck is true, list clicks are logged and dropped, so the reward
        // tips cannot open during a draw.
        if (UISingleton<MaterialShopCtrl>.Instance.bLuck == true)
        {
            ClientLog.Instance.Log("正在抽奖");
            return;
        }
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIRewardTips);
    }
    /// <summary>
    /// 按钮点击事件
    /// </summary>
    protected override void OnGetBtnClick(GameObject go)
    {
        // Buttons are matched by name, ignoring case, in a fixed order. The first match wins, so
        // two buttons sharing a name both raise the earlier event, and a click that matches no
        // assigned button raises nothing.
        if (go != null)
        {
            if (Btn_Component != null && go.name.Equals(Btn_Component.name, StringComparison.CurrentCultureIgnoreCase))
            {
                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIMaterialShopView_Btn_Component");
            }
            else if (Btn_Exit != null && go.name.Equals(Btn_Exit.name, StringComparison.CurrentCultureIgnoreCase))
            {
                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIMaterialShopView_Btn_Exit");
            }
            else if (Btn_Material != null && go.name.Equals(Btn_Material.name, StringComparison.CurrentCultureIgnoreCase))
            {
                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIMaterialShopView_Btn_Material");
            }
            else if (Btn_Refresh != null && go.name.Equals(Btn_Refresh.name, StringComparison.CurrentCultureIgnoreCase))
            {
                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIMaterialShopView_Btn_Refresh");
            }
            else if (Btn_Lucky != null && go.name.Equals(Btn_Lucky.name, StringComparison.CurrentCultureIgnoreCase))
            {
                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIMaterialShopView_Btn_Lucky");
            }
            else if (Btn_startluck != null && go.name.Equals(Btn_startluck.name, StringComparison.CurrentCultureIgnoreCase))
            {
                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIMaterialShopView_Btn_startluck");
            }
        }
    }

    /// <summary>
    /// 是否免费
    /// </summary>
    public void Setlb_Free(bool boo)
    {
        lb_Free.gameObject.SetActive(boo);
    }

    /// <summary>
    /// 刷新消耗物
    /// </summary>
    public void Setsp_refreshsprite(string str)
    {
        // Null hides the cost icon; any other string is used as the sprite name.
        if (str == null)
        {
            sp_refreshsprite.gameObject.SetActive(false);
        }
        else
        {
            sp_refreshsprite.gameObject.SetActive(true);
            sp_refreshsprite.spriteName = str;
        }
    }
    /// <summary>
    /// 刷新消耗价格
    /// </summary>
    public void Setls_refreshprice(string str)
    {
        // Same null rule as the icon, applied to the price text.
        if (str == null)
        {
            ls_refreshprice.gameObject.SetActive(false);
        }
        else
        {
            ls_refreshprice.gameObject.SetActive(true);
            ls_refreshprice.text = str;
        }
    }
    /// <summary>
    /// Each call starts another OnCountDown loop, and all running loops read the shared TargetTime,
    /// so the label shows the latest target.
    /// </summary>
    public void StartTime(DateTime _TargetTime)
    {
        TargetTime = _TargetTime;
        StartCoroutine(OnCountDown());
    }
    /// <summary>
    /// Read by OnCountDown. StartTime overwrites it.
    /// </summary>
    DateTime TargetTime;
    /// <summary>
    /// Rewrites lb_time once a second with GlobalFunc.TimeDateDiff(TargetTime, now). The loop has
    /// no end condition, so it keeps running past the target until the GameObject is destroyed or
    /// deactivated.
    /// </summary>
    private IEnumerator OnCountDown()
    {
        for (;;)
        {
            Setlb_time(GlobalFunc.TimeDateDiff(TargetTime, DateTime.Now));
            yield return new WaitForSeconds(1.0F);
        }
    }
    public void Setlb_time(string str)
    {
        lb_time.text = str;
    }

    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();
        StopCoroutine(OnCountDown());
    }


    #region 组件
    /// <summary>
    /// Each tab has a next/curr sprite pair; SetMaterial shows the selected tab's next sprite and
    /// the curr sprites of the other two tabs.
    /// </summary>
    [SerializeField]
    GameObject Componentnextsp;
    [SerializeField]
    GameObject Componentcurrsp;

    [SerializeField]
    GameObject Luckynextsp;
    [SerializeField]
    GameObject Luckycurrsp;

    [SerializeField]
    GameObject Materialnextsp;
    [SerializeField]
    GameObject Materialcurrsp;
    /// <summary>
    /// Refresh is shown only on the Component tab; a type outside these three leaves the view
    /// unchanged.
    /// </summary>
    public void SetMaterial(MaterialType _type)
    {
        if (_type == MaterialType.Material)
        {
            title_lb.text = "材料商城";

            Componentnextsp.SetActive(false);
            Luckynextsp.SetActive(false);
            Materialnextsp.SetActive(true);

            Componentcurrsp.SetActive(true);
            Luckycurrsp.SetActive(true);
            Materialcurrsp.SetActive(false);

            Btn_Refresh.SetActive(false);
        }
        else if (_type == MaterialType.Component)
        {
            title_lb.text = "组件商城";

            Componentnextsp.SetActive(true);
            Luckynextsp.SetActive(false);
            Materialnextsp.SetActive(false);

            Componentcurrsp.SetActive(false);
            Luckycurrsp.SetActive(true);
            Materialcurrsp.SetActive(true);

            Btn_Refresh.SetActive(true);
        }
        else if (_type == MaterialType.Lucky)
        {
            title_lb.text = "幸运抽奖";

            Componentnextsp.SetActive(false);
            Luckynextsp.SetActive(true);
            Materialnextsp.SetActive(false);

            Componentcurrsp.SetActive(true);
            Luckycurrsp.SetActive(false);
            Materialcurrsp.SetActive(true);

            Btn_Refresh.SetActive(false);
        }
    }
    #endregion

    #region 幸运抽奖

    [SerializeField]
    UILabel lb_num;
    [SerializeField]
    UILabel lb_free;
    [SerializeField]
    UISprite sp_icon;
    [SerializeField]
    UILabel lb_Lucktime;
    /// <summary>
    /// Handle of the running Lucky countdown, kept so SetButton can stop it before starting a new
    /// one or clearing it, so at most one runs at a time.
    /// </summary>
    IEnumerator m_LuckCountDown;
    DateTime LuckTargetTime;
    /// <summary>
    /// Null means the next draw is free: cost and timer are hidden, the free label is shown and the
    /// countdown is stopped.
    /// </summary>
    public void SetButton(ZalviTix.s2c_syn_roulette_info _cSyn = null)
    {
        if (_cSyn == null)
        {
            lb_Lucktime.gameObject.SetActive(false);
            lb_num.gameObject.SetActive(false);
            lb_free.gameObject.SetActive(true);
            if (m_LuckCountDown != null)
            {
                StopCoroutine(m_LuckCountDown);
                m_LuckCountDown = null;
            }
        }
        else
        {
            // The cost row for the next draw is looked up by id rouletteNum + 1, e.g. rouletteNum
            // 2 gives id 3. Past the end of the table it falls back to the row whose id is the
            // table length minus one.
            RouletteCostData _temp = SingletonTable<RouletteCostDataManager>.Instance.GetItem(_cSyn.rouletteNum + 1);
            if (_temp == null)
            {
                RouletteCostData[] _list = SingletonTable<RouletteCostDataManager>.Instance.GetAllItem();
                _temp = SingletonTable<RouletteCostDataManager>.Instance.GetItem(_list.Length - 1);
            }

            lb_num.text = _temp.cost.ToString();
            // Type 0 uses sprite jinbi01, and every other type uses zhuangshi01.
            if (_temp.type == 0)
            {
                sp_icon.spriteName = "jinbi01";
            }
            else
            {
                sp_icon.spriteName = "zhuangshi01";
            }

            lb_Lucktime.gameObject.SetActive(true);
            lb_num.gameObject.SetActive(true);
            lb_free.gameObject.SetActive(false);

            // freeTime is counted in seconds from now: freeTime 90 puts the target 1 min 30 s
            // ahead.
            LuckTargetTime = DateTime.Now.AddSeconds(_cSyn.freeTime);

            if (m_LuckCountDown != null)
            {
                StopCoroutine(m_LuckCountDown);
            }
            m_LuckCountDown = OnLuckCountDown();
            StartCoroutine(m_LuckCountDown);
        }
    }

    private IEnumerator OnLuckCountDown()
    {
        for (;;)
        {
            SetLucklb_time(GlobalFunc.TimeDateDiff(LuckTargetTime, DateTime.Now));
            yield return new WaitForSeconds(1.0F);
        }
    }
    public void SetLucklb_time(string str)
    {
        lb_Lucktime.text = str;
    }
    #endregion




    protected override void OnOpen()
    {
    }

    /// <summary>
    /// Ties MaterialShopCtrl.Update to this view's update loop, so it runs only while the view
    /// receives updates.
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
        UISingleton<MaterialShopCtrl>.Instance.Update();
    }
}
