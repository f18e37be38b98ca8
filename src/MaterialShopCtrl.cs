/*
 * Runs a shop window with three tabs: a material list built from the local MaterialDataManager
 * table, a component list filled from synced s2c_syn_material_shop data, and a roulette draw.
 * UIDispatcher button events set _type to the chosen tab, then either fill the material list at
 * once or send a network request. Refresh and RefreshComponent take the synced data and drop it
 * unless _type still names their tab. A draw runs from LuckyFinish, through Update counting
 * intervalTime down, to a reward panel, and bLuck blocks tab changes, exit and new draws the whole
 * time. The view reference is assigned in GetUIWindowViewBase, and several methods return early
 * while it is null.
 */
using UnityEngine;
using System.Collections.Generic;
using OBJECT;
using System;

// UI控制器-商店界面
public class MaterialShopCtrl : UISingleton<MaterialShopCtrl>, ISystemCtrl
{
    public UIMaterialShopView m_UIMaterialShopView;
    /// <summary>
    /// Last roulette info passed to Refresh with a non-null value; MaterialShopViewStartluck reads
    /// isFree and rouletteNum from it to choose a free or a paid draw.
    /// </summary>
    ZalviTix.s2c_syn_roulette_info m_cSyn;
    /// <summary>
    /// Roulette table ids of the draw result, stored by LuckyFinish and turned into reward entries
    /// by Update.
    /// </summary>
    int[] itemids;
    //特效播放时间
    float effect_time = 5;
    //退出时间
    float intervalTime = 5;
    /// <summary>
    /// True while Update's reward countdown runs; set by LuckyFinish and cleared once the reward
    /// panel has been opened.
    /// </summary>
    bool  bLucking;
    /// <summary>
    /// True from LuckyFinish until the countdown ends; every button handler except refresh checks
    /// it and only logs while it is set.
    /// </summary>
    public bool bLuck = false;
    /// <summary>
    /// Tab currently selected; it is set before a request is sent, so the later Refresh or
    /// RefreshComponent call for that tab is accepted and one for another tab is dropped.
    /// </summary>
    MaterialType _type;
    /// <summary>
    /// Refresh price row chosen by RefreshComponent; MaterialShopViewRefresh reads its cost, so a
    /// RefreshComponent call has to set it first.
    /// </summary>
    public RefreshCostData m_costData;
    /// <summary>
    /// Registers the six button handlers on the UIDispatcher singleton; Dispose removes the same
    /// six by the same event keys, so a key changed in one place must change in both.
    /// </summary>
    public MaterialShopCtrl()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMaterialShopView_Btn_Material", MaterialShopViewMaterial);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMaterialShopView_Btn_Component", MaterialShopViewComponent);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMaterialShopView_Btn_Lucky", MaterialShopViewLucky); 
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMaterialShopView_Btn_Refresh", MaterialShopViewRefresh);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMaterialShopView_Btn_startluck", MaterialShopViewStartluck);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMaterialShopView_Btn_Exit", MaterialShopViewExit);
    }
    public override void Dispose()
    {
        base.Dispose();
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMaterialShopView_Btn_Material", MaterialShopViewMaterial);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMaterialShopView_Btn_Component", MaterialShopViewComponent);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMaterialShopView_Btn_Refresh", MaterialShopViewRefresh);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMaterialShopView_Btn_Lucky", MaterialShopViewLucky);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMaterialShopView_Btn_startluck", MaterialShopViewStartluck);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMaterialShopView_Btn_Exit", MaterialShopViewExit);
    }
    //设置组件商城小红点
    public void SetComponentRedDot(bool b)
    {
        if (m_UIMaterialShopView == null)
            return;
        // The component dot is forced off below level 5 or guide step 5, whatever b says; for
        // example level 7 with guidestep 3 still hides it.
        if (CoreGame.Instance.ClientPlayerInstance.level < 5 ||
            CoreGame.Instance.ClientPlayerInstance.guidestep < 5)
        {
            m_UIMaterialShopView.SetComponentRedDot(false);
            return;
        }
        m_UIMaterialShopView.SetComponentRedDot(b);
    }

    //设置幸运抽奖小红点
    public void SetLuckyRedDot(bool b)
    {
        if (m_UIMaterialShopView == null)
            return;
        // Same gate as the component dot but at 4, so at level 4 and guide step 4 the lucky dot
        // can show while the component dot cannot.
        if (CoreGame.Instance.ClientPlayerInstance.level < 4 ||
            CoreGame.Instance.ClientPlayerInstance.guidestep < 4)
        {
            m_UIMaterialShopView.SetLuckyRedDot(false);
            return;
        }
        m_UIMaterialShopView.SetLuckyRedDot(b);
    }
    private void MaterialShopViewExit(object[] p)
    {
        // A running draw keeps the window open until Update clears bLuck.
        if (bLuck)
        {
            ClientLog.Instance.Log("正在抽奖");
            return;
        }
        m_UIMaterialShopView.CloseSecondLevelUI();
    }
    private void MaterialShopViewLucky(object[] p)
    {
        // Below level 4 or guide step 4 the tab is refused with message 52 only when
        // CommonDefines.bGuidance is set; otherwise the check falls through and the tab opens
        // anyway.
        if (CoreGame.Instance.ClientPlayerInstance.level < 4 ||
            CoreGame.Instance.ClientPlayerInstance.guidestep < 4)
        {
            if (CommonDefines.bGuidance)
            {
                UISingleton<MessageCtrl>.Instance.Show(52, UIMessageType.none);
                return;
            }
        }
        if (bLuck)
        {
            ClientLog.Instance.Log("正在抽奖");
            return;
        }
        // _type must be set before the request so that Refresh accepts the data for this tab.
        _type = MaterialType.Lucky;
        ZalviTix.NetRequest.Send_Get_Routelle_Info();
    }
    private void MaterialShopViewComponent(object[] p)
    {
        // Same gating as the lucky tab, at level and guide step 5 and with message 53.
        if (CoreGame.Instance.ClientPlayerInstance.level < 5 ||
            CoreGame.Instance.ClientPlayerInstance.guidestep < 5)
        {
            if (CommonDefines.bGuidance)
            {
                UISingleton<MessageCtrl>.Instance.Show(53, UIMessageType.none);
                return;
            }
        }
        if (bLuck)
        {
            ClientLog.Instance.Log("正在抽奖");
            return;
        }
        _type = MaterialType.Component;
        ZalviTix.NetRequest.Send_Get_Material_Shop();
    }
    private void MaterialShopViewMaterial(object[] p)
    {
        if (bLuck)
        {
            ClientLog.Instance.Log("正在抽奖");
            return;
        }
        // The material tab has no level gate and needs no request, because RefreshMaterial builds
        // it straight from the local table.
        _type = MaterialType.Material;
        RefreshMaterial();
    }
    /// <summary>
    /// Starts the draw presentation: hides the spread effect, shows the start effect, switches both
    /// cat figures to Catstart, and sets bLuck and bLucking so Update begins counting intervalTime
    /// down while other buttons are blocked.
    /// </summary>
    public void LuckyFinish(int[] _itemids)
    {
        m_UIMaterialShopView.SpreadEffect.SetActive(false); 
        itemids = _itemids;
        bLuck = true;
        m_UIMaterialShopView.StartLuckEffect.SetActive(true);
        m_UIMaterialShopView.matleft.SetCat(CatType.Catstart);
        m_UIMaterialShopView.matRight.SetCat(CatType.Catstart);
        bLucking = true;
    }
    /// <summary>
    /// Restores the spread effect and idle cats only; bLuck and bLucking are left for Update to
    /// clear.
    /// </summary>
    public void LuckyPlayFinish()
    {
        m_UIMaterialShopView.SpreadEffect.SetActive(true); 
        m_UIMaterialShopView.matleft.SetCat(CatType.Catilde);
        m_UIMaterialShopView.matRight.SetCat(CatType.Catilde); 
    }
    public void Refresh(ZalviTix.s2c_syn_roulette_info _cSyn)
    {
        if (m_UIMaterialShopView == null)
            return;
        // Roulette data arriving after the player switched to another tab is ignored, so it cannot
        // replace the shop list.
        if (_type != MaterialType.Lucky)
        {
            return; 
        }
        m_UIMaterialShopView.SetMaterial(MaterialType.Lucky);
        m_UIMaterialShopView.shop.SetActive(false);
        m_UIMaterialShopView.Lucky.SetActive(true);
        // A null _cSyn still switches the panels to the draw view but keeps the previous m_cSyn.
        if (_cSyn != null)
        {
            m_cSyn = _cSyn;
            // A free draw hands SetButton null instead of the info object.
            if (_cSyn.isFree == 1)
                m_UIMaterialShopView.SetButton(null);
            else
                m_UIMaterialShopView.SetButton(_cSyn);
        }
 
    }
    /// <summary>
    /// Each call subtracts the frame's Time.deltaTime from intervalTime while bLucking is set;
    /// starting from 5 seconds at 60 frames per second, the rewards appear after about 300 calls.
    /// </summary>
    public void Update()
    {
        if (bLucking == true)
        {
            intervalTime -= Time.deltaTime;
            if (intervalTime <= 0)
            {
                // bLuck is released here, as the rewards are built, so the buttons unlock when the
                // reward panel opens.
                bLuck = false;
                List<attleAwardData> _List = new List<attleAwardData>();
                for (int i = 0; i < itemids.Length; i++)
                {
                    RouletteData _data = SingletonTable<RouletteDataManager>.Instance.GetItem(itemids[i]);
                    attleAwardData _attleawardData = new attleAwardData();
                    if (_data == null)
                    {
                        return;
                    }
                    // Type 1 is a gold reward and type 2 a diamond reward, each with a fixed title
                    // and sprite and the roulette row's itemcount; any other type is a material
                    // whose icon comes from MaterialDataManager through the row's itemid.
                    if (_data.type == 1)
                    {
                        _attleawardData.titlename = "金币";
                        _attleawardData.spritename = "5";
                        _attleawardData.num = _data.itemcount;
                        UmengAnalytics.GetGold("幸运抽奖获得金币", _attleawardData.num);
                        UmengAnalytics.SetLuckydrawGoldOutput(_attleawardData.titlename, _attleawardData.num, _attleawardData.num, 1);
                        UmengAnalytics.SetLuckydrawGoodsOutput("金币",
                        _attleawardData.num, 1);
                    }
                    else if (_data.type == 2)
                    {
                        _attleawardData.titlename = "钻石";
                        _attleawardData.spritename = "4";
                        _attleawardData.num = _data.itemcount; 
                        UmengAnalytics.GetGem("幸运抽奖获得钻石", _attleawardData.num);
                        UmengAnalytics.SetLuckydrawGemOutput(_attleawardData.titlename, _attleawardData.num, 1, "幸运抽奖");
                        UmengAnalytics.SetLuckydrawGoodsOutput("钻石",_attleawardData.num,  1);
                    }
                    else
                    {
                        MaterialData _materialData = SingletonTable<MaterialDataManager>.Instance.GetItem(_data.itemid);
                        // A missing material is logged, and the entry is still added to the list
                        // with its fields unset.
                        if (_materialData==null)
                        {
                            ClientLog.Instance.Log("LuckyItem _materialData is null");
                        }
                        else
                        {
                            _attleawardData.titlename = _data.name;
                            _attleawardData.spritename = _materialData.icon;
                            _attleawardData.num = _data.itemcount;
                            UmengAnalytics.SetLuckydrawGoodsOutput(_data.name,_attleawardData.num,  1);
                            UmengAnalytics.SetOthermaterial("幸运抽奖", _data.name, _attleawardData.num);
                        }
                    }
                    _List.Add(_attleawardData);
                }
                // After the panel opens, the start effect is hidden and intervalTime goes back to
                // effect_time, so the next draw waits the same length.
                UISingleton<BattleRewardCtrl>.Instance.OpenLuckyReward(_List);
                m_UIMaterialShopView.StartLuckEffect.SetActive(false);
                bLucking = false;
                intervalTime = effect_time;
            }
        }
    }
    private void MaterialShopViewStartluck(object[] p)
    {
        if (bLuck)
        {
            ClientLog.Instance.Log("正在抽奖");
            return;
        }
        // A free draw is sent at once with no balance check.
        if (m_cSyn.isFree == 1)
        {
            ZalviTix.NetRequest.Send_Routelle();
        }
        else
        {
            // The cost row key is the draw count plus one, so after 2 draws the row keyed 3 is
            // used; when no such row exists, the lookup falls back to the key equal to the table
            // length minus one.
            RouletteCostData _costData = SingletonTable<RouletteCostDataManager>.Instance.GetItem(m_cSyn.rouletteNum + 1);
            if (_costData == null)
            {
                RouletteCostData[] _costDatas = SingletonTable<RouletteCostDataManager>.Instance.GetAllItem();
                _costData = SingletonTable<RouletteCostDataManager>.Instance.GetItem(_costDatas.Length - 1);
            }
            // Cost type 0 is paid in gold and any other type in diamonds; a short balance opens
            // the prompt box set with (1, 0) for gold or (0, 0) for diamonds and sends nothing.
            if (_costData.type == 0)
            {
                if (CoreGame.Instance.ClientPlayerInstance.gold < _costData.cost)
                {
                    UISingleton<PromptboxCtrl>.Instance.SetData(1, 0);
                    UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
                }
                else
                {
                    // Analytics is recorded before the request is sent, so it is logged before the
                    // draw result is known.
                    UmengAnalytics.SetGoldConsume("幸运抽奖", _costData.cost, 1);
                    ZalviTix.NetRequest.Send_Routelle();
                }
            }
            else
            {
                if (CoreGame.Instance.ClientPlayerInstance.diamond < _costData.cost)
                {
                    UISingleton<PromptboxCtrl>.Instance.SetData(0, 0);
                    UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
                }
                else
                {
                    UmengAnalytics.SetGemConsume("幸运抽奖", _costData.cost, 1);
                    UmengAnalytics.Buy("幸运抽奖",1, _costData.cost);
                    ZalviTix.NetRequest.Send_Routelle();
                }
            }
        }
    }
    private void MaterialShopViewRefresh(object[] p)
    {
        // The refresh is always checked against the diamond balance with m_costData.cost, and
        // unlike the other handlers it does not look at bLuck.
        if (CoreGame.Instance.ClientPlayerInstance.diamond < m_costData.cost)
        {
            UISingleton<PromptboxCtrl>.Instance.SetData(0, 0);
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
            return;
        }
        UmengAnalytics.Buy("刷新组件商城", 1, m_costData.cost);
        UmengAnalytics.SetGemConsume("刷新组件商城", m_costData.cost, 1);
        ZalviTix.NetRequest.Send_Refresh_Material_Shop();
    }

    /// <summary>
    /// Stores the tab first. If no view is loaded, the window is only opened and the tab is filled
    /// later by initData inside GetUIWindowViewBase once the view is handed in; otherwise initData
    /// refills the open window right away.
    /// </summary>
    public void OpenMaterial(MaterialType type)
    {
        _type = type;
        if (m_UIMaterialShopView == null)
        {
           
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIMaterialShopView);
        }
        else
        {
            initData();
        }
    }
    /// <summary>
    /// The material tab fills synchronously, while component and lucky only send a request and fill
    /// later in RefreshComponent or Refresh; SetMaterial(_type) runs in every case, so the view's
    /// tab state switches at once.
    /// </summary>
    private void initData()
    {
        if (_type == MaterialType.Material)
        {
            RefreshMaterial();
        }
        else if (_type == MaterialType.Component)
        {
            ZalviTix.NetRequest.Send_Get_Material_Shop();
        }
        else if (_type == MaterialType.Lucky)
        {
            ZalviTix.NetRequest.Send_Get_Routelle_Info();
        }
        m_UIMaterialShopView.SetMaterial(_type);
    }
    public void OpenView(UIASSETS_ID type)
    {
        // Passes GetUIWindowViewBase as the callback that receives the loaded window object.
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }
    void GetUIWindowViewBase(GameObject obj)
    {
        // Takes the UIMaterialShopView component from the loaded object, then fills the current
        // tab and sets both red dots from GlobalFunc._redState.
        m_UIMaterialShopView = obj.GetComponent<UIMaterialShopView>();
        m_UIMaterialShopView.OnDeblocking();
        initData();
        // Bit 64 (0x40) drives the lucky dot and bit 512 (0x200) the component dot; for example a
        // state of 576 sets both, and the level gates in the setters can still hide them.
        if ((GlobalFunc._redState & 64) != 0)
        {
            SetLuckyRedDot(true);
        }
        else {
            SetLuckyRedDot(false);         
        }
        if ((GlobalFunc._redState & 512) != 0)
        {
            SetComponentRedDot(true);
        }
        else {
            SetComponentRedDot(false);         
        }
    }
    public void RefreshMaterial()
    {
        if (m_UIMaterialShopView == null)
            return;
        if (_type != MaterialType.Material)
        {
            return;
        }
        m_UIMaterialShopView.shop.SetActive(true);
        m_UIMaterialShopView.Lucky.SetActive(false);
        m_UIMaterialShopView.SetMaterial(MaterialType.Material);
        // Every material whose type is not 1 is listed, in table order.
        MaterialData[] _materialDatas = SingletonTable<MaterialDataManager>.Instance.GetAllItem();
        List<MaterialData> _List = new List<MaterialData>();
        for (int i = 0; i < _materialDatas.Length; i++)
        {
            if (_materialDatas[i].type != 1)
            {
                _List.Add(_materialDatas[i]);
            }
        }

        // Slots are filled up to the smaller of the list and slot counts: with 7 materials and 10
        // slots, slots 0 to 6 are filled and 7 to 9 hidden; with 12 materials only the first 10
        // appear.
        if (_List.Count >= m_UIMaterialShopView.MaterialShopItemList.Count)
        {
            for (int i = 0; i < m_UIMaterialShopView.MaterialShopItemList.Count; i++)
            {
                m_UIMaterialShopView.MaterialShopItemList[i].gameObject.SetActive(true);
                m_UIMaterialShopView.MaterialShopItemList[i].Init(_List[i]);
            }
        }
        else
        {
            for (int i = 0; i < _List.Count; i++)
            {
                m_UIMaterialShopView.MaterialShopItemList[i].gameObject.SetActive(true);
                m_UIMaterialShopView.MaterialShopItemList[i].Init(_List[i]);
            }
            for (int i = _List.Count; i < m_UIMaterialShopView.MaterialShopItemList.Count; i++)
            {
                m_UIMaterialShopView.MaterialShopItemList[i].gameObject.SetActive(false);
            }
        }
    }
    public void RefreshComponent(ZalviTix.s2c_syn_material_shop _cSyn)
    {
        if (m_UIMaterialShopView == null || _cSyn == null || _cSyn.items == null)
            return;
        if (_type != MaterialType.Component)
        {
            return;
        }
        m_UIMaterialShopView.shop.SetActive(true);
        m_UIMaterialShopView.Lucky.SetActive(false);
        m_UIMaterialShopView.SetMaterial(MaterialType.Component);
        // The refresh price row is keyed by refreshNum + 1, so after one refresh the row keyed 2
        // prices the next; past the table end it falls back to the key equal to the table length.
        RefreshCostData _costData = SingletonTable<RefreshCostDataManager>.Instance.GetItem(_cSyn.refreshNum + 1);
        if (_costData == null)
        {
            RefreshCostData[] _costDatas = SingletonTable<RefreshCostDataManager>.Instance.GetAllItem();
            _costData = SingletonTable<RefreshCostDataManager>.Instance.GetItem(_costDatas.Length);
        }
        m_costData = _costData;
        // The countdown end is the local clock plus refreshTime seconds, so 3600 gives one hour
        // from now.
        m_UIMaterialShopView.StartTime(DateTime.Now.AddSeconds(_cSyn.refreshTime));
        // A zero cost shows the free label with no price text or sprite; otherwise the view shows
        // the price with the same sprite name MaterialShopItem uses for non-gold prices.
        if (_costData.cost == 0)
        {
            m_UIMaterialShopView.Setls_refreshprice(null);
            m_UIMaterialShopView.Setsp_refreshsprite(null);
            m_UIMaterialShopView.Setlb_Free(true);
        }
        else
        {
            m_UIMaterialShopView.Setlb_Free(false);
            m_UIMaterialShopView.Setls_refreshprice(_costData.cost.ToString());
            m_UIMaterialShopView.Setsp_refreshsprite("zhuangshi01");
        }

        // Same slot filling as RefreshMaterial, but each slot gets the synced item and no
        // MaterialData.
        if (_cSyn.items.Length >= m_UIMaterialShopView.MaterialShopItemList.Count)
        {
            for (int i = 0; i < m_UIMaterialShopView.MaterialShopItemList.Count; i++)
            {
                m_UIMaterialShopView.MaterialShopItemList[i].gameObject.SetActive(true);
                m_UIMaterialShopView.MaterialShopItemList[i].Init(null, _cSyn.items[i]);
            }
        }
        else
        {
            for (int i = 0; i < _cSyn.items.Length; i++)
            {
                m_UIMaterialShopView.MaterialShopItemList[i].gameObject.SetActive(true);
                m_UIMaterialShopView.MaterialShopItemList[i].Init(null,_cSyn.items[i]);
            }
            for (int i = _cSyn.items.Length; i < m_UIMaterialShopView.MaterialShopItemList.Count; i++)
            {
                m_UIMaterialShopView.MaterialShopItemList[i].gameObject.SetActive(false);
            }
        }
    }
}
