/*
 * Runs the parts shop screen. Button events from the view reach handlers that the constructor
 * registers and Dispose removes. OpenView opens the window, and its callback loads the row prefabs
 * and asks the server for cars and fittings. MyCar and PartsShopRefresh take the replies. Fittings
 * are cached in two maps keyed first by PartsType and then by fitting id: one for owned fittings
 * and one for the on-sale catalogue. ismeParts picks which map Receive draws into a reused pool of
 * PartsShopItem rows. Destroy sets most collections to null, so OpenView must run again before the
 * screen is used.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalviTix;
using System.Linq;
using DG.Tweening;

/// <summary>
/// Singleton controller that holds all state for the shop screen between opening and Destroy; one
/// instance serves every open of the window.
/// </summary>
public class PartsShopCtrl : UISingleton<PartsShopCtrl>, ISystemCtrl
{
    public UIPartsShopView m_UIPartsShopView;
    /// <summary>
    /// True when the owned-fittings map (stMyFittingDic) feeds the list, false when the on-sale
    /// catalogue (AllstMyFittingDic) does; ButtonClick branches on it.
    /// </summary>
    private bool ismeParts = false;//是否是我的装饰
    /// <summary>
    /// Category that ButtonClick and the car arrows redraw with; each category handler updates it
    /// only after drawing the new category.
    /// </summary>
    private PartsType currPartsType = PartsType.newtype;//初始界面装饰分类按钮选择为new分类
    public PartsShopCarModeCtrl m_PartsShopCarModeCtrl;//中间车展示控制器
    
    /// <summary>
    /// Prefab for the car carousel items, loaded in GetUIWindowViewBase and instantiated by MyCar;
    /// Destroy frees the resource by the name in the next field.
    /// </summary>
    private Object _PartsShopCarItem;//装饰界面CarItem
    private string _PartsShopCarItemName = "PartsShopCarItem";
    /// <summary>
    /// Prefab for list rows; Receive reloads it if it is null before instantiating extra rows.
    /// </summary>
    private Object _PartsShopItem;//装饰界面
    private string _PartsShopItemName = "PartsShopItem";
    
    public stMyCar currstMyCar;//当前展示车辆
    /// <summary>
    /// Index of currstMyCar within the list built from stMyCarDic.Values; the left and right
    /// handlers step it by one inside the bounds of that list.
    /// </summary>
    public int currMyCarCount;//当前车辆在列表中的位置
    
    /// <summary>
    /// Maps fitting id to the row now showing it; Receive rebuilds it on every draw, and other
    /// methods use it to find a row to redraw or stop.
    /// </summary>
    public Dictionary<int, PartsShopItem> PartsShopItemDic = new Dictionary<int, PartsShopItem>();//UI界面ITEM可操作表
    public Dictionary<int, stMyFitting> PartsShopItemData = new Dictionary<int, stMyFitting>();//UI界面ITEM数据源
    /// <summary>
    /// Maps fitting type to the fitting id being tried on, so at most one try-on exists per type.
    /// </summary>
    public Dictionary<int, int> TryOnDic = new Dictionary<int, int>();//试穿UI保存字典
    
    
    public List<PartsShopItem> PartsShopItemLists = new List<PartsShopItem>();//UI界面ITEM生成列表
    public List<PartsShopCarItem> PartsShopCarItemList = new List<PartsShopCarItem>();//UI界面CARITEM生成列表

    public Dictionary<int, stMyCar> stMyCarDic = new Dictionary<int, stMyCar>();//车辆信息数据  

    /// <summary>
    /// Owned fittings grouped by category, filled by RefreshData; a fitting flagged new in the
    /// table also appears under PartsType.newtype.
    /// </summary>
    public Dictionary<PartsType, Dictionary<int, stMyFitting>> stMyFittingDic = new Dictionary<PartsType, Dictionary<int, stMyFitting>>();//我的装饰
    /// <summary>
    /// On-sale fittings built from the fitting table by AllPartsData, with the same extra newtype
    /// bucket.
    /// </summary>
    public Dictionary<PartsType, Dictionary<int, stMyFitting>> AllstMyFittingDic = new Dictionary<PartsType, Dictionary<int, stMyFitting>>();//所有可购买装饰

    /// <summary>
    /// Snapshot array of the dictionary values last passed to Receive.
    /// </summary>
    private stMyFitting[] msgss = null;//缓存数据
    public PartsShopCtrl()
    {
        // Handlers are bound at construction, so button events route here even before OpenView;
        // Dispose must remove each one by the same event name.
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIPartsShopView_Btn_meCatpark", UIPartsShopViewMeCarPark);//我的停车场
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIPartsShopView_Btn_PartsShop", UIPartsShopViewPartsShop);//装饰商店
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIPartsShopView_Btn_new", UIPartsShopViewNew);//最新
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIPartsShopView_Btn_Engine", UIPartsShopViewEngine);//引擎
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIPartsShopView_Btn_Character", UIPartsShopViewCharacter);//角色
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIPartsShopView_Btn_Balloon", UIPartsShopViewBalloon);//氮气
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIPartsShopView_Btn_Accelerate", UIPartsShopViewAccelerate);//加速
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIPartsShopView_Btn_Decorate", UIPartsShopViewDecorate);//装饰

        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIPartsShopView_Btn_Refresh", UIPartsShopViewRefresh);//刷新

        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIPartsShopView_Btn_Left", UIPartsShopViewLeft);//左
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIPartsShopView_Btn_Right", UIPartsShopViewRight);//右

        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIPartsShopView_Btn_Headdress", UIPartsShopViewHeaddress);//角色
    }
  
    #region UI
    /// <summary>
    /// 添加创建UI界面
    /// </summary>
    /// <param name="type">参数列表(装饰界面结构体)</param>
    public void OpenView(UIASSETS_ID type)
    {
        // Destroy sets these collections to null, so each is rebuilt here before a fresh open;
        // stMyCarDic and TryOnDic are not nulled by Destroy and are left alone.
        if (PartsShopItemDic == null)
        {
            PartsShopItemDic = new Dictionary<int, PartsShopItem>();
        }
        if (PartsShopItemLists == null)
        {
            PartsShopItemLists = new List<PartsShopItem>();
        }
        if (PartsShopCarItemList == null)
        {
            PartsShopCarItemList = new List<PartsShopCarItem>();
        }
        if (PartsShopItemData == null)
        {
            PartsShopItemData = new Dictionary<int, stMyFitting>();
        }
        if (stMyFittingDic == null)
        {
            stMyFittingDic = new Dictionary<PartsType, Dictionary<int, stMyFitting>>();
        }
        if (AllstMyFittingDic == null)
        {
            AllstMyFittingDic = new Dictionary<PartsType, Dictionary<int, stMyFitting>>();
        }
        // Each open starts in shop mode on the new category, whatever the previous session left
        // behind.
        ismeParts = false;
        
        currPartsType = PartsType.newtype;
        // The view object is only available in GetUIWindowViewBase, which this passes as the
        // callback.
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }
    //装饰界面回调
    public void GetUIWindowViewBase(GameObject obj)
    {
        // m_UIPartsShopView must be set before the network replies arrive, because MyCar,
        // PartsShopRefresh and Receive all return early while it is null.
        m_UIPartsShopView = obj.GetComponent<UIPartsShopView>();
        //装饰界面CarItem
        _PartsShopCarItem = ResourceManager.LoadResource(ResourceManager.ResourceType.ResourceType_UI, _PartsShopCarItemName);
        //装饰界面
        _PartsShopItem = ResourceManager.LoadResource(ResourceManager.ResourceType.ResourceType_UI, _PartsShopItemName);

        //发送请求，请求车辆信息
        NetRequest.Send_GetMecar_Msg();
        //请求装饰数据
        NetRequest.Send_Get_Car_Fitting();
        // Puts the view buttons into shop mode to match ismeParts being false.
        m_UIPartsShopView.SetBtn(false);

    }
    /// <summary>
    /// 装饰界面主动刷新
    /// </summary>
    public void Update()
    {
        // Forwards the per-frame update to the car model controller, which exists only after a car
        // has been chosen.
        if (m_PartsShopCarModeCtrl!=null)
        {
            m_PartsShopCarModeCtrl.Update();
        }
    }
    /// <summary>
    /// 卸载Dispatch消息
    /// </summary>
    public override void Dispose()
    {
        // Each RemoveEventListener pairs with an AddEventLisntener in the constructor; a name that
        // doesn't match would leave its handler registered.
        base.Dispose();

        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIPartsShopView_Btn_meCatpark", UIPartsShopViewMeCarPark);//我的停车场
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIPartsShopView_Btn_PartsShop", UIPartsShopViewPartsShop);//装饰商店
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIPartsShopView_Btn_new", UIPartsShopViewNew);//最新
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIPartsShopView_Btn_Engine", UIPartsShopViewEngine);//引擎
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIPartsShopView_Btn_Character", UIPartsShopViewCharacter);//角色
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIPartsShopView_Btn_Balloon", UIPartsShopViewBalloon);//氮气
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIPartsShopView_Btn_Accelerate", UIPartsShopViewAccelerate);//加速
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIPartsShopView_Btn_Decorate", UIPartsShopViewDecorate);//装饰
        
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIPartsShopView_Btn_Refresh", UIPartsShopViewRefresh);//刷新

        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIPartsShopView_Btn_Left", UIPartsShopViewLeft);//左
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIPartsShopView_Btn_Right", UIPartsShopViewRight);//右

        
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIPartsShopView_Btn_Headdress", UIPartsShopViewHeaddress);//角色
    }
    /// <summary>
    /// 关闭界面 清除数据
    /// </summary>
    public void Destroy()
    {
        // Runs first because it reads PartsShopItemDic to stop try-on rows, and that dictionary is
        // set to null below.
        ExitTryOn();
        //摧毁ITEM
        if (PartsShopItemDic != null || PartsShopItemLists != null)
        {
            // Row GameObjects are destroyed here and nowhere else; Receive only hides rows it does
            // not need.
            for (int i = 0; i < PartsShopItemLists.Count; i++)
            {
                Object.Destroy(PartsShopItemLists[i].gameObject);
            }
            PartsShopItemLists.Clear();
            PartsShopItemLists = null;
            PartsShopItemDic.Clear();
            PartsShopItemDic = null;
        }
        //摧毁ITEM
        if (PartsShopCarItemList != null)
        {
            for (int i = 0; i < PartsShopCarItemList.Count; i++)
            {
                Object.Destroy(PartsShopCarItemList[i].gameObject);
            }
            PartsShopCarItemList.Clear();
            PartsShopCarItemList = null;
        }
        //清除装饰数据
        PartsShopItemData.Clear();
        PartsShopItemData = null;
        //清除我的停车场装饰
        stMyFittingDic.Clear();
        stMyFittingDic = null;
        //清除所有可购买装饰
        AllstMyFittingDic.Clear();
        AllstMyFittingDic = null;

        //清除资源
        ResourceManager.DeleteResource(_PartsShopCarItemName);
        ResourceManager.DeleteResource(_PartsShopItemName);

        //清除模型
        m_PartsShopCarModeCtrl = null;
    }
    /// <summary>
    /// 显示装饰
    /// </summary>
    /// <param name="msgs"></param>
    public void Receive(stMyFitting[] msgs)
    {
        // Draws the given fittings into the pooled rows. A null array hides every row. Otherwise
        // rows are reused in order, spare rows are hidden and missing rows are created.
        if (m_UIPartsShopView == null)
            return;
        if (msgs != null)
        {
            // The id-to-row map is rebuilt from scratch, so rows left over from the previous
            // category can no longer be reached by id.
            if (PartsShopItemDic != null)
            {
                PartsShopItemDic.Clear();
                PartsShopItemDic = null;

                PartsShopItemDic = new Dictionary<int, PartsShopItem>();
            }
            //重置Grid位置
            m_UIPartsShopView.m_UIScrollView.ResetPosition();
            //如果传进来的列表正好等于界面列表
            if (msgs.Length == PartsShopItemLists.Count)
            {
                for (int i = 0; i < PartsShopItemLists.Count; i++)
                {
                    //打开列表显示
                    PartsShopItemLists[i].gameObject.SetActive(true);
                    //初始化数据
                    PartsShopItemLists[i].Init(msgs[i], ismeParts);
                    //添加可操作列表
                    UpdatePartsShopItemDic(msgs[i], PartsShopItemLists[i]);
                    // Each row is named after its fitting id, so the row names change whenever the
                    // list is redrawn.
                    PartsShopItemLists[i].name = msgs[i].id.ToString();
                }
            }
            //如果传进来的列表小于界面列表
            else if (msgs.Length < PartsShopItemLists.Count)
            {
                for (int i = 0; i < msgs.Length; i++)
                {
                    PartsShopItemLists[i].gameObject.SetActive(true);
                    PartsShopItemLists[i].Init(msgs[i], ismeParts);
                    UpdatePartsShopItemDic(msgs[i], PartsShopItemLists[i]);
                    PartsShopItemLists[i].name = msgs[i].id.ToString();
                }
                for (int i = msgs.Length; i < PartsShopItemLists.Count; i++)
                {
                    PartsShopItemLists[i].gameObject.SetActive(false);
                }
            }
            //如果传进来的列表大于界面列表
            else if (msgs.Length > PartsShopItemLists.Count)
            {
                for (int i = 0; i < PartsShopItemLists.Count; i++)
                {
                    PartsShopItemLists[i].gameObject.SetActive(true);
                    PartsShopItemLists[i].Init(msgs[i], ismeParts);
                    UpdatePartsShopItemDic(msgs[i], PartsShopItemLists[i]);
                    PartsShopItemLists[i].name = msgs[i].id.ToString();
                }
                // New rows are parented under the wrap content with a reset local transform, so
                // Reposition below can lay them out; they stay in the pool for later draws.
                for (int i = PartsShopItemLists.Count; i < msgs.Length; i++)
                {
                    if (_PartsShopItem == null)
                    {
                        _PartsShopItem = ResourceManager.LoadResource(ResourceManager.ResourceType.ResourceType_UI, _PartsShopItemName);
                    }
                    GameObject obj = Object.Instantiate(_PartsShopItem) as GameObject;
                    obj.transform.parent = m_UIPartsShopView.m_UIWrapContent.transform;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localRotation = Quaternion.identity;
                    obj.transform.localScale = Vector3.one;
                    obj.name = msgs[i].id.ToString();
                    PartsShopItem ss = obj.GetComponent<PartsShopItem>();
                    ss.Init(msgs[i], ismeParts);
                    PartsShopItemLists.Add(ss);
                    UpdatePartsShopItemDic(msgs[i], ss);
                }
            }
            // The guide target is the first child transform of the wrap content, taken whether
            // that child is active or not.
            if (m_UIPartsShopView.m_UIWrapContent.transform.childCount > 0)
            {
                m_UIPartsShopView.guideClickItem = m_UIPartsShopView.m_UIWrapContent.transform.GetChild(0).gameObject;
            }
            // Lays the rows out again after rows were shown, hidden or added.
            m_UIPartsShopView.m_UIWrapContent.Reposition();
        }
        else
        {
            for (int i = 0; i < PartsShopItemLists.Count; i++)
            {
                PartsShopItemLists[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Adds or replaces the entry for the fitting id; if two fittings share an id, the later row
    /// wins.
    /// </summary>
    private void UpdatePartsShopItemDic(stMyFitting _stMyFitting, PartsShopItem _item)
    {
        if (PartsShopItemDic.ContainsKey(_stMyFitting.id))
        {
            PartsShopItemDic[_stMyFitting.id] = _item;
        }
        else
        {
            PartsShopItemDic.Add(_stMyFitting.id, _item);
        }
    }
    /// <summary>
    /// 请求右侧控件
    /// </summary>
    private void UIPartsShopViewRight(object[] p)
    {
        // Moves to the next car only when index currMyCarCount + 1 exists. With 3 cars at index 1,
        // 1 + 1 + 1 = 3 <= 3, so it moves to index 2; at index 2, 4 > 3 and nothing happens.
        if (stMyCarDic.Values == null)
        {
            return;
        }
        List<stMyCar> list = stMyCarDic.Values.ToList();
        if (currMyCarCount + 1 + 1 <= list.Count)
        {
            // Try-on is cleared before the car changes, so previewed parts are not carried onto
            // the next car.
            ExitTryOn();
            //添加车辆实例
            if (m_PartsShopCarModeCtrl == null)
            {
                // The model controller is created lazily if MyCar never found the player's current
                // car.
                m_PartsShopCarModeCtrl = new PartsShopCarModeCtrl(this);
            }
            currstMyCar = list[currMyCarCount + 1];
            m_PartsShopCarModeCtrl.SetInit(currstMyCar);
            currMyCarCount = currMyCarCount + 1;
            m_UIPartsShopView.CarItemParent.ShowNext(false);//false向右箭头
            // Redraws the current category after the car changes.
            ButtonClick(currPartsType);
        }
      
    }
    /// <summary>
    /// 请求左侧控件
    /// </summary>
    private void UIPartsShopViewLeft(object[] p)
    {
        if (stMyCarDic.Values == null)
        {
            return;
        }
        //当点击左侧控件,右侧车辆减一
        if (currMyCarCount - 1 >= 0)
        {
            List<stMyCar> list = stMyCarDic.Values.ToList();
            if (m_PartsShopCarModeCtrl == null)
            {
                m_PartsShopCarModeCtrl = new PartsShopCarModeCtrl(this);
            }
            ExitTryOn();
            currstMyCar = list[currMyCarCount - 1];
            m_PartsShopCarModeCtrl.SetInit(currstMyCar);
            currMyCarCount = currMyCarCount - 1;
            m_UIPartsShopView.CarItemParent.ShowNext(true);//true向左
            ButtonClick(currPartsType);
        }
       
    }
    /// <summary>
    /// 只刷新模型
    /// </summary>
    /// <param name="p"></param>
    private void UIPartsShopViewRefresh(object[] p)
    {
        // Clears try-on and reloads the current car's model; the list is not redrawn.
        // m_PartsShopCarModeCtrl must already exist.
        ExitTryOn();
        m_PartsShopCarModeCtrl.Refresh(currstMyCar);
    }

    #region 业务

    /// <summary>
    /// 取消TryOn按钮状态
    /// </summary>
    private void ExitTryOn()
    {
        // Values are fitting ids. Each one still shown in the list gets StopTryOn; ids no longer
        // on screen are just dropped when the dictionary is cleared.
        List<int> tryonlist = UISingleton<PartsShopCtrl>.Instance.TryOnDic.Values.ToList();
        for (int i = 0; i < tryonlist.Count; i++)
        {
            if (PartsShopItemDic.ContainsKey(tryonlist[i]))
            {
                PartsShopItemDic[tryonlist[i]].StopTryOn();
            }
        }
        TryOnDic.Clear();
    }
    /// <summary>
    /// 商店按钮
    /// </summary>
    /// <param name="p"></param>
    private void UIPartsShopViewPartsShop(object[] p)
    {
        // Switches to shop mode and redraws the current category from the catalogue; a category
        // with no entries hides every row.
        m_UIPartsShopView.SetBtn(false);
        ismeParts = false;
        Dictionary<int, stMyFitting> mingDic = GetAllFittings(currPartsType);
        if (mingDic == null)
        {
            Receive(null);
        }
        else
        {
            msgss = mingDic.Values.ToArray();
            Receive(msgss);
        }
        // Reloads the model for the current car and then clears try-on, so previewed parts leave
        // the model; m_PartsShopCarModeCtrl must already exist.
        m_PartsShopCarModeCtrl.SetInit(currstMyCar);
        ExitTryOn();
    }
    /// <summary>
    /// 我的停车场按钮
    /// </summary>
    /// <param name="p"></param>
    private void UIPartsShopViewMeCarPark(object[] p)
    {
        // Switches to owned mode and redraws the current category from the owned map; both
        // branches below look up the same category.
        m_UIPartsShopView.SetBtn(true);
        ismeParts = true;
        Dictionary<int, stMyFitting> mingDic = null;
        if (currPartsType == PartsType.newtype)
        {
            mingDic = GetMyFitting(currPartsType);
        }
        else
        {
            mingDic = GetMyFitting(currPartsType);
        }
      
        if (mingDic == null)
        {
            Receive(null);
        }
        else
        {
            msgss = mingDic.Values.ToArray();
            Receive(msgss);
        }
        m_PartsShopCarModeCtrl.SetInit(currstMyCar);
        ExitTryOn();
    }
    /// <summary>
    /// 加速按钮
    /// </summary>
    /// <param name="p"></param>
    private void UIPartsShopViewAccelerate(object[] p)
    {
        // A click on the category already shown does nothing. Otherwise the list is drawn for the
        // new type, and then currPartsType records it. The other category handlers follow the same
        // pattern.
        if (currPartsType == PartsType.Accelerate)
        {
            return;
        }
        ButtonClick(PartsType.Accelerate);
        currPartsType = PartsType.Accelerate;
    }
    /// <summary>
    /// 装饰按钮
    /// </summary>
    /// <param name="p"></param>
    private void UIPartsShopViewDecorate(object[] p)
    {
        if (currPartsType == PartsType.Decorate)
        {
            return;
        }
        ButtonClick(PartsType.Decorate);
        currPartsType = PartsType.Decorate;
    }
    /// <summary>
    /// 氮气按钮
    /// </summary>
    /// <param name="p"></param>
    private void UIPartsShopViewBalloon(object[] p)
    {
        if (currPartsType == PartsType.Balloon)
        {
            return;
        }
        ButtonClick(PartsType.Balloon);
        currPartsType = PartsType.Balloon;
    }
    /// <summary>
    /// 角色按钮
    /// </summary>
    /// <param name="p"></param>
    private void UIPartsShopViewCharacter(object[] p)
    {
        if (currPartsType == PartsType.Character)
        {
            return;
        }
        ButtonClick(PartsType.Character);
        currPartsType = PartsType.Character;
    }
    /// <summary>
    /// 引擎按钮
    /// </summary>
    /// <param name="p"></param>
    private void UIPartsShopViewEngine(object[] p)
    {
        if (currPartsType == PartsType.Engine)
        {
            return;
        }
        ButtonClick(PartsType.Engine);
        currPartsType = PartsType.Engine;
    }
    /// <summary>
    /// 新品按钮
    /// </summary>
    /// <param name="p"></param>
    private void UIPartsShopViewNew(object[] p)
    {
        if (currPartsType == PartsType.newtype)
        {
            return;
        }
        ButtonClick(PartsType.newtype);
        currPartsType = PartsType.newtype;
    }
    /// <summary>
    /// 角色装饰按钮
    /// </summary>
    /// <param name="p"></param>
    private void UIPartsShopViewHeaddress(object[] p)
    {
        if (currPartsType == PartsType.Headdress)
        {
            return;
        }
        ButtonClick(PartsType.Headdress);
        currPartsType = PartsType.Headdress;
    }
    /// <summary>
    /// 装饰界面几个按钮公共点击方法
    /// </summary>
    /// <param name="_type"></param>
    private void ButtonClick(PartsType _type)
    {
        // Picks the owned or catalogue map by ismeParts; a category with no bucket passes null to
        // Receive, which hides all rows.
        if (ismeParts)
        {
            Dictionary<int, stMyFitting> mingDic = GetMyFitting(_type);
            if (mingDic == null)
            {
                //介绍界面展示滞空
                Receive(null);
            }
            else
            {
                // ToArray takes a snapshot, so later changes to the cached dictionary don't affect
                // the rows until the next redraw.
                msgss = mingDic.Values.ToArray();
                //介绍界面展示
                Receive(msgss);
            }
        }
        else
        {
            Dictionary<int, stMyFitting> mingDic = GetAllFittings(_type);

            if (mingDic == null)
            {
                //介绍界面展示滞空
                Receive(null);
            }
            else
            {
                msgss = mingDic.Values.ToArray();
                //介绍界面展示
                Receive(msgss);
            }
        }
    }
    /// <summary>
    /// 通知item关闭和开启buy，取消和开启碰撞器
    /// </summary>
    /// <param name="benabled"></param>
    public void SetBtnBuyBoxCollider(bool benabled)
    {
        // Forwards the enable flag to the guide row's PartsShopItem, and returns without doing
        // anything if the view, the guide row or its component is missing.
        if (m_UIPartsShopView == null)
        {
            return;
        }
        if (m_UIPartsShopView.guideClickItem == null)
        {
            return;
        }
        if (m_UIPartsShopView.guideClickItem.GetComponent<PartsShopItem>() == null)
        {
            return;
        }
        m_UIPartsShopView.guideClickItem.GetComponent<PartsShopItem>().SetBtnBuyBoxCollider(benabled);
    }
    #endregion  
    #endregion

    #region 网络
    /// <summary>
    /// 显示我的车辆 默认展示第一个车，并初始化列表
    /// </summary>
    /// <param name="_cSyn"></param>
    public void MyCar(stMyCar[] _cSyn)
    {
        // Builds the car carousel from the server's car list. The view must already exist, and a
        // null list leaves the carousel untouched.
        if (m_UIPartsShopView == null)
        {
            return;
        }
        if (_cSyn == null)
        {
          
            return;
        }
        // The car dictionary is replaced on every reply, while PartsShopCarItemList keeps the
        // items it already holds.
        if (stMyCarDic != null)
        {
            stMyCarDic.Clear();
            stMyCarDic = null;
        }
        stMyCarDic = new Dictionary<int, stMyCar>();

        //生成前偏移
        GameObject gobj = Object.Instantiate(_PartsShopCarItem) as GameObject;
        gobj.transform.parent = m_UIPartsShopView.CarItemParent.transform;
        gobj.transform.localPosition = Vector3.zero;
        gobj.transform.localRotation = Quaternion.identity;
        gobj.transform.localScale = Vector3.one;
        gobj.name = "objStart";
        PartsShopCarItem _objStart = gobj.GetComponent<PartsShopCarItem>();
        PartsShopCarItemList.Add(_objStart);
        _objStart.Init(null, true);//不会刷新


        for (int i = 0; i < _cSyn.Length; i++)
        {
            // Only the car whose carid matches the player's current car sets the starting car. If
            // none matches, currstMyCar and the model stay as they were.
            if (CoreGame.Instance.ClientPlayerInstance.carID == _cSyn[i].carid)
            {
                // The view index is shifted by one for the leading placeholder. The player's car
                // at array index 2 gives currMyCarCount 2 and curShowIndex 3.
                m_UIPartsShopView.CarItemParent.curShowIndex = i + 1;//第一个车偏移
                currstMyCar = _cSyn[i];
                currMyCarCount = i;//当前第一个车所处于Dic中第几个
                if (m_PartsShopCarModeCtrl == null)
                {
                    //添加车辆实例
                    m_PartsShopCarModeCtrl = new PartsShopCarModeCtrl(this);
                }
                m_PartsShopCarModeCtrl.SetInit(currstMyCar);
            }
            //创建Item
            GameObject obj = Object.Instantiate(_PartsShopCarItem) as GameObject;
            obj.transform.parent = m_UIPartsShopView.CarItemParent.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
            // Real car items are named 1..n in the order the server sent them.
            obj.name = (i + 1).ToString();
            PartsShopCarItem ss = obj.GetComponent<PartsShopCarItem>();
            ss.Init(_cSyn[i], false);
            PartsShopCarItemList.Add(ss);
            // A repeated carid replaces the earlier dictionary entry but still gets its own
            // carousel item, so the item count can exceed the dictionary count.
            if (stMyCarDic.ContainsKey(_cSyn[i].carid))
            {
                stMyCarDic[_cSyn[i].carid] = _cSyn[i];

            }
            else
            {
                stMyCarDic.Add(_cSyn[i].carid, _cSyn[i]);
            }
        }
        //生成后偏移
        GameObject gobjs = Object.Instantiate(_PartsShopCarItem) as GameObject;
        gobjs.transform.parent = m_UIPartsShopView.CarItemParent.transform;
        gobjs.transform.localPosition = Vector3.zero;
        gobjs.transform.localRotation = Quaternion.identity;
        gobjs.transform.localScale = Vector3.one;
        gobjs.name = "objLast";
        PartsShopCarItem _objLast = gobjs.GetComponent<PartsShopCarItem>();
        _objLast.Init(null, true);//不会刷新
        PartsShopCarItemList.Add(_objLast);
        // Called after every item, placeholders included, has been added, so the carousel starts
        // with the full set.
        m_UIPartsShopView.CarItemParent.Init();
    }
    #region 商品数据操作

    /// <summary>
    /// 车辆商店数据缓存
    /// </summary>
    /// <param name="stMyFittingList"></param>
    public void PartsShopRefresh(stMyFitting[] stMyFittingList)
    {
        // Handles the fitting list reply. Owned fittings are merged into stMyFittingDic, the
        // catalogue is rebuilt from the table, and the current category is redrawn in whichever
        // mode is active.
        if (m_UIPartsShopView == null)
        {
            return;
        }
        if (stMyFittingList != null)
        {
            for (int i = 0; i < stMyFittingList.Length; i++)
            {
                RefreshData(stMyFittingList[i]);
            }
        }
        AllParts();
        ButtonClick(currPartsType);
    }
    #region 试穿

    /// <summary>
    ///  试穿 穿上
    /// </summary>
    /// <param name="resid"></param>
    public void ResetTryOn(int resid, PartsShopItem _Item)
    {
        // Previews fitting resid on the model. A fitting of a type already being tried on replaces
        // the previous one, and that row's try-on is stopped.
        FittingData _fittingData = SingletonTable<FittingDataManager>.Instance.GetItem(resid);
        if (_fittingData == null)
        {
            ClientLog.Instance.Log("TryOn  _fittingData is null ");
            return;
        }
        if (TryOnDic.ContainsKey(_fittingData.type))
        {
            if (PartsShopItemDic.ContainsKey(TryOnDic[_fittingData.type]))
            {
                PartsShopItemDic[TryOnDic[_fittingData.type]].StopTryOn();
            }
            TryOnDic[_fittingData.type] = resid;
        }
        else
        {
            TryOnDic.Add(_fittingData.type, resid);
        }
        // The model equips resid first; the type-6 fitting recorded in TryOnDic is then applied
        // again after a type-1 fitting.
        m_PartsShopCarModeCtrl.Setequipment(resid);
        //特殊处理：当轮胎挂载时，另一个轮胎也会自动装载
        if (_fittingData.type == 1 && TryOnDic.ContainsKey(6))
        {
            m_PartsShopCarModeCtrl.Setequipment(TryOnDic[6]);
        }
    }
    #endregion
    /// <summary>
    /// 挂载装饰
    /// </summary>
    /// <param name="_cSyn"></param>
    public void LoadFitting(s2c_syn_load_fit _cSyn)
    {
        // Handles a server confirmation that a fitting was equipped. The steps run in order: car
        // data, then the visible row, then the owned map, then the model.
        if (_cSyn == null)
        {
            return;
        }
        //刷新车辆数据
        if (_cSyn.car != null)
        {
            UpdatecardataDic(_cSyn.car);
        }

        if (_cSyn.fit != null)
        {
            if (PartsShopItemDic.ContainsKey(_cSyn.fit.id))
            {
                //刷新UI按钮样式
                PartsShopItemDic[_cSyn.fit.id].Init(_cSyn.fit, ismeParts);
            }
            RefreshData(_cSyn.fit);
            //穿戴
            m_PartsShopCarModeCtrl.Setequipment(_cSyn.fit.id);


        }
        // The analytics event uses the table name of the fitting and is sent only when the table
        // has an entry for it.
        FittingData _fittingData = _cSyn.fit != null ? SingletonTable<FittingDataManager>.Instance.GetItem(_cSyn.fit.id) : null;
        if (_fittingData != null)
        {
            UmengAnalytics.SetDecoratePartici("车辆装饰", _fittingData.name, 1);
        }
    }
    /// <summary>
    /// 拆卸装饰
    /// </summary>
    /// <param name="_cSyn"></param>
    public void UnLoadFitting(s2c_syn_unload_fit _cSyn)
    {
        // Mirror of LoadFitting for removing a fitting; the model unloads it by fitting id.
        if (_cSyn == null)
        {
            return;
        }
        if (_cSyn.car != null)
        {
            UpdatecardataDic(_cSyn.car);
        }
        if (_cSyn.fit != null)
        {
            if (PartsShopItemDic.ContainsKey(_cSyn.fit.id))
            {
                //刷新UI按钮样式
                PartsShopItemDic[_cSyn.fit.id].Init(_cSyn.fit, ismeParts);
            }
            RefreshData(_cSyn.fit);
            //脱下
            m_PartsShopCarModeCtrl.Unloadequipment(_cSyn.fit.id);
        }
    }
    /// <summary>
    /// Applies a purchase result to the owned map, replaces the catalogue entry if one exists, and
    /// redraws the row if it is on screen.
    /// </summary>
    public void BuyRefreshData(stMyFitting _stMyFitting)
    {
        RefreshData(_stMyFitting);
        UpdateAllstMyFittingDic(_stMyFitting);
        if (PartsShopItemDic.ContainsKey(_stMyFitting.id))
        {
            PartsShopItemDic[_stMyFitting.id].Init(_stMyFitting, ismeParts);
        }
    }
    /// <summary>
    /// 刷新车辆列表数据
    /// </summary>
    /// <param name="_stMyCar"></param>
    public void UpdatecardataDic(stMyCar _stMyCar)
    {
        // The current car is replaced when the carid matches; the dictionary entry is updated only
        // if that carid is already present.
        if (currstMyCar.carid == _stMyCar.carid)
        {
            currstMyCar = _stMyCar;
        }
        if (stMyCarDic.ContainsKey(_stMyCar.carid))
        {
            stMyCarDic[_stMyCar.carid] = _stMyCar;
        }
    }
    public void UpdateAllstMyFittingDic(stMyFitting _stMyFitting)
    {
        // Replaces an existing catalogue entry only; a fitting not already in its type bucket is
        // not added.
        if (AllstMyFittingDic.ContainsKey((PartsType)_stMyFitting.type) && AllstMyFittingDic[(PartsType)_stMyFitting.type].ContainsKey(_stMyFitting.id))
        {
            AllstMyFittingDic[(PartsType)_stMyFitting.type][_stMyFitting.id] = _stMyFitting;
        }
    }
    /// <summary>
    /// 获取所有在售装饰
    /// </summary>
    public void AllParts()
    {
        // Only fittings with a non-zero insale are added. Entries already present are overwritten,
        // and entries whose insale became 0 are not removed.
        FittingData[] data = SingletonTable<FittingDataManager>.Instance.GetAllItem();
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i].insale == 0)
            {
                continue;
            }
            AllPartsData(data[i]);
        }
    }
    /// <summary>
    /// 装饰数据保存
    /// </summary>
    /// <param name="_fittingData"></param>
    public void AllPartsData(FittingData _fittingData)
    {
        // Catalogue entries are built from the table with carid and deadline set to 0; the owned
        // map gets its entries from the server instead.
        stMyFitting _stMyFitting = new stMyFitting();
        _stMyFitting.id = _fittingData.id;
        _stMyFitting.type = _fittingData.type;
        _stMyFitting.carid = 0;
        _stMyFitting.deadline = 0;
        // Fittings flagged new in the table go into the newtype bucket as well as their own type
        // bucket.
        if (_fittingData.isnew == 1)
        {
            if (!AllstMyFittingDic.ContainsKey(PartsType.newtype))
            {
                AllstMyFittingDic.Add(PartsType.newtype, new Dictionary<int, stMyFitting>());
                // When the bucket is first created the entry is added here, and the check below
                // then finds it and writes the same value again.
                AllstMyFittingDic[PartsType.newtype].Add(_fittingData.id, _stMyFitting);
            }

            if (!AllstMyFittingDic[PartsType.newtype].ContainsKey(_fittingData.id))
            {
                AllstMyFittingDic[PartsType.newtype].Add(_fittingData.id, _stMyFitting);
            }
            else
            {
                AllstMyFittingDic[PartsType.newtype][_fittingData.id] = _stMyFitting;
            }
        }


        // The type bucket is keyed by casting the table's integer type to PartsType.
        if (!AllstMyFittingDic.ContainsKey((PartsType)_fittingData.type))
        {
            AllstMyFittingDic.Add((PartsType)_fittingData.type, new Dictionary<int, stMyFitting>());
        }
        if (!AllstMyFittingDic[(PartsType)_fittingData.type].ContainsKey(_fittingData.id))
        {
            AllstMyFittingDic[(PartsType)_fittingData.type].Add(_fittingData.id, _stMyFitting);
        }
        else
        {
            AllstMyFittingDic[(PartsType)_fittingData.type][_fittingData.id] = _stMyFitting;
        }

    }

    /// <summary>
    /// 刷新对应装饰数据
    /// </summary>
    /// <param name="_stMyFitting"></param>
    private void RefreshData(stMyFitting _stMyFitting)
    {
        // The newtype bucket is filled only when the table has an entry for this id with isnew
        // set. A fitting missing from the table still lands in its own type bucket.
        FittingData _fittingData = SingletonTable<FittingDataManager>.Instance.GetItem(_stMyFitting.id);
        if (_fittingData != null && _fittingData.isnew == 1)
        {
            if (stMyFittingDic.ContainsKey(PartsType.newtype))
            {
                if (stMyFittingDic[PartsType.newtype].ContainsKey(_stMyFitting.id))
                {
                    stMyFittingDic[PartsType.newtype][_stMyFitting.id] = _stMyFitting;
                }
                else
                {
                    stMyFittingDic[PartsType.newtype].Add(_stMyFitting.id, _stMyFitting);
                }
            }
            else
            {
                stMyFittingDic.Add(PartsType.newtype, new Dictionary<int, stMyFitting>());
                stMyFittingDic[PartsType.newtype].Add(_stMyFitting.id, _stMyFitting);
            }
        }

        // Adds or replaces by fitting id, creating the type bucket when needed. A repeated id
        // leaves one entry holding the latest data.
        if (stMyFittingDic.ContainsKey((PartsType)_stMyFitting.type))
        {
            if (stMyFittingDic[(PartsType)_stMyFitting.type].ContainsKey(_stMyFitting.id))
            {
                stMyFittingDic[(PartsType)_stMyFitting.type][_stMyFitting.id] = _stMyFitting;
            }
            else
            {
                stMyFittingDic[(PartsType)_stMyFitting.type].Add(_stMyFitting.id, _stMyFitting);
            }
        }
        else
        {
            stMyFittingDic.Add((PartsType)_stMyFitting.type, new Dictionary<int, stMyFitting>());
            if (stMyFittingDic[(PartsType)_stMyFitting.type].ContainsKey(_stMyFitting.id))
            {
                stMyFittingDic[(PartsType)_stMyFitting.type][_stMyFitting.id] = _stMyFitting;
            }
            else
            {
                stMyFittingDic[(PartsType)_stMyFitting.type].Add(_stMyFitting.id, _stMyFitting);
            }
        }
    }
    /// <summary>
    /// 我的装饰  stMyFittingDic
    /// </summary>
    /// <param name="_partsType"></param>
    /// <returns></returns>
    public Dictionary<int, stMyFitting> GetMyFitting(PartsType _partsType)
    {
        // Returns the cached inner dictionary itself, so changes made through it affect the owned
        // map; null means no fitting of that category was ever recorded.
        if (stMyFittingDic.ContainsKey(_partsType))
        {
            return stMyFittingDic[_partsType];
        }
        return null;
    }
    /// <summary>
    /// 装饰商城   AllstMyFittingDic
    /// </summary>
    /// <param name="_partsType"></param>
    /// <returns></returns>
    public Dictionary<int, stMyFitting> GetAllFittings(PartsType _partsType)
    {
        // Same as GetMyFitting for the catalogue; null when the table had no on-sale fitting in
        // that category.
        if (AllstMyFittingDic.ContainsKey(_partsType))
        {
            return AllstMyFittingDic[_partsType];
        }
        return null;
    }
    #endregion
    #endregion
}
