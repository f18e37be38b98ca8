/*
 * Drives the personal car screen: a scrolling grid of the player's cars, a 3D preview of the
 * selected car with its fitted parts, four stat sliders and two skill panels. SetUI fills the grid
 * through UpdateCarlst, which selects the first car; clicking an item reselects and calls
 * OnCatItem, which loads the car model asynchronously. When the car model arrives, its named child
 * transforms become mount points and InitCurr loads each fitting into them. The headdress is
 * loaded last, only after the character model supplies its head bone. Loaded objects are moved to
 * the UI layer, and dragging rotates the preview.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;


/// <summary>
/// 背包里一辆车
/// </summary>
public class UIMyPersonalCarView : UIWindowViewBase
{

    #region  --------------------------------------定义
    [SerializeField]
    public GameObject carupgradebtn;
    [SerializeField]
    public GameObject skillstrengthenbtn;


    [SerializeField]
    private UILabel lblLevel;
    [SerializeField]
    private UISlider iconpowerSlider;
    [SerializeField]
    private UILabel lblpowervalue;

    [SerializeField]
    private UISlider iconbloodSlider;
    [SerializeField]
    private UILabel lblbloodvalue;

    [SerializeField]
    private UISlider iconenergySlider;
    [SerializeField]
    private UILabel lblEnergyvalue;

    [SerializeField]
    private UISlider iconvelocitySlider;
    [SerializeField]
    private UILabel lblvelocityvalue;

    [SerializeField]
    private UILabel lblSkillName1;
    [SerializeField]
    private UILabel lblSkillDesc1;
    [SerializeField]
    private UISprite SkillIcon1;

    [SerializeField]
    private UILabel lblSkillName2;
    [SerializeField]
    private UILabel lblSkillDesc2;
    [SerializeField]
    private UISprite SkillIcon2;

    [SerializeField]
    GameObject CarModelRoot;
    [SerializeField]
    GameObject DragCarModel;

    [SerializeField]
    GameObject skillstrengthenLock;


    [SerializeField]
    private UIScrollView ScrollView;

    [SerializeField]
    UIGrid ItemGrid;


    /// <summary>
    /// The item whose selection scale animation is playing; selecting another item calls
    /// OnRecoverScale on this one before replacing it.
    /// </summary>
    MyCarItem lastMyCarItem;//最后的item

    /// <summary>
    /// Maps car id to the grid item showing it; entries are overwritten when UpdateCarlst puts that
    /// car in another slot, and the map is cleared when the window is destroyed.
    /// </summary>
    private Dictionary<int, MyCarItem> MyCarItemDic = new Dictionary<int, MyCarItem>();
    #endregion


    #region  ---------------------------------------Mono
    protected override void OnAwake()
    {
        base.OnAwake();
    }

    /// <summary>
    /// Current car preview instance under CarModelRoot; destroying it also destroys any fitting
    /// objects parented under its mount points.
    /// </summary>
    GameObject _CarObj = null;
    /// <summary>
    /// Mount point and current instance for each fitting slot. ObjPoint comes from the car model's
    /// named children, except Headdress, which comes from the character model's head bone, and
    /// Accelerate, which uses the car root.
    /// </summary>
    public PartsShopCarModeInfo Character;
    public PartsShopCarModeInfo Engine;
    public PartsShopCarModeInfo Balloon;
    public PartsShopCarModeInfo Accelerate;
    public PartsShopCarModeInfo Decorate;
    public PartsShopCarModeInfo Headdress;
    protected override void OnStart()
    {
        // Registers with the guidance manager and hooks the drag area to rotate the preview. It
        // also creates any slot info that is still null, so the load callbacks can write to it
        // before the first car is shown.
        base.OnStart();
        UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UIMyPersonalCarView, this);
        UIEventListener.Get(DragCarModel).onDrag = OnDragCarModel;
        if (Character == null)
            Character = new PartsShopCarModeInfo();
        if (Engine == null)
            Engine = new PartsShopCarModeInfo();
        if (Balloon == null)
            Balloon = new PartsShopCarModeInfo();
        if (Accelerate == null)
            Accelerate = new PartsShopCarModeInfo();
        if (Decorate == null)
            Decorate = new PartsShopCarModeInfo();
        if (Headdress == null)
            Headdress = new PartsShopCarModeInfo();
    }

    protected override void OnGetBtnClick(GameObject go)
    {
        // Buttons are matched by GameObject name, ignoring case, and turned into dispatcher
        // events; a null button reference skips its test.
        if (carupgradebtn != null && go.name.Equals(carupgradebtn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIMyPersonalCar_Carupgradebtn");
        }
        else if (skillstrengthenbtn != null && go.name.Equals(skillstrengthenbtn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIMyPersonalCar_Skillstrengthenbtn");
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }
    #endregion 
    #region ---------------------------------------业务 

    /// <summary>
    /// 设置界面数据 
    /// </summary>
    public void SetUI(stMyCar[] cars)
    {
        // cars must be non-null, since its Length is read.
        UpdateCarlst(cars);
    }

    /// <summary>
    /// 刷新列表
    /// </summary>
    /// <param name="cars"></param>
    void UpdateCarlst(stMyCar[] cars)
    {
        // Child 0 of the grid serves both as the clone template and as the first slot, so the grid
        // must hold at least one child.
        GameObject catItemPrefab = ItemGrid.transform.GetChild(0).gameObject;
        GameObject catItem = null;
        int catIndex = 0;

        // Runs one slot past the data, and that last slot is initialised with a null car. For 3
        // cars, slots 0 to 3 are used, catIndex ends at 4 and children from index 4 on are hidden.
        for (int i = 0; i < cars.Length + 1; i++) //数据gameobject不够 则克隆一个
        {
            if (i < ItemGrid.transform.childCount)
                catItem = ItemGrid.transform.GetChild(i).gameObject;
            else
            {
                // Clones come from child 0 and are reparented below, with their local transform
                // reset so the grid can lay them out.
                catItem = GameObject.Instantiate(catItemPrefab);
            }
            if (!catItem.activeInHierarchy)
                catItem.SetActive(true);
            catItem.transform.parent = ItemGrid.transform;
            catItem.transform.localPosition = Vector3.zero;
            catItem.transform.localRotation = Quaternion.identity;
            catItem.transform.localScale = Vector3.one;
            MyCarItem mci = catItem.GetComponent<MyCarItem>();
            stMyCar myCar = null;//车数据
            if (i < cars.Length)
            {
                myCar = cars[i];

                // A car id seen in an earlier refresh is pointed at the slot that now holds it.
                if (MyCarItemDic.ContainsKey(myCar.carid))
                {
                    MyCarItemDic[myCar.carid] = mci;
                }
                else
                {
                    MyCarItemDic.Add(myCar.carid, mci);
                }

                // The click handler captures this car and item; assigning onClick replaces any
                // handler left from a previous refresh.
                OnClickCatItem(myCar, catItem, mci);
            }
            // Init runs for every slot, including the extra one whose myCar is null.
            mci.Init(myCar);
            catIndex++;
        }
        //播放选中
        if (cars.Length > 0)
        {
            // The first car is selected by default; child 0 holds cars[0], so its MyCarItem gets
            // the selection scale.
            OnCatItem(cars[0], catItemPrefab);
            MyCarItem mci_Select = catItemPrefab.GetComponent<MyCarItem>();
            mci_Select.OnPlayScale(ScrollView);
            if (lastMyCarItem != null && mci_Select != lastMyCarItem)
            {
                lastMyCarItem.OnRecoverScale();
            }
            lastMyCarItem = mci_Select;
        }
        //多余的收回
        for (int i = catIndex; i < ItemGrid.transform.childCount; i++)
        {
            ItemGrid.transform.GetChild(i).gameObject.SetActive(false);
        }

        // Re-lays out the grid after slots were added, reused or hidden.
        ItemGrid.Reposition();
    }

    /// <summary>
    /// 点击车
    /// </summary>
    /// <param name="go"></param>
    /// <param name="tfChild"></param>
    void OnClickCatItem(stMyCar cars, GameObject catItem, MyCarItem myCarItem)
    {
        // Selection order: the clicked item scales up, the previous selection is restored, the
        // preview and stats refresh, and then the controller is told which car was chosen.
        UIEventListener.Get(catItem).onClick = delegate(GameObject obj)
        {
            myCarItem.OnPlayScale(ScrollView);
            //先结束最后的动画点击动画
            if (lastMyCarItem != null && myCarItem != lastMyCarItem)
            {
                lastMyCarItem.OnRecoverScale();
            }
            lastMyCarItem = myCarItem;

            OnCatItem(cars, obj);
            UISingleton<MyPersonalCarCtrl>.Instance.OnClickMyCar(cars);
        };
    }

    /// <summary>
    /// 设置当前车正在车辆选择
    /// </summary>
    /// <param name="active"></param>
    public void SetPlayCheliangxuanze(bool active)
    {
        // Applies to the currently selected item only; does nothing before any selection.
        if (lastMyCarItem != null)
        {
            lastMyCarItem.SetCheliangxuanze(active);
        }
    }

    /// <summary>
    /// 点击车模型
    /// </summary>
    /// <param name="go"></param>
    void OnCatItem(stMyCar cars, GameObject catItem)
    {
        //显示车  
        BumperCarAttribute myAttr = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(cars.carid);  //读车配置
        if (myAttr != null)
        {
            // The car model loads asynchronously by its configured resource name;
            // LoadCarAssetCallBack receives the car through ParamData so it can load that car's
            // fittings.
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Car, myAttr.resource_name, LoadCarAssetCallBack, new ParamData(cars));
        }

        //等级数据
        lblLevel.text = string.Format("{0}", cars.level);

        //power力量
        float iPower = cars.baseHurt / myAttr.maxHurt;
        // Each slider shows the base value over the configured maximum, e.g. a baseHurt of 30 with
        // maxHurt 120 gives 0.25. The label beside it shows the base value truncated to an int.
        iconpowerSlider.value = iPower;
        lblpowervalue.text = string.Format("{0}", (int)cars.baseHurt);

        //blood 血量
        float iblood = cars.baseHP / myAttr.maxHP;
        iconbloodSlider.value = iblood;
        lblbloodvalue.text = string.Format("{0}", (int)cars.baseHP);

        //energy 能力
        float iEnergy = cars.baseMP / myAttr.maxMP;
        iconenergySlider.value = iEnergy;
        lblEnergyvalue.text = string.Format("{0}", (int)cars.baseMP);


        //velocity 速度
        float iSpeed = cars.baseSpeed / myAttr.maxVel;
        iconvelocitySlider.value = iSpeed;
        lblvelocityvalue.text = string.Format("{0}", (int)cars.baseSpeed);


        //skill 技能

        UpdateSkillData(cars.skill1Level, cars.skill2Level);

    }

    /// <summary>
    /// 刷新技能
    /// </summary>
    /// <param name="skill1Level"></param>
    /// <param name="skill1Leve2"></param>
    void UpdateSkillData(int skill1Level, int skill1Leve2)
    {
        // The skill level values are used directly as SkillConfig keys; when a key is not found,
        // that panel keeps the text and icon from the previously shown car.
        SkillConfig mySkillConfig1 = SingletonTable<SkillConfigManager>.Instance.GetItem(skill1Level);
        if (mySkillConfig1 != null)
        {
            lblSkillName1.text = string.Format("{0}", mySkillConfig1.name);
            lblSkillDesc1.text = string.Format("{0}", mySkillConfig1.dscr);
            SkillIcon1.spriteName = mySkillConfig1.icon;
        }
        SkillConfig mySkillConfig2 = SingletonTable<SkillConfigManager>.Instance.GetItem(skill1Leve2);
        if (mySkillConfig2 != null)
        {
            lblSkillName2.text = string.Format("{0}", mySkillConfig2.name);
            lblSkillDesc2.text = string.Format("{0}", mySkillConfig2.dscr);
            SkillIcon2.spriteName = mySkillConfig2.icon;
        }
    }
    /// <summary>
    /// 出战成功
    /// </summary>
    /// <param name="carId"></param>
    public void OnGobattleSucceed(int carId)
    {
        // Every item currently flagged bbattle gets SetBattle first, then the item for carId; an
        // id with no slot in MyCarItemDic only gets the first step.
        foreach (KeyValuePair<int, MyCarItem> kvp in MyCarItemDic)
        {
            if (kvp.Value.bbattle)
            {
                kvp.Value.SetBattle();
            }
        }

        MyCarItem myCarItem = GetMyCarItem(carId);
        if (myCarItem != null)
        {
            myCarItem.SetBattle();
        }
    }

    MyCarItem GetMyCarItem(int carId)
    {
        // Returns null when the car id has no slot in MyCarItemDic.
        if (MyCarItemDic.ContainsKey(carId))
        {
            return MyCarItemDic[carId];
        }
        return null;
    }
    #endregion


    #region 打开界面方法
    protected override void BeforeOnDestroy()
    {
        // The id map is emptied on destroy, so it holds no references to the destroyed grid items.
        base.BeforeOnDestroy();
        //关闭窗体清除

        MyCarItemDic.Clear();

    }

    protected override void SetOpenNext(bool m_openNext)
    {
        base.SetOpenNext(m_openNext);
        // Forwards the flag to MyPersonalCarCtrl as well as to the base window.
        UISingleton<MyPersonalCarCtrl>.Instance.SetOpenNext(m_openNext);
    }

    protected override void OnOpen()
    {

    }
    #endregion 
    #region 外部功能函数
    public void OnDragCarModel(GameObject go, Vector2 delta)
    {
        // Horizontal drag spins the preview about its local Y axis at half a degree per unit of
        // delta, in the opposite direction. A delta.x of 10 subtracts 5 degrees of yaw, and the X
        // and Z angles are kept.
        float f = delta.x * 0.5f;
        Vector3 pos = new Vector3(CarModelRoot.transform.localEulerAngles.x,
                                   CarModelRoot.transform.localEulerAngles.y - f,
                                    CarModelRoot.transform.localEulerAngles.z);
        Quaternion localRotation = Quaternion.Euler(pos);
        CarModelRoot.transform.localRotation = localRotation;
    }

    private void LoadCarAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (null == asset)
        {
            return;
        }
        if (CarModelRoot == null)
        {
            return;
        }
        if (_CarObj != null)
        {
            // A newly loaded car replaces the previous preview, and destroying the old one removes
            // its fittings with it.
            GameObject.Destroy(_CarObj);
        }
        if (null == asset)
            return;

        _CarObj = GameObject.Instantiate(asset) as GameObject;
        _CarObj.transform.parent = CarModelRoot.transform;
        _CarObj.transform.localPosition = Vector3.zero;
        _CarObj.transform.localRotation = Quaternion.identity;
        _CarObj.transform.localScale = Vector3.one;
        _CarObj.layer = LayerMask.NameToLayer("UI");
        // Removing the Rigidbody leaves the preview as a static display object.
        if (_CarObj.GetComponent<Rigidbody>() != null)
        {
            GameObject.Destroy(_CarObj.GetComponent<Rigidbody>());
        }

        // GetComponentsInChildren includes the root itself, so the car and every descendant end up
        // on the UI layer.
        Transform[] children = _CarObj.GetComponentsInChildren<Transform>();

        for (int i = 0; i < children.Length; i++)
        {
            children[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }

        // Mount points are found by child name on the car model. Find returns null for a missing
        // name, so each named child must exist. Headdress is not set here.
        Character.ObjPoint = _CarObj.transform.Find("renwu").gameObject;
        Balloon.ObjPoint = _CarObj.transform.Find("qiqiu").gameObject;
        Engine.ObjPoint = _CarObj.transform.Find("yinqing").gameObject;
        Accelerate.ObjPoint = _CarObj;
        Decorate.ObjPoint = _CarObj.transform.Find("chetouzhuangshi").gameObject;

        // Fittings load only after the car exists, because their callbacks parent into these mount
        // points.
        InitCurr(param._stMyCar);
    }

    /// <summary>
    /// Fitting ids of the car being previewed; shared with LoadHeaddress, which reads the last
    /// entry after the character model loads.
    /// </summary>
    int[] intlist;
    private void InitCurr(stMyCar _car)
    {
        if (CoreGame.Instance.ClientPlayerInstance.GetSingleCar(_car.carid) != null)
        {
            intlist = CoreGame.Instance.ClientPlayerInstance.GetSingleCar(_car.carid).fittings;
            // Every fitting except the last loads here; the last entry is treated as the headdress
            // and waits for the character callback. For fittings {a, b, c}, a and b load now and c
            // loads through LoadHeaddress.
            for (int i = 0; i < intlist.Length - 1; i++)
            {

                if (intlist != null)
                    Setequipment(intlist[i]);
            }
        }
        else
        {
            // When the player has no data for this car, nothing is loaded and only a log line is
            // written.
            ClientLog.Instance.Log("GlobalDataMgr.Insance.stMyCarDic noContainsKey" + CoreGame.Instance.ClientPlayerInstance.carID);
        }


    }

    public void Setequipment(int resID)
    {
        // Looks up the fitting by id and dispatches on its type to a loader; unknown ids return
        // early, and Accelerate fittings load nothing.
        FittingData fittingData = SingletonTable<FittingDataManager>.Instance.GetItem(resID);
        if (fittingData == null) { return; }
        if (fittingData.type == (int)FittingDataType.Balloon)
        {
            // Balloon, Character and Engine pass the id as ParamData and read it back as iParam;
            // Decorate and Headdress pass the FittingData and read its id.
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Parts, fittingData.modename, LoadBalloonAssetCallBack, new ParamData(resID));
        }
        else if (fittingData.type == (int)FittingDataType.Character)
        {
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Role, fittingData.modename, LoadCharacterAssetCallBack, new ParamData(resID));
        }
        else if (fittingData.type == (int)FittingDataType.Engine)
        {
            // Engine fittings load the effect_ui effect asset rather than modename.
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, fittingData.effect_ui, LoadEngineAssetCallBack, new ParamData(resID));
        }
        else if (fittingData.type == (int)FittingDataType.Accelerate)
        {
            //加速  特效  领取技能
        }
        else if (fittingData.type == (int)FittingDataType.Decorate)
        {
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Parts, fittingData.modename, LoadDecorateAssetCallBack, new ParamData(fittingData));
        }
        else if (fittingData.type == (int)FittingDataType.Headdress)
        {
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Parts, fittingData.modename, LoadHeaddressAssetCallBack, new ParamData(fittingData));
        }
    }

    private void LoadHeaddressAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        // Each fitting callback follows the same pattern. It skips on a null asset or missing
        // root, records the id, instantiates under the slot's ObjPoint with an identity local
        // transform, and moves the object and its children to the UI layer.
        if (null == asset)
        {
            return;
        }
        if (CarModelRoot == null)
        {
            return;
        }
        Headdress.CurResID = param._FittingData.id;

        Headdress.CurGameObject = GameObject.Instantiate(asset) as GameObject;
        // Headdress.ObjPoint must already be set by LoadCharacterAssetCallBack, which triggers
        // this load.
        Headdress.CurGameObject.transform.parent = Headdress.ObjPoint.transform;
        Headdress.CurGameObject.transform.localPosition = Vector3.zero;
        Headdress.CurGameObject.transform.localRotation = Quaternion.identity;
        Headdress.CurGameObject.transform.localScale = Vector3.one;
        Headdress.CurGameObject.layer = LayerMask.NameToLayer("UI");

        Transform[] children = Headdress.CurGameObject.GetComponentsInChildren<Transform>();

        for (int i = 0; i < children.Length; i++)
        {
            children[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }
    private void LoadDecorateAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (null == asset)
        {
            return;
        }
        if (CarModelRoot == null)
        {
            return;
        }
        Decorate.CurResID = param._FittingData.id;
        Decorate.CurGameObject = GameObject.Instantiate(asset) as GameObject;
        // Decorate attaches to the car's chetouzhuangshi child, found in LoadCarAssetCallBack.
        Decorate.CurGameObject.transform.parent = Decorate.ObjPoint.transform;
        Decorate.CurGameObject.transform.localPosition = Vector3.zero;
        Decorate.CurGameObject.transform.localRotation = Quaternion.identity;
        Decorate.CurGameObject.transform.localScale = Vector3.one;
        Decorate.CurGameObject.layer = LayerMask.NameToLayer("UI");

        Transform[] children = Decorate.CurGameObject.GetComponentsInChildren<Transform>();

        for (int i = 0; i < children.Length; i++)
        {
            children[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }
   
    private void LoadEngineAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        // Checks the root before the asset, then stores the id that was passed as iParam.
        if (CarModelRoot == null)
        {
            return;
        }
        if (null == asset)
        {
            return;
        }
        Engine.CurResID = param.iParam;
        Engine.CurGameObject = GameObject.Instantiate(asset) as GameObject;
        Engine.CurGameObject.transform.parent = Engine.ObjPoint.transform;
        Engine.CurGameObject.transform.localPosition = Vector3.zero;
        Engine.CurGameObject.transform.localRotation = Quaternion.identity;
        Engine.CurGameObject.transform.localScale = Vector3.one;
        Engine.CurGameObject.layer = LayerMask.NameToLayer("UI");

        Transform[] children = Engine.CurGameObject.GetComponentsInChildren<Transform>();

        for (int i = 0; i < children.Length; i++)
        {
            children[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }
    private void LoadBalloonAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (CarModelRoot == null)
        {
            return;
        }
        // Also returns if the balloon mount point was not found on the car.
        if (null == asset || Balloon.ObjPoint == null)
        {

            return;
        }
        Balloon.CurGameObject = GameObject.Instantiate(asset) as GameObject;
        Balloon.CurGameObject.transform.parent = Balloon.ObjPoint.transform;
        Balloon.CurGameObject.transform.localPosition = Vector3.zero;
        Balloon.CurGameObject.transform.localRotation = Quaternion.identity;
        Balloon.CurGameObject.transform.localScale = Vector3.one;
        Balloon.CurGameObject.layer = LayerMask.NameToLayer("UI");
        Balloon.CurResID = param.iParam;
        Transform[] children = Balloon.CurGameObject.GetComponentsInChildren<Transform>();
        // If the balloon has an Animator, it starts in the Initialloop state.
        Animator anima = Balloon.CurGameObject.GetComponent<Animator>();
        if (anima != null)
        {
            anima.Play("Initialloop");
        }

        for (int i = 0; i < children.Length; i++)
        {
            children[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }

    private void LoadCharacterAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (CarModelRoot == null)
        {
            return;
        }
        // Also returns if the character mount point was not found on the car.
        if (null == asset || Character.ObjPoint == null)
        {

            return;
        }


        Character.CurGameObject = GameObject.Instantiate(asset) as GameObject;
        Character.CurGameObject.transform.parent = Character.ObjPoint.transform;
        Character.CurGameObject.transform.localPosition = Vector3.zero;
        Character.CurGameObject.transform.localRotation = Quaternion.identity;
        Character.CurGameObject.transform.localScale = Vector3.one;
        Character.CurGameObject.layer = LayerMask.NameToLayer("UI");
        Character.CurResID = param.iParam;

        // The character's head bone becomes the headdress mount, so the headdress can only load
        // after this point.
        Headdress.ObjPoint = Character.CurGameObject.transform.Find("Bone001/Bone002/toushi").gameObject;

        Transform[] children = Character.CurGameObject.GetComponentsInChildren<Transform>();

        for (int i = 0; i < children.Length; i++)
        {
            children[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }

        // Starts the deferred headdress load from the last fitting entry.
        LoadHeaddress();

    }

    void LoadHeaddress()
    {
        // Uses intlist from the most recent InitCurr call.
        Setequipment((int)intlist[intlist.Length - 1]);
    }


    /// <summary>
    /// 解锁技能升级
    /// </summary>
    public void OnDeblocking()
    {
        // Only acts while guidance is on; otherwise the lock keeps its state. With guidance on,
        // the lock hides at player level 9 or above with guide step 8 or above, so level 9 with
        // step 7 keeps it shown.
        if (CommonDefines.bGuidance)
        {
            if (CoreGame.Instance.ClientPlayerInstance.level >= 9 && CoreGame.Instance.ClientPlayerInstance.guidestep >= 8)
            {
                skillstrengthenLock.SetActive(false);
            }
            else
            {
                skillstrengthenLock.SetActive(true);
            }
        }
    }
    #endregion      
}
