/*
 * Drives the car shop screen by splitting the shop's cars into three categories by the performance
 * value in the car attribute table, tracking which car in the current category is shown, and
 * routing button events to purchase prompts, part assembly and other windows. OpenView opens the
 * window, GetUIWindowViewBase stores the view and sends a car request, and GetMyCarInfo rebuilds
 * the lists through InitData and re-applies the remembered category. m_CarTables holds the entries
 * of the category last passed to the view or given to SetCarTables, and carIndex is a position in
 * it, so the arrows, assembly and id lookup all depend on that list matching what the view loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalviTix;

public class CarsShopCtrl : UISingleton<CarsShopCtrl>, ISystemCtrl
{
    public UICarsShopView m_UICarsShopView;
    /// <summary>
    /// Every shop item, refilled from CarShopManager on each InitData call and used to find the
    /// cars that are not owned.
    /// </summary>
    private CarShop[] m_CarDatas;
    /// <summary>
    /// Entries for the category currently shown, in the same order as the view's list, so carIndex
    /// indexes into it.
    /// </summary>
    private CarTable[] m_CarTables;
    private CarShop m_CurrCarShop;
    /// <summary>
    /// Last category picked; GetMyCarInfo re-applies it after a refresh, and none falls back to
    /// balance.
    /// </summary>
    private performance m_performance = performance.none;
    private BumperCarAttribute _currAttribute;
    /// <summary>
    /// Per-category lists built by InitData: owned cars first, largest buytime first, then unowned
    /// shop cars in shop table order.
    /// </summary>
    private List<OwnCarShop> m_PowerCarDatas = new List<OwnCarShop>();
    private List<OwnCarShop> m_BloodCarDatas = new List<OwnCarShop>();
    private List<OwnCarShop> m_BalanceCarDatas = new List<OwnCarShop>();
    /// <summary>
    /// Car id and owned flag set from outside by SetCurrCarId; CurrCarId picks the start position
    /// on a refresh and CurrHave is passed on to assembly.
    /// </summary>
    private int CurrCarId;
    private int CurrHave;
    private int carIndex = 0;
    /// <summary>
    /// Set by OnBuySucceed so the next car sync updates the bought item in place instead of
    /// resetting category and position.
    /// </summary>
    private bool bbuysucceed = false;//购买成功
    /// <summary>
    /// Registers eight button handlers on the UI dispatcher; Dispose removes the same eight under
    /// the same names, so a new button needs a line in both places.
    /// </summary>
    public CarsShopCtrl()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICarsShopView_purchasebtn", OnPurchase);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICarsShopView_carmanagebtn", OnCarManage);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICarsShopView_powerbtn", OnPowerCar);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICarsShopView_bloodbtn", OnBloodCar);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICarsShopView_balancebtn", OnBalanceCar);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICarsShopView_assemblebtn", OnAssemble);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICarsShopView_leftArrowbtn", OnLeftArrow);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICarsShopView_rightArrowbtn", OnRightArrow);
    }

    /// <summary>
    /// 向右箭头
    /// </summary>
    /// <param name="p"></param>
    private void OnRightArrow(object[] p)
    {
        // Moves one cell right and clamps to the last loaded cell; with 5 loaded and carIndex 4,
        // index 5 is clamped back to 4.
        var index = carIndex + 1;

        var count = m_UICarsShopView.GetLoadCount();
        if(index >= count -1)
        {
            index = count - 1;
        }

        UpdateCarShopIndex(index);
    }

    /// <summary>
    /// 向左箭头
    /// </summary>
    /// <param name="p"></param>
    private void OnLeftArrow(object[] p)
    {
        // Moves one cell left, stopping at 0.
        var index = carIndex - 1;

        if(index < 0)
        {
            index = 0;
        }

        UpdateCarShopIndex(index);
    }
    
    public void SetCarIndex(int index)
    {
        carIndex = index;
    }

    /// <summary>
    /// 通过Id设置下标
    /// </summary>
    /// <param name="carId"></param>
    private void SetCarIdToIndex(int carId)
    {
        // Id 0 means no car was chosen, so the view starts at the first entry.
        if(carId == 0)
        {
            carIndex = 0;
            return;
        }

        // Searches the current category's tables; if the id is not in it, carIndex keeps its old
        // value.
        for(int i = 0;i < m_CarTables.Length;i++)
        {
            if(m_CarTables[i].carId == carId)
            {
                carIndex = i;
                break;
            }
        }
    }

    /// <summary>
    /// 生成当前车辆集合
    /// </summary>
    /// <param name="_OwnCarShops"></param>
    public void SetCarTables(List<OwnCarShop> _OwnCarShops)
    {
        // Replaces the current category list without changing m_performance or the view.
        m_CarTables =  GetCarIds(_OwnCarShops);
    }

    /// <summary>
    /// 更新车辆出现位置
    /// </summary>
    /// <param name="index"></param>
    private void UpdateCarShopIndex(int index)
    {
        // Stores the index first so later handlers such as OnAssemble see the new car, then
        // computes the list offset: index 2 with a cell width of 300 gives x = -600.
        SetCarIndex(index);
        var x = -index * m_UICarsShopView.GetCellWidth();
        // Marks the drag as finished before handing over the target x through GetReceivePosition,
        // whereas UpdateCarShopPosition sets the position directly.
        m_UICarsShopView.m_DragCarModel.SetDragEnd(true);
        m_UICarsShopView.m_DragCarModel.GetReceivePosition(x);
    }

    private void UpdateCarShopPosition(int index)
    {
        // Same offset formula as UpdateCarShopIndex, but it places the model list at once without
        // touching carIndex or the drag state.
        var x = -index * m_UICarsShopView.GetCellWidth();
        m_UICarsShopView.m_DragCarModel.SetPosition(x);
    }


    /// <summary>
    /// 零件装配
    /// </summary>
    /// <param name="p"></param>
    private void OnAssemble(object[] p)
    {
        // Hands the current index, owned flag and the whole category list to the exchange
        // controller before opening its window, so that controller works on the same cars.
        UISingleton<CarExchangeCtrl>.Instance.SetData(carIndex, CurrHave, m_CarTables);
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UICarExchangeView);
    }

    /// <summary>
    /// 设置当前打开车Id和当前打开车是否已经拥有
    /// </summary>
    /// <param name="carId"></param>
    public void SetCurrCarId(int carId, int have)
    {
        CurrCarId = carId;
        CurrHave = have;
    }

    /// <summary>
    /// 设置当前打开Ui
    /// </summary>
    /// <param name="carId"></param>
    public void SetUISystemGuide(int carId)
    {
        // Maps the id to an index in the current category, then jumps there without going through
        // the drag path.
        SetCarIdToIndex(carId);

        UpdateCarShopPosition(carIndex);
    }

    /// <summary>
    /// 个性零件
    /// </summary>
    /// <param name="p"></param>
    private void OnCarManage(object[] p)
    {
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIMyPersonalCarView);
    }

    /// <summary>
    /// 平衡车
    /// </summary>
    /// <param name="p"></param>
    private void OnBalanceCar(object[] p)
    {
        // Each category handler passes its list to the view, rebuilds m_CarTables from the same
        // list so the indices line up, and records the category for later refreshes; GetMyCarInfo
        // calls these handlers with null.
        m_UICarsShopView.OnBalanceCar(m_BalanceCarDatas);
        m_CarTables = GetCarIds(m_BalanceCarDatas);
        m_performance = performance.balance;
    }

    /// <summary>
    /// 血量车
    /// </summary>
    /// <param name="p"></param>
    private void OnBloodCar(object[] p)
    {
        m_UICarsShopView.OnBloodCar(m_BloodCarDatas);
        m_CarTables = GetCarIds(m_BloodCarDatas);
        m_performance = performance.blood;
    }

    /// <summary>
    /// 力量车
    /// </summary>
    /// <param name="p"></param>
    private void OnPowerCar(object[] p)
    {
        m_UICarsShopView.OnPowerCar(m_PowerCarDatas);
        m_CarTables = GetCarIds(m_PowerCarDatas);

        m_performance = performance.power;
    }

    private CarTable[] GetCarIds(List<OwnCarShop> _CarDatas)
    {
        // Builds one table entry per list element, in the same order, keeping only the car id and
        // owned flag; an empty list gives an empty array.
        var carIDs = new CarTable[_CarDatas.Count];
        for (int i = 0; i < _CarDatas.Count; i++)
        {
            var StCarTale = new CarTable();
            StCarTale.carId = _CarDatas[i].data.carid;
            StCarTale.have = _CarDatas[i].have;
            carIDs[i] = StCarTale;
        }

        return carIDs;
    }

    public void GetCurrCarShop(CarShop _CurrCarShop)
    {
        // Keeps the shown shop item for OnPurchase and GetMyCarInfo, and refreshes the single-car
        // material red dot for it.
        m_CurrCarShop = _CurrCarShop;
        SetMaterialSlot(_CurrCarShop.carid);
        _currAttribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(m_CurrCarShop.carid);
    }

    public void SetModelCamera()
    {
        // The camera methods do nothing until a view has been stored.
        if (m_UICarsShopView == null)
        {
            return;
        }
        m_UICarsShopView.SetModelCamera();
    }

    public void OnRecoverModelCamera()
    {
        if (m_UICarsShopView == null)
        {
            return;
        }
        m_UICarsShopView.OnRecoverModelCamera();
    }

    public void SetGuideCameraActive(bool active)
    {
        if (m_UICarsShopView == null)
        {
            return;
        }
        m_UICarsShopView.SetGuideCameraActive(active);
    }

    /// <summary>
    /// 兑换
    /// </summary>
    /// <param name="p"></param>
    private void OnPurchase(object[] p)
    {
        
        // Token type 0 checks gold and any other value checks diamonds; a balance equal to the
        // price counts as enough. A shortfall opens the prompt box with code 1 for gold or 0 for
        // diamonds and id 0, while enough funds opens it with code 2 and the car id.
        if (m_CurrCarShop.tokenType == 0)//0 金币
        {
            if (CoreGame.Instance.ClientPlayerInstance.gold < m_CurrCarShop.price)
            {
                UISingleton<PromptboxCtrl>.Instance.SetData(1, 0);
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
            }
            else
            {
                UISingleton<PromptboxCtrl>.Instance.SetData(2, m_CurrCarShop.carid);
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
            }
        }
        else //钻石
        {
            if (CoreGame.Instance.ClientPlayerInstance.diamond < m_CurrCarShop.price)
            {
                UISingleton<PromptboxCtrl>.Instance.SetData(0, 0);
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
            }
            else
            {
                UISingleton<PromptboxCtrl>.Instance.SetData(2, m_CurrCarShop.carid);
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
            }
        }

        // Runs after either prompt, whatever the outcome.
        SetModelCamera();
    }

    public void OpenView(UIASSETS_ID type)
    {
        // The view is stored only when the window callback fires.
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    public void BeforeOnBack()
    {
        // Clears the remembered car, index and category so the next refresh starts on the balance
        // list at index 0.
        CurrCarId = 0;
        CurrHave = 0;
        carIndex = 0;

        m_performance = performance.none;
    }

    private void GetUIWindowViewBase(GameObject obj)
    {
        // Resets the purchase flag before the car request so that the first sync takes the full
        // rebuild path.
        bbuysucceed = false;
        m_UICarsShopView = obj.GetComponent<UICarsShopView>();
        ZalviTix.NetRequest.Send_GetMecar_Msg();
    }

    public void GetMyCarInfo(s2c_syn_my_car msg)
    {
        // Syncs that arrive before the view is stored are ignored.
        if (m_UICarsShopView == null)
        {
            return;
        }

        if (bbuysucceed)
        {
            // After a purchase the view updates only the bought item and the lists are rebuilt,
            // but the category, m_CarTables and the position are left as they are.
            m_UICarsShopView.UpdateBuysucceedItem(m_CurrCarShop.carid);
            bbuysucceed = false;

            InitData(msg.cars);
        }
        else
        {
            // InitData must run before the category handler, because the handler copies the
            // freshly built list into the view and into m_CarTables.
            InitData(msg.cars);

            if (m_performance == performance.balance)
            {
                OnBalanceCar(null);
            }
            else if (m_performance == performance.blood)
            {
                OnBloodCar(null);
            }
            else if (m_performance == performance.power)
            {
                OnPowerCar(null);
            }
            else
            {
                OnBalanceCar(null);
            }
            
            // m_CarTables matches the shown category only at this point, so the id lookup and the
            // instant jump come last.
            SetCarIdToIndex(CurrCarId);
            UpdateCarShopPosition(carIndex);
        }
    }

    public void OnBuySucceed()
    {
        // Consumed by the next GetMyCarInfo call, which resets it.
        bbuysucceed = true;
    }

    private stMyCar[] GetSortCarsData(stMyCar[] cars)
    {
        // Arrays are reference types, so this sorts the caller's array in place and returns that
        // same array.
        var temparrcars = cars;
        stMyCar temp = null;
        // Exchange sort in which any later element with a larger buytime swaps forward, giving
        // descending buytime: [1,3,2] becomes [3,1,2] and then [3,2,1].
        for (int i = 0; i < temparrcars.Length - 1; i++)   // 循环趟数M-1
        {
            for (int j = i + 1; j < temparrcars.Length; j++) // 每一趟循环比较的次数N
            {
                if (OnCompare(temparrcars[i].buytime, temparrcars[j].buytime))
                {
                    temp = temparrcars[i];
                    temparrcars[i] = temparrcars[j];
                    temparrcars[j] = temp;
                }
            }
        }

        return temparrcars;
    }

    /// <summary>
    /// True only when the first value is strictly smaller, which triggers a swap, so equal buytimes
    /// are never swapped.
    /// </summary>
    private bool OnCompare(int value1, int value2)
    {
        if (value1 < value2)
            return true;
        else
            return false;
    }

    private stMyCar GetStMyCar(int id, stMyCar[] cars)
    {
        if (cars == null)
        {
            return null;
        }

        for (var j = 0; j < cars.Length; j++)
        {
            if (id == cars[j].carid)
            {
                return cars[j];
            }
        }

        return null;
    }

    private void InitData(stMyCar[] cars)
    {
        // The lists are cleared and rebuilt from scratch on each sync, so entries from an earlier
        // call never linger.
        m_PowerCarDatas.Clear();
        m_BloodCarDatas.Clear();
        m_BalanceCarDatas.Clear();

        var tempcars = GetSortCarsData(cars);
        for (int j = 0; j < tempcars.Length; j++)
        {
            // First pass: owned cars that also appear in the shop table become have = 1 entries,
            // and cars with no attribute row or a performance value other than 1, 2 or 3 are
            // dropped.
            if (SingletonTable<CarShopManager>.Instance.ContainCarId(tempcars[j].carid))
            {
                var shopCar = SingletonTable<CarShopManager>.Instance.GetItemByCarId(tempcars[j].carid);
                if (shopCar != null)
                {
                    var attribute = new OwnCarShop();
                    attribute.have = 1;
                    attribute.data = shopCar;
                    var carAttribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(tempcars[j].carid);
                    if (carAttribute == null)
                    {
                        continue;
                    }

                    if (carAttribute.performance == 1)
                    {
                        m_PowerCarDatas.Add(attribute);
                    }
                    else if (carAttribute.performance == 2)
                    {
                        m_BloodCarDatas.Add(attribute);
                    }
                    else if (carAttribute.performance == 3)
                    {
                        m_BalanceCarDatas.Add(attribute);
                    }
                }
            }
        }

        // Second pass: every shop car not already placed as owned is appended with have = 0, so
        // owned cars stay ahead of unowned ones in each list.
        m_CarDatas = SingletonTable<CarShopManager>.Instance.GetAllItem();

        for (int i = 0; i < m_CarDatas.Length; i++)
        {
            if (ContainOwnCarShop(m_PowerCarDatas, m_CarDatas[i].carid) ||
                ContainOwnCarShop(m_BloodCarDatas, m_CarDatas[i].carid) ||
                ContainOwnCarShop(m_BalanceCarDatas, m_CarDatas[i].carid))
            {
                continue;
            }

            var carAttribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(m_CarDatas[i].carid);
            if (carAttribute == null)
            {
                continue;
            }

            var attribute = new OwnCarShop();
            attribute.have = 0;
            attribute.data = m_CarDatas[i];
           
            if (carAttribute.performance == 1)
            {
                m_PowerCarDatas.Add(attribute);
            }
            else if (carAttribute.performance == 2)
            {
                m_BloodCarDatas.Add(attribute);
            }
            else if (carAttribute.performance == 3)
            {
                m_BalanceCarDatas.Add(attribute);
            }
        }

        // A category's red dot is on when at least one car in it, owned or not, has every part
        // material.
        if (m_UICarsShopView != null)
        {
            m_UICarsShopView.SetPowerRedRot(OnBHaveRedRot(m_PowerCarDatas));
            m_UICarsShopView.SetBloodRedRot(OnBHaveRedRot(m_BloodCarDatas));
            m_UICarsShopView.SetBalanceRedRot(OnBHaveRedRot(m_BalanceCarDatas));
        }
    }

    /// <summary>
    /// 材料红点
    /// </summary>
    public bool OnBHaveRedRot(List<OwnCarShop> _CarDatas)
    {
        // Returns at the first car that passes OnBMaterial; an empty list gives false.
        var bb = false;
        for (int i = 0; i < _CarDatas.Count; i++)
        {
            bb = OnBMaterial(_CarDatas[i].data.carid);
            if (bb)
            {
                return bb;
            }
        }

        return bb;
    }

    /// <summary>
    /// 初始车转换到第一位
    /// </summary>
    /// <param name="lst"></param>
    /// <returns></returns>
    private List<OwnCarShop> GetTargetList(List<OwnCarShop> lst)
    {
        var tempList = new List<OwnCarShop>();
        for (int i = 0; i < lst.Count; i++)
        {
            var carAttribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(lst[i].data.carid);

            if (i == 0 && carAttribute.ID != 10)
            {
                tempList.Add(lst[i]);
            }

            if (carAttribute != null && carAttribute.ID == 10)
            {
                tempList.Add(lst[i]);
            }
        }

        for (int i = 0; i < lst.Count; i++)
        {
            if (i == 0)
            {
                continue;
            }

            var carAttribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(lst[i].data.carid);
            if (carAttribute != null && carAttribute.ID == 10)
            {
                continue;
            }

            tempList.Add(lst[i]);
        }

        return tempList;
    }

    /// <summary>
    /// Linear search by car id, used in InitData to skip cars already added as owned.
    /// </summary>
    private bool ContainOwnCarShop(List<OwnCarShop> carDatas, int carId)
    {
        for (int i = 0; i < carDatas.Count; i++)
        {
            if (carDatas[i].data.carid == carId)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Clears the shop and category lists; m_CarTables and the remembered index are left untouched.
    /// </summary>
    public void SetEmpty()
    {
        m_CarDatas = null;
        m_PowerCarDatas.Clear();
        m_BloodCarDatas.Clear();
        m_BalanceCarDatas.Clear();
    }

    /// <summary>
    /// Category chosen in the view; power, blood and balance select the lists that InitData fills
    /// from attribute performance 1, 2 and 3.
    /// </summary>
    private enum performance
    {
        none,
        power,
        blood,
        balance
    }

    /// <summary>
    /// A shop car paired with an owned flag: InitData sets have to 1 for owned cars and 0 for the
    /// rest. As a struct it is copied when read from a list.
    /// </summary>
    public struct OwnCarShop
    {
        public int have;
        public CarShop data;
    }

    /// <summary>
    /// Sets the single-car red dot on the view, and is skipped when no view is stored.
    /// </summary>
    private void SetMaterialSlot(int carId)
    {
        if (m_UICarsShopView != null)
        {
            m_UICarsShopView.SetRedRot(OnBMaterial(carId));
        }
    }

    private bool OnBMaterial(int carId)
    {
        // Cars with no conversion row never show a dot.
        var convert = SingletonTable<CarConvertManager>.Instance.GetItem(carId);
        if (convert == null)
        {
            return false;
        }

        // All six part counts are read even after one fails, and the result is true only when the
        // head, body, tail, chair, tire and lamp materials are each above zero.
        var bb = true;
        var convertHeadId = convert.convertHead;
        var convertHeadNum = UISingleton<CarExchangeCtrl>.Instance.GetMaterial(convertHeadId);
        if (convertHeadNum <= 0)
        {
            bb = false;
        }
        var convertBodyId = convert.convertBody;
        var convertBodyNum = UISingleton<CarExchangeCtrl>.Instance.GetMaterial(convertBodyId);
        if (convertBodyNum <= 0)
        {
            bb = false;
        }
        var convertTailId = convert.convertTail;
        var convertTailNum = UISingleton<CarExchangeCtrl>.Instance.GetMaterial(convertTailId);
        if (convertTailNum <= 0)
        {
            bb = false;
        }
        var convertChairId = convert.convertChair;
        var convertChairNum = UISingleton<CarExchangeCtrl>.Instance.GetMaterial(convertChairId);
        if (convertChairNum <= 0)
        {
            bb = false;
        }
        var convertTireId = convert.convertTire;
        var convertTireNum = UISingleton<CarExchangeCtrl>.Instance.GetMaterial(convertTireId);
        if (convertTireNum <= 0)
        {
            bb = false;
        }
        var convertLampId = convert.convertLamp;
        var convertLampNum = UISingleton<CarExchangeCtrl>.Instance.GetMaterial(convertLampId);
        if (convertLampNum <= 0)
        {
            bb = false;
        }
        return bb;
    }

    /// <summary>
    /// Calls the base Dispose before removing the listeners added in the constructor.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICarsShopView_purchasebtn", OnPurchase);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICarsShopView_carmanagebtn", OnCarManage);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICarsShopView_powerbtn", OnPowerCar);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICarsShopView_bloodbtn", OnBloodCar);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICarsShopView_balancebtn", OnBalanceCar);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICarsShopView_assemblebtn", OnAssemble);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICarsShopView_leftArrowbtn", OnLeftArrow);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICarsShopView_rightArrowbtn", OnRightArrow);
    }
}
