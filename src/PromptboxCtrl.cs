/*
 * Handles the shared prompt box. SetData records a PromptboxType and, for the five purchase types,
 * the id of the item to buy; OpenView then opens the window, and the load callback passes that
 * type to the view. Button presses arrive as dispatcher events that are registered in the
 * constructor and removed in Dispose. Every handler closes the box. The confirm handler first
 * sends the purchase request that matches the stored type and records analytics from the matching
 * config table. The exchange handlers open the gold shop.
 */
using UnityEngine;
using ZalviTix;

/// <summary>
/// 提示框Ctrl
/// </summary>
public class PromptboxCtrl : UISingleton<PromptboxCtrl>, ISystemCtrl
{
    #region 变量
    public UIPromptboxView m_UIPromptboxView;
    /// <summary>
    /// 类型
    /// </summary>
    PromptboxType m_PromptboxType;
    /// <summary>
    /// 购买道具Id
    /// </summary>
    int buyitemID;
    #endregion
    #region Event方法

    /// <summary>
    /// 监听按钮方法
    /// </summary>
    public PromptboxCtrl()
    {
        // Each listener added here has a removal with the same handler in Dispose, so a new button
        // needs both.
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener(
                UIDispatcher.eEvent.UIPromptboxpanel_Btn_PromptboxBg.ToString(), PrompboxBG);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener(
                UIDispatcher.eEvent.UIPromptboxpanel_Btn_PromPtBoxExit.ToString(), PromPtBoxExit);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener(
                UIDispatcher.eEvent.UIPromptboxpanel_Btn_goldadvertisement.ToString(), goldadvertisement);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener(
               UIDispatcher.eEvent.UIPromptboxpanel_Btn_goldexchange.ToString(), goldexchange);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener(
               UIDispatcher.eEvent.UIPromptboxView_Btn_Surebuy.ToString(), Surebuy);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener(
               UIDispatcher.eEvent.UIPromptboxview_Btn_exit.ToString(), undo);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener(
               UIDispatcher.eEvent.UIPromptboxView_Btn_diamondadvertisement.ToString(), diamondadvertisement);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener(
               UIDispatcher.eEvent.UIPromptboxview_Btn_diamondexchange.ToString(), diamondexchange);
    }
    //点击背景按钮关闭自己 
    void PrompboxBG(object[] p)
    {
        ClientLog.Instance.Log("点击背景关闭面板");
        // A background tap and the exit button both do nothing more than close the box.
        m_UIPromptboxView.CloseSecondLevelUI();
    }
    //点击退出按钮关闭自己 
    void PromPtBoxExit(object[] p)
    {

        ClientLog.Instance.Log("点击退出按钮关闭面板");
        m_UIPromptboxView.CloseSecondLevelUI();
    }
    //金币不足广告
    void goldadvertisement(object[] p)
    {
        ClientLog.Instance.Log("金币不足广告");
        // Only logs and closes; no other action is taken for this button.
        m_UIPromptboxView.CloseSecondLevelUI();
    }
    //金币不足购买金币
    void goldexchange(object[] p)
    {
        ClientLog.Instance.Log("金币不足购买金币");
        m_UIPromptboxView.CloseSecondLevelUI();
        // The shop's SetData(0) runs before its window opens; diamondexchange passes 1 instead and
        // also calls InitData after opening.
        UISingleton<GoldShopCtrl>.Instance.SetData(0);
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIGoldShopView);
    }
    //确认购买
    void Surebuy(object[] p)
    {
        ClientLog.Instance.Log("购买确认");
        // The branches are tested in order and at most one runs; a type with no branch sends
        // nothing but still closes the box at the end.
        if (m_PromptboxType == PromptboxType.Goldbutsure)//购买金币和钻石
        {
            // The request goes out before the table lookup, so a missing shop row skips only the
            // statistics, not the purchase.
            NetRequest.Send_Buy_GoldAndDiamond_Msg(buyitemID);

            //购买统计  id 购买花费的钻石 花费金币 购买后获得金币
            var shopData = SingletonTable<GoldShopDataManager>.Instance.GetItem(buyitemID);
            if (shopData != null)
            {
                // ItemType 0 is recorded as a gem spend of needNum converted into convertNum gold;
                // any other ItemType is recorded as convertNum gems gained.
                if (shopData.ItemType == 0)
                {
                    UmengAnalytics.SetGemBuyGoldOutput(shopData.needNum, shopData.convertNum, "钻石购买");

                    UmengAnalytics.SetGemConsume(shopData.name, shopData.needNum, 1);
                    UmengAnalytics.Buy("钻石购买金币", 1, shopData.convertNum);
                }
                else
                {
                    UmengAnalytics.GetGem("购买钻石", shopData.convertNum);
                }
            }
        }
        else if (m_PromptboxType == PromptboxType.Carbutsure)//购买车
        {
            NetRequest.Send_BuyCar_Msg(buyitemID);
            //购买统计
            var CarShopdata = SingletonTable<CarShopManager>.Instance.GetItem(buyitemID);
            if (CarShopdata != null)
            {
                // The car name comes from the attribute table via the shop row's carid; if that
                // row is missing, an empty name is reported.
                var configData = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(CarShopdata.carid);
                string wpnName = string.Empty;
                if (configData != null)
                {
                    wpnName = configData.name;
                }
                // tokenType 0 records a gold spend; any other value records a gem spend plus a Buy
                // event at the same price.
                if (CarShopdata.tokenType == 0)
                {
                    UmengAnalytics.SetGoldConsume(wpnName,CarShopdata.price,1);
                }
                else
                {
                    UmengAnalytics.SetGemConsume(wpnName, CarShopdata.price, 1);
                    UmengAnalytics.Buy(wpnName, 1, CarShopdata.price);
                }
            }
        }
        else if (m_PromptboxType == PromptboxType.PartsShop)//购买车配件
        {
            // The fitting request also takes the car id held by PartsShopCtrl, so a car must
            // already be set there when this branch runs.
            NetRequest.Send_Buy_Car_Fitting(UISingleton<PartsShopCtrl>.Instance.currstMyCar.carid, buyitemID);
            //购买统计
            FittingData partsData = SingletonTable<FittingDataManager>.Instance.GetItem(buyitemID);
            if(partsData!=null)
            {
                if (partsData.token == 0)
                {
                    // Same split as for cars: token 0 is a gold spend, anything else a gem spend
                    // plus a Buy event.
                    UmengAnalytics.SetGoldConsume(partsData.name,partsData.price,1);
                }
                else
                {
                    UmengAnalytics.SetGemConsume(partsData.name,partsData.price,1);
                    UmengAnalytics.Buy(partsData.name,1,partsData.price);
                }
            }
        }
        else if (m_PromptboxType == PromptboxType.Material)//购买材料
        {
            // Material and Component send the same request, differing only in the first argument
            // (0 or 1), and both read their statistics from the material table.
            NetRequest.Send_Buy_Material(0, buyitemID, 1);
            //购买统计
            MaterialData materialData = SingletonTable<MaterialDataManager>.Instance.GetItem(buyitemID);
            if (materialData != null)
            {
                if (materialData.token == 0)
                {
                    UmengAnalytics.SetGoldConsume(materialData.name, materialData.price, 1);
                }
                else
                {
                    UmengAnalytics.SetGemConsume(materialData.name, materialData.price, 1);
                    UmengAnalytics.Buy(materialData.name, 1, materialData.price);
                }
            }
        }
        else if (m_PromptboxType == PromptboxType.Component)//购买组件
        {
            NetRequest.Send_Buy_Material(1, buyitemID, 1);
            //购买统计
            MaterialData materialData = SingletonTable<MaterialDataManager>.Instance.GetItem(buyitemID);
            if (materialData != null)
            {
                if (materialData.token == 0)
                {
                    UmengAnalytics.SetGoldConsume(materialData.name, materialData.price, 1);
                }
                else
                {
                    UmengAnalytics.SetGemConsume(materialData.name, materialData.price, 1);
                    UmengAnalytics.Buy(materialData.name, 1, materialData.price);
                }
            }
        }
        // Runs after every branch, including types that made no purchase.
        m_UIPromptboxView.CloseSecondLevelUI();
    }
    //取消购买
    void undo(object[] p)
    {
        ClientLog.Instance.Log("购买取消");
        m_UIPromptboxView.CloseSecondLevelUI();
    }
    //钻石不足广告
    void diamondadvertisement(object[] p)
    {
        ClientLog.Instance.Log("钻石不足广告");
        m_UIPromptboxView.CloseSecondLevelUI();
    }
    //钻石不足购买钻石
    void diamondexchange(object[] p)
    {
        ClientLog.Instance.Log("钻石不足购买钻石");
        m_UIPromptboxView.CloseSecondLevelUI();
        // The shop's SetData(1) here mirrors the 0 used in goldexchange.
        UISingleton<GoldShopCtrl>.Instance.SetData(1);
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIGoldShopView);
        // Unlike goldexchange, the shop's InitData is also called, after the window has opened.
        UISingleton<GoldShopCtrl>.Instance.InitData();


    }
    #endregion
    /// <summary>
    /// 释放当前类对象
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        #region 监听按钮方法
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener(
                UIDispatcher.eEvent.UIPromptboxpanel_Btn_PromptboxBg.ToString(), PrompboxBG);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener(
                UIDispatcher.eEvent.UIPromptboxpanel_Btn_PromPtBoxExit.ToString(), PromPtBoxExit);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener(
                UIDispatcher.eEvent.UIPromptboxpanel_Btn_goldadvertisement.ToString(), goldadvertisement);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener(
               UIDispatcher.eEvent.UIPromptboxpanel_Btn_goldexchange.ToString(), goldexchange);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener(
               UIDispatcher.eEvent.UIPromptboxView_Btn_Surebuy.ToString(), Surebuy);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener(
               UIDispatcher.eEvent.UIPromptboxview_Btn_exit.ToString(), undo);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener(
               UIDispatcher.eEvent.UIPromptboxView_Btn_diamondadvertisement.ToString(), diamondadvertisement);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener(
               UIDispatcher.eEvent.UIPromptboxview_Btn_diamondexchange.ToString(), diamondexchange);
        #endregion
    }
    /// <summary>
    /// 赋值
    /// </summary>
    /// <param name="_PromptboxType">类型</param>
    /// <param name="iParam2">购买物品id</param>
    public void SetData(int _PromptboxType,int iParam2 = 0)
    {
        // The cast accepts any int; a value that matches no enum member takes no purchase branch
        // in Surebuy and is passed to the view as it stands.
        m_PromptboxType = (PromptboxType)_PromptboxType;
        if(m_PromptboxType==PromptboxType.Carbutsure||m_PromptboxType==PromptboxType.Goldbutsure || m_PromptboxType == PromptboxType.PartsShop
            || m_PromptboxType == PromptboxType.Material || m_PromptboxType == PromptboxType.Component)
        {
            // These five types are exactly the ones Surebuy sends a request for, so buyitemID is
            // only read when it was set for the current type.
            buyitemID = iParam2;
        }
    }

    /// <summary>
    /// 打开对应界面
    /// </summary>
    /// <param name="type">类型</param>
    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }
    /// <summary>
    /// 加载预设体资源
    /// </summary>
    /// <param name="obj"></param>
    public void GetUIWindowViewBase(GameObject obj)
    {
        m_UIPromptboxView = obj.GetComponent<UIPromptboxView>();

        // Only DanPromote looks up extra data, from the FractionpositionManager table keyed by the
        // player's thisSeasonDuan, and clears MainMenuCtrl's IsDuanUpdate flag; every other type
        // passes null.
        if (m_PromptboxType == PromptboxType.DanPromote)
        {
            //取对应Data
            var fractionpositionData = SingletonTable<FractionpositionManager>.Instance.GetItem(CoreGame.Instance.ClientPlayerInstance.thisSeasonDuan);

            m_UIPromptboxView.InitType(m_PromptboxType, fractionpositionData);
            UISingleton<MainMenuCtrl>.Instance.IsDuanUpdate = false;
        }
        else
        {
            m_UIPromptboxView.InitType(m_PromptboxType, null);
        }
    }
    /// <summary>
    /// 关闭界面时恢复模型相机
    /// </summary>
    public void BeforeOnDestroy()
    {
        // Whatever type was shown, this calls the car shop's OnRecoverModelCamera.
        UISingleton<CarsShopCtrl>.Instance.OnRecoverModelCamera();
    }
}
