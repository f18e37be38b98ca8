/*
 * Shows one car on an exchange screen. OnCatItem looks up the car's attribute row, starts loading
 * its 3D model, fills the four stat bars with values after thirty rounds of per-level growth and
 * fills two skill panels, then sets the price, the name and six material slots. The model loads
 * asynchronously: LoadCarAssetCallBack parents it under CarModelRoot and chains a driver load
 * through Setequipment. Button clicks become named dispatcher events, and the material check
 * pushes its result and the current car's id and prices into the CarExchangeCtrl singleton. A
 * separate get-car effect runs from OnPlayParticleSystem through a coroutine and a per-frame icon
 * spin in OnUpdate.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// SerializeField lets the Unity inspector assign these private fields; most methods below
/// dereference them without a null check, so each one they touch must be assigned.
/// </summary>
public class UICarExchangeView : UIWindowViewBase
{
    [SerializeField]
    private GameObject exchangebtn;

    [SerializeField]
    public GameObject replenishbtn;

    [SerializeField]
    private GameObject selloutbtn;

    /// <summary>
    /// Shown by SetMaterialSlot only when all six material counts are above zero; sellRedRod
    /// follows the same flag.
    /// </summary>
    [SerializeField]
    private GameObject replRedRod;

    [SerializeField]
    private GameObject sellRedRod;

    [SerializeField]
    public GameObject leftArrowbtn;

    [SerializeField]
    public GameObject rightArrowbtn;

    [SerializeField]
    private GameObject CloseShade;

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
    private UILabel lblCarName;

    /// <summary>
    /// SetMaterialSlot reads the first six children of this grid by index, and each must carry a
    /// CarModuleItem, in the order head, body, tail, chair, tire, lamp.
    /// </summary>
    [SerializeField]
    private UIGrid moduleslotGrid;


    [SerializeField]
    private UILabel lblexccurrency;

    [SerializeField]
    private UILabel lblexcdesc;

    [SerializeField]
    private GameObject iconexccurrency1;

    [SerializeField]
    private GameObject iconexccurrency2;

    /// <summary>
    /// Shown by SetMaterialSlot when at least one material count is zero; iconsellBackground2
    /// follows the same flag.
    /// </summary>
    [SerializeField]
    private GameObject iconexcBackground2;

    [SerializeField]
    private UILabel lblsellcurrency;

    [SerializeField]
    private UILabel lblselldesc;

    [SerializeField]
    private GameObject iconsellcurrency1;

    [SerializeField]
    private GameObject iconsellcurrency2;

    [SerializeField]
    private GameObject iconsellBackground2;

    /// <summary>
    /// Active during the five-second wait in SetParticleSystem, then hidden as effect_GetCar
    /// appears.
    /// </summary>
    [SerializeField]
    private GameObject m_ParticleSystem;

    [SerializeField]
    private GameObject effect_GetCar;

    /// <summary>
    /// Spun by OnCarIconShow while bCarTumble is set, then reset to identity rotation.
    /// </summary>
    [SerializeField]
    private GameObject carIconshow;

    [SerializeField]
    private TweenScale m_TweenScale;

    [SerializeField]
    private UISprite showeffecticoncar;

    /// <summary>
    /// Parent of the loaded car model; OnDragCarModel rotates this root rather than the model, so
    /// the chosen yaw carries over when the model is replaced.
    /// </summary>
    [SerializeField]
    private GameObject CarModelRoot;

    /// <summary>
    /// Drag target wired to OnDragCarModel in OnStart.
    /// </summary>
    [SerializeField]
    private GameObject DragCarModel;

    public CarExchangePopupbox m_CarExchangePopupbox;

    public GameObject guideDefaultObj;

    private int childIndex = 0;

    public GameObject carexchangetipbtn;

    //展示车图标旋转的时间
    private float _TumbleTime;

    /// <summary>
    /// Set by SetParticleSystem and cleared by OnCarIconShow once _TumbleTime reaches one second.
    /// </summary>
    private bool bCarTumble = false;

    /// <summary>
    /// The currently shown car instance; it is destroyed whenever a new car is requested or a new
    /// model arrives, and the driver model is parented inside it.
    /// </summary>
    private GameObject _CarObj;

    protected override void OnStart()
    {
        base.OnStart();

        UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UICarExchangeView,this);

        // Clicking the shade only hides the get-car effect; see OnCloseShade.
        UIEventListener.Get(CloseShade).onClick = OnCloseShade;

        UIEventListener.Get(DragCarModel).onDrag = OnDragCarModel;
    }

    protected override void OnGetBtnClick(GameObject go)
    {
        base.OnGetBtnClick(go);

        // Buttons are matched by GameObject name, ignoring case, and the first matching branch
        // wins, so if two of these buttons shared a name, clicks on the later one would raise the
        // earlier one's event.
        if (exchangebtn != null && go.name.Equals(exchangebtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            // The view only dispatches the event name; the work is left to whatever listens for
            // it.
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarExchangeView_exchangebtn");
        }
        else if (replenishbtn != null && go.name.Equals(replenishbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarExchangeView_replenishbtn");
        }
        else if (selloutbtn != null && go.name.Equals(selloutbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarExchangeView_selloutbtn");
        }
        else if (carexchangetipbtn != null && go.name.Equals(carexchangetipbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarExchangeView_carexchangetipbtn");
        }
        else if (leftArrowbtn != null && go.name.Equals(leftArrowbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarExchangeView_leftArrowbtn");
        }
        else if (rightArrowbtn != null && go.name.Equals(rightArrowbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarExchangeView_rightArrowbtn");
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        OnCarIconShow();
    }

    /// <summary>
    /// Runs every frame from OnUpdate and does nothing until SetParticleSystem sets bCarTumble.
    /// </summary>
    private void OnCarIconShow()
    {
        if (bCarTumble)
        {
            // Stops once a second of frame time has built up and snaps the icon back to identity
            // rotation, so a partial last turn leaves no tilt.
            if (_TumbleTime >= 1.0f)
            {
                this.carIconshow.transform.localRotation = Quaternion.identity;
                bCarTumble = false;
                return;
            }

            // Turns 720 degrees per second around the icon's own up axis in world space, so the
            // one-second run is about two full turns; the last frame can overshoot a little before
            // the snap back.
            this.carIconshow.transform.Rotate (this.carIconshow.transform.up, Time.deltaTime * 360.0f * 2.0f, Space.World);

            _TumbleTime += Time.deltaTime;
        }
    }

    #region   点击界面点击任意位置 弹窗关闭
    /// <summary>
    /// Only hides effect_GetCar; the default null argument lets it be called directly as well as
    /// from the click listener.
    /// </summary>
    private void OnCloseShade(GameObject obj = null)
    {
        this.effect_GetCar.SetActive(false);
    }
    #endregion

    #region 获得新车特效
    /// <summary>
    /// Shows the particle object at once and leaves the rest to the coroutine; a second call within
    /// five seconds starts another coroutine, so those steps run twice.
    /// </summary>
    public void OnPlayParticleSystem(stMyCar car)
    {
        this.m_ParticleSystem.gameObject.SetActive(true);
        StartCoroutine(SetParticleSystem(car));
    }
    
    private IEnumerator SetParticleSystem(stMyCar car)
    {
        yield return new WaitForSeconds(5f);
        this.effect_GetCar.SetActive(true);
        this.m_ParticleSystem.gameObject.SetActive(false);

        // The timer is reset before the flag is set so OnCarIconShow starts a fresh one-second
        // spin.
        _TumbleTime = 0;
        bCarTumble = true;
        // If the car id has no attribute row, the effect still shows but the icon keeps its
        // previous sprite.
        BumperCarAttribute carAttri = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(car.carid);
        if (carAttri != null)
        {
            this.showeffecticoncar.spriteName = carAttri.UIShowIcon;
        }
    }
    #endregion

    //显示车辆界面
    public void OnCatItem(int CarID, CarExchangeCtrl.OwnCarShop cardata)
    {
        // An unknown CarID returns before anything changes, so the panel and the previous model
        // stay as they were.
        BumperCarAttribute carAttri = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(CarID);
        if (carAttri == null)
            return;
        if (_CarObj != null)
        {
            // The old model is removed at once so it is not shown while the new one loads;
            // LoadCarAssetCallBack also destroys any model present when its load completes.
            GameObject.Destroy(_CarObj);
        }
        // The load completes in LoadCarAssetCallBack; this ParamData is built from carAttri.role
        // and comes back to be passed on to Setequipment.
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Car, carAttri.resource_name, LoadCarAssetCallBack, new ParamData(carAttri.role)); 

        float power = carAttri.playerbaseHurt;
        float blood = carAttri.baseHP;
        float energy = carAttri.baseMP;
        float velocity = carAttri.baseVel;
        // Applies thirty rounds of per-level growth: power and blood grow 2% compounded plus a
        // flat step, energy and velocity only by the flat step. For example, baseHurt 100 with
        // levelHurt 0 gives 100 × 1.02^30 ≈ 181.1, shown as 181, and baseMP 50 with levelMP 2
        // gives 50 + 30 × 2 = 110.
        for (int i = 0; i < 30; i++)
        {
            power = (power * 1.02f + carAttri.levelHurt);
            blood = (blood * 1.02f + carAttri.levelHP);
            energy = (energy + carAttri.levelMP);
            velocity = (velocity + carAttri.levelVel);
        }
        //赋差图标的进度
        float f0 = power / carAttri.maxHurt;
        // Each bar is the stat as a fraction of its max column, so power 181.1 against maxHurt 362
        // fills about half; the label drops the fraction by casting to int.
        iconpowerSlider.value = f0;
        lblpowervalue.text = string.Format("{0}", (int)power);

        float f1 = blood / carAttri.maxHP;
        iconbloodSlider.value = f1;
        lblbloodvalue.text = string.Format("{0}", (int)blood);

        float f3 = energy / carAttri.maxMP;
        iconenergySlider.value = f3;
        lblEnergyvalue.text = string.Format("{0}", (int)energy);

        float f4 = velocity / carAttri.maxVel;
        iconvelocitySlider.value = f4;
        lblvelocityvalue.text = string.Format("{0}", (int)velocity);

        //  赋值技能
        string[] str = carAttri.skills.Split(',');
        // Needs at least two comma-separated ids and ignores entries past the second; with fewer
        // than two, the skill panels keep the previous car's text. int.Parse throws on an entry
        // that is not a whole number.
        if (str.Length >= 2)
        {
            UpdateSkillData(int.Parse(str[0]), int.Parse(str[1]));
        }

        //赋值车辆名称
        OnShowCarItem(cardata);
    }


    /// <summary>
    /// Fills the two skill panels independently; an id with no SkillConfig row leaves that panel as
    /// it was.
    /// </summary>
    private void UpdateSkillData(int skill1Level, int skill1Leve2)
    {
        SkillConfig skillData = SingletonTable<SkillConfigManager>.Instance.GetItem(skill1Level);
        if (skillData != null)
        {
            lblSkillName1.text = string.Format("{0}", skillData.name);
            lblSkillDesc1.text = string.Format("{0}", skillData.dscr);
            SkillIcon1.spriteName = skillData.icon;
        }

        SkillConfig skillDatalevel2 = SingletonTable<SkillConfigManager>.Instance.GetItem(skill1Leve2);
        if (skillDatalevel2 != null)
        {
            lblSkillName2.text = string.Format("{0}", skillDatalevel2.name);
            lblSkillDesc2.text = string.Format("{0}", skillDatalevel2.dscr);
            SkillIcon2.spriteName = skillDatalevel2.icon;
        }
    }

    //显示车辆信息
    private void OnShowCarItem(CarExchangeCtrl.OwnCarShop cardata)
    {
        //赋值兑换和替换
        if(cardata.have==1)  // 替换
        {
            // have equal to 1 shows the sell button and sale price; any other value shows the
            // exchange button and convert price.
            this.exchangebtn.SetActive(false);
            this.selloutbtn.SetActive(true);
            this.lblsellcurrency.text=string.Format("{0}",cardata.data.saleGold);
        }
        else
        {
            this.selloutbtn.SetActive(false);
            this.exchangebtn.SetActive(true);
            this.lblexccurrency.text=string.Format("{0}",cardata.data.convertGold);
        }

        //赋值名称
        BumperCarAttribute carAttri = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(cardata.data.id);
        // The name comes from the attribute row of cardata.data.id, not from the CarID given to
        // OnCatItem.
        this.lblCarName.text = string.Format("{0}", carAttri.name);

        //显示所需材料
        SetMaterialSlot(cardata);
    }

    /// <summary>
    /// Fills the six material slots and derives one flag: every count above zero. Each count is
    /// compared only with zero, so holding 1 of a part counts as enough. For example, counts 3, 1,
    /// 0, 2, 5, 1 make the flag false because of the third slot.
    /// </summary>
    private void SetMaterialSlot(CarExchangeCtrl.OwnCarShop cardata)
    {
        bool bAllEnough = true;
        //设置头
        CarModuleItem component1 = this.moduleslotGrid.transform.GetChild (0).GetComponent<CarModuleItem> ();
        int num1 = cardata.data.convertHead;
        int num2 = UISingleton<CarExchangeCtrl>.Instance.GetMaterial (num1);
        component1.Init (num1, num2);
        if (num2 <= 0) {
            bAllEnough = false;
        }
        //设置身体
        CarModuleItem carModuleItem2 = this.moduleslotGrid.transform.GetChild (1).GetComponent<CarModuleItem> ();
        int num3 = cardata.data.convertBody;
        int num4 = UISingleton<CarExchangeCtrl>.Instance.GetMaterial (num3);
        carModuleItem2.Init (num3, num4);
        if (num4 <= 0) {
            bAllEnough = false;
        }
        //设置尾翼
        CarModuleItem carModuleItem3 = this.moduleslotGrid.transform.GetChild (2).GetComponent<CarModuleItem> ();
        int num5 = cardata.data.convertTail;
        int num6 = UISingleton<CarExchangeCtrl>.Instance.GetMaterial (num5);
        carModuleItem3.Init (num5, num6);
        if (num6 <= 0) {
            bAllEnough = false;
        }
        //设置座椅
        CarModuleItem carModuleItem4 = this.moduleslotGrid.transform.GetChild (3).GetComponent<CarModuleItem> ();
        int num7 = cardata.data.convertChair;
        int num8 = UISingleton<CarExchangeCtrl>.Instance.GetMaterial (num7);
        carModuleItem4.Init (num7, num8);
        if (num8 <= 0) {
            bAllEnough = false;
        }
        //设置轮胎
        CarModuleItem carModuleItem5 = this.moduleslotGrid.transform.GetChild (4).GetComponent<CarModuleItem> ();
        int num9 = cardata.data.convertTire;
        int num10 = UISingleton<CarExchangeCtrl>.Instance.GetMaterial (num9);
        carModuleItem5.Init (num9, num10);
        if (num10 <= 0) {
            bAllEnough = false;
        }
        //设置灯管
        CarModuleItem carModuleItem6 = this.moduleslotGrid.transform.GetChild (5).GetComponent<CarModuleItem> ();
        int num11 = cardata.data.convertLamp;
        int num12 = UISingleton<CarExchangeCtrl>.Instance.GetMaterial (num11);
        carModuleItem6.Init (num11, num12);
        if (num12 <= 0) {
            bAllEnough = false;
        }

        // One flag drives the exchange and sell panels together, whichever of them is visible.
        this.iconexcBackground2.SetActive(!bAllEnough);
        this.iconsellBackground2.SetActive(!bAllEnough);
        if (bAllEnough)
        {
            // Colour components are written as 0–255 values divided by 255 because Unity's Color
            // takes 0–1; one outline colour marks the all-held state and the other the lacking
            // state.
            this.lblsellcurrency.effectColor = new Color(63.0f / 255.0f, 158.0f / 255.0f, 21.0f / 255.0f);
            this.lblexccurrency.effectColor = new Color(63.0f / 255.0f, 158.0f / 255.0f, 21.0f / 255.0f);
            this.lblexcdesc.effectColor = new Color(63.0f / 255.0f, 158.0f / 255.0f, 21.0f / 255.0f);
            this.lblselldesc.effectColor = new Color(63.0f / 255.0f, 158.0f / 255.0f, 21.0f / 255.0f);
        }
        else
        {
            this.lblsellcurrency.effectColor = new Color(71.0f / 255.0f, 71.0f / 255.0f, 69.0f / 255.0f);
            this.lblexccurrency.effectColor = new Color(71.0f / 255.0f, 71.0f / 255.0f, 69.0f / 255.0f);
            this.lblexcdesc.effectColor = new Color(71.0f / 255.0f, 71.0f / 255.0f, 69.0f / 255.0f);
            this.lblselldesc.effectColor = new Color(71.0f / 255.0f, 71.0f / 255.0f, 69.0f / 255.0f);
        }

        replRedRod.SetActive(bAllEnough);
        sellRedRod.SetActive(bAllEnough);
        
        // The controller's flag and its current car id and prices are updated last, after every
        // slot, so they match what the panel now shows.
        UISingleton<CarExchangeCtrl>.Instance.SetbMaterialEnough(bAllEnough);

        UISingleton<CarExchangeCtrl>.Instance.SetCurrCarId(cardata.data.id, cardata.data.convertGold, cardata.data.saleGold);
    }

    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();

        // Clears the controller state that SetMaterialSlot filled, so it does not outlive the
        // view.
        UISingleton<CarExchangeCtrl>.Instance.SetEmpty();
    }

    /// <summary>
    /// No extra work on open; the panel is filled only when OnCatItem is called.
    /// </summary>
    protected override void OnOpen()
    {

    }

    #region 拖动
    public void OnDragCarModel(GameObject go, Vector2 delta)
    {
        // Half a degree of yaw per pixel of horizontal drag, subtracted, so a drag of +20 pixels
        // turns the root by −10 degrees; vertical drag and the x and z angles are left alone.
        float detaX = delta.x * 0.5f;
        Vector3 vTempAngle = new Vector3(
            this.CarModelRoot.transform.localEulerAngles.x,
            this.CarModelRoot.transform.localEulerAngles.y-detaX,
            this.CarModelRoot.transform.localEulerAngles.z);
        
        Quaternion tempAngle = Quaternion.Euler(vTempAngle);
        this.CarModelRoot.transform.localRotation = tempAngle;
    }

    #endregion

    #region 车辆加载完成的回调
    private void LoadCarAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        // The result is dropped if the model root is gone or the load returned nothing.
        if (null == this.CarModelRoot)
        {
            return;
        }

        if (null == asset)
        {
            return;
        }

        if (this._CarObj != null)
        {
            // A load that finishes after another car was requested still replaces whatever is
            // shown, so with two loads in flight the one that completes last stays.
            GameObject.Destroy(this._CarObj);
        }

        this._CarObj = GameObject.Instantiate(asset) as GameObject;
        this._CarObj.transform.parent = this.CarModelRoot.transform;
        this._CarObj.transform.localPosition = Vector3.zero;
        this._CarObj.transform.localRotation = Quaternion.identity;
        this._CarObj.transform.localScale = Vector3.one;
        // The root and every child Transform found are moved to the layer named UI.
        this._CarObj.layer = LayerMask.NameToLayer("UI");

        if (this._CarObj.GetComponent<Rigidbody>() != null)
        {
            // Only the root's Rigidbody is removed; Unity's Destroy takes effect at the end of the
            // frame.
            GameObject.Destroy(this._CarObj.GetComponent<Rigidbody>());
        }
        Transform[] trans = this._CarObj.GetComponentsInChildren<Transform>();
        for (int i = 0; i < trans.Length; i++)
        {
            trans[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }

        // OnCatItem built this ParamData from carAttri.role, so the driver lookup uses the car's
        // role.
        Setequipment(param.iParam);
    }
    public void Setequipment(int resID)
    {
        // Only fitting rows of type 1 load a model; any other type or an unknown id loads nothing,
        // and resID travels on in the ParamData to LoadCharacterAssetCallBack.
        FittingData information = SingletonTable<FittingDataManager>.Instance.GetItem(resID);
        if (information == null)
            return;
        if (information.type == 1 && information != null)
        {
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Role,information.modename, LoadCharacterAssetCallBack, new ParamData(resID));
        }
    }
    /// <summary>
    /// The driver is parented under the car's "renwu" child; nothing is placed if _CarObj has been
    /// destroyed since. If it has been replaced, or lacks that child, the driver goes to the wrong place.
    /// </summary>
    private void LoadCharacterAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (null == this.CarModelRoot)
        {
            return;
        }

        if (null == asset)
        {
            return;
        }
        if (this._CarObj == null)
        {
            return;
        }
        GameObject characterObj = GameObject.Instantiate(asset) as GameObject;
        characterObj.transform.parent = this._CarObj.transform.Find("renwu");
        characterObj.transform.localPosition = Vector3.zero;
        characterObj.transform.localRotation = Quaternion.identity;
        characterObj.transform.localScale = Vector3.one;
        characterObj.layer = LayerMask.NameToLayer("UI");

        Transform[] trans = characterObj.GetComponentsInChildren<Transform>();
        for (int i = 0; i < trans.Length; i++)
        {
            trans[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }
    #endregion
}
