/*
 * Shows the player's cars in a grid, a detail panel with level, four attribute sliders and a
 * skill, and a drag-rotatable 3D preview of the selected car with its fittings. SetUI fills or
 * clones grid cells, maps each car id to its cell and picks an initial selection. It then fills
 * the three lineup slots. Selection goes through OnCatItem, which loads the car model
 * asynchronously. The model callback replaces the preview and records mount points, then InitCurr
 * requests the fittings, whose callbacks attach models under those mounts. During first-time
 * guidance, OnUpdate types out a hint one character at a time.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using DG.Tweening;

public class UILineupAdjustmentView : UIWindowViewBase
{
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
    private GameObject CarModelRoot;
    [SerializeField]
    private GameObject DragCarModel;
    [SerializeField]
    private UIScrollView ScrollView;
    [SerializeField]
    private UIGrid ItemGrid;
    /// <summary>
    /// SetUI points this at the first grid cell while first-time guidance is active. Clicking this
    /// cell moves guidance to its second step.
    /// </summary>
    public GameObject guideClickItem;

    /// <summary>
    /// Needs at least three entries, because SetUI fills indexes 0 to 2 from car1, car2 and car3.
    /// </summary>
    public List<LineupAdjustmentMyItem> _AdjustmentMyItems;
    [SerializeField]
    private GameObject guidCloseBtn;

    [SerializeField]
    private GameObject GuidanceParent;
    private int carID;

    /// <summary>
    /// The cell currently shown enlarged. Its scale is restored when a different cell is selected.
    /// </summary>
    LineupAdjustmentItem lastLineupAdjustmentItem;
    /// <summary>
    /// The car shown in the detail panel. OnCatItem skips a car with the same carid, and
    /// BeforeClose clears this field so the next opening redraws the panel.
    /// </summary>
    stMyCar curCar = null;

    /// <summary>
    /// Maps car id to its grid cell. SetUI overwrites existing entries, so each id points at the
    /// cell from the latest call.
    /// </summary>
    Dictionary<int, GameObject> _gameObjects = new Dictionary<int, GameObject>();

    public GameObject PointTo;
    /// <summary>
    /// Typewriter state: bupdatedialog turns typing on, _updatetime is the earliest time for the
    /// next character, updatedialog holds the text shown so far, and index is the next character of
    /// dialogs.
    /// </summary>
    bool bupdatedialog = false;
    float _updatetime = 0;
    StringBuilder updatedialog = new StringBuilder();
    /// <summary>
    /// dialogs1 is typed when guidance starts. dialogs2 is typed after the guided cell is clicked.
    /// </summary>
    string dialogs1 = "点击头像，加入队伍";
    string dialogs2 = "不同的关卡，用不同的车辆会更容易通关";

    string dialogs = string.Empty;
    int index = 0;
    [SerializeField]
    private UILabel _dialogs;
    /// <summary>
    /// Creates the six mount holders if needed, so the asset callbacks can set ObjPoint,
    /// CurGameObject and CurResID on them directly.
    /// </summary>
    protected override void OnAwake()
    {
        base.OnAwake();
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

    protected override void OnStart()
    {
        base.OnStart();
        // Guidance runs only when bGuidance and bFrist are both set. PointTo is placed on whatever
        // guideClickItem holds at that moment.
        UIEventListener.Get(DragCarModel).onDrag = OnDragCarModel;

        if (CommonDefines.bGuidance)
        {
            if (UISingleton<UICpyLevelCtrl>.Instance.bFrist == true)
            {

                GuidanceParent.SetActive(UISingleton<UICpyLevelCtrl>.Instance.bFrist);
                if (guideClickItem != null)
                {
                    // The added UIPanel is removed again when the guided cell is clicked.
                    guideClickItem.AddComponent<UIPanel>().depth = 53;
                    PointTo.transform.position = guideClickItem.transform.position;
                }

                UIEventListener.Get(guidCloseBtn).onClick = guidCloseBtnClick;

                dialogs = dialogs1;
                bupdatedialog = true;
            }
        }
    }
    void guidCloseBtnClick(GameObject go)
    {
        CloseSecondLevelUI();

    }
    /// <summary>
    /// The loop runs cars.Length + 1 times, and the extra last cell gets a null car. For example,
    /// with 3 cars and 2 existing children, cells 0 and 1 are reused, cells 2 and 3 are clones of
    /// item0, cell 3 is the empty slot, and any child from index 4 on is hidden. item0 is the
    /// grid's first child, so the grid must start with at least one child.
    /// </summary>
    public void SetUI(stMyCar[] cars, ZalviTix.s2c_copylevel_cars _cCopylevelCars)
    {
        var item0 = ItemGrid.transform.GetChild(0).gameObject;
        GameObject itemCat = null;
        for (int i = 0; i < cars.Length + 1; i++)
        {
            if (i < ItemGrid.transform.childCount)
            {
                itemCat = ItemGrid.transform.GetChild(i).gameObject;
            }
            else
            {
                itemCat = GameObject.Instantiate(item0) as GameObject;
            }

            if (!itemCat.activeInHierarchy)
                itemCat.SetActive(true);

            // A clone has no parent, so it is attached to the grid and its local transform is
            // reset. Reused cells get the same reset.
            itemCat.transform.parent = ItemGrid.transform;
            itemCat.transform.localPosition = Vector3.zero;
            itemCat.transform.localRotation = Quaternion.identity;
            itemCat.transform.localScale = Vector3.one;

            LineupAdjustmentItem _lineupAdjustmentItem = itemCat.GetComponent<LineupAdjustmentItem>();

            stMyCar car = null;
            if (i < cars.Length)
            {
                car = cars[i];
                OnClickCatItem(car, itemCat, _lineupAdjustmentItem);

                if (_gameObjects.ContainsKey(car.carid))
                {
                    _gameObjects[car.carid] = itemCat;
                }
                else
                {
                    _gameObjects.Add(car.carid, itemCat);
                }

            }
            else
            {
                // Clears any click handler left on this cell from an earlier call in which it held
                // a car.
                UIEventListener.Get(itemCat).onClick = null;
            }

            // The cell is given a 1-based position.
            _lineupAdjustmentItem.Init(car, i + 1);

        }

        if (CommonDefines.bGuidance && UISingleton<UICpyLevelCtrl>.Instance.bFrist && ItemGrid.transform.childCount > 0)
            guideClickItem = ItemGrid.transform.GetChild(0).gameObject;

        for (int i = cars.Length + 1; i < ItemGrid.transform.childCount; i++)
        {
            ItemGrid.transform.GetChild(i).gameObject.SetActive(false);
        }

        // In battle mode, a battleCarID of 0 or an id that is in none of the three slots selects
        // cars[0]. A matching slot selects that car only if it has a cell. Outside battle mode,
        // only the first non-zero slot in order car1, car2, car3 is tried, with no fallback to
        // later slots. When every slot is 0, cars[0] is selected. Both fallbacks need cars to be
        // non-empty.
        if (UISingleton<LineupAdjustmentCtrl>.Instance.bBattle)
        {
            if (UISingleton<LineupAdjustmentCtrl>.Instance.battleCarID == 0)
            {
                SetInit(cars[0].carid, item0);
            }
            else if (_cCopylevelCars.car1 == UISingleton<LineupAdjustmentCtrl>.Instance.battleCarID)
            {
                if (_gameObjects.ContainsKey(_cCopylevelCars.car1))
                {
                    SetInit(_cCopylevelCars.car1, _gameObjects[_cCopylevelCars.car1]);
                }
            }
            else if (_cCopylevelCars.car2 == UISingleton<LineupAdjustmentCtrl>.Instance.battleCarID)
            {
                if (_gameObjects.ContainsKey(_cCopylevelCars.car2))
                {
                    SetInit(_cCopylevelCars.car2, _gameObjects[_cCopylevelCars.car2]);
                }
            }
            else if (_cCopylevelCars.car3 == UISingleton<LineupAdjustmentCtrl>.Instance.battleCarID)
            {
                if (_gameObjects.ContainsKey(_cCopylevelCars.car3))
                {
                    SetInit(_cCopylevelCars.car3, _gameObjects[_cCopylevelCars.car3]);
                }
            }
            else
            {
                SetInit(cars[0].carid, item0);
            }
        }
        else
        {
            if (_cCopylevelCars.car1 != 0)
            {
                if (_gameObjects.ContainsKey(_cCopylevelCars.car1))
                {
                    SetInit(_cCopylevelCars.car1, _gameObjects[_cCopylevelCars.car1]);
                }
            }
            else if (_cCopylevelCars.car2 != 0)
            {
                if (_gameObjects.ContainsKey(_cCopylevelCars.car2))
                {
                    SetInit(_cCopylevelCars.car2, _gameObjects[_cCopylevelCars.car2]);
                }
            }
            else if (_cCopylevelCars.car3 != 0)
            {
                if (_gameObjects.ContainsKey(_cCopylevelCars.car3))
                {
                    SetInit(_cCopylevelCars.car3, _gameObjects[_cCopylevelCars.car3]);
                }
            }
            else
            {
                SetInit(cars[0].carid, item0);
            }
        }

        // Lays the cells out again after the activation changes above.
        ItemGrid.Reposition();

        // A zero slot shows an empty lineup entry. A non-zero id with no attribute row leaves that
        // entry unchanged.
        if (_cCopylevelCars.car1 != 0)
        {
            var item = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(_cCopylevelCars.car1);
            if (item != null)
            {
                _AdjustmentMyItems[0].Init(item);
            }
        }
        else
        {
            _AdjustmentMyItems[0].Init(null);
        }
        if (_cCopylevelCars.car2 != 0)
        {
            var item = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(_cCopylevelCars.car2);
            if (item != null)
            {
                _AdjustmentMyItems[1].Init(item);
            }
        }
        else
        {
            _AdjustmentMyItems[1].Init(null);
        }
        if (_cCopylevelCars.car3 != 0)
        {
            var item = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(_cCopylevelCars.car3);
            if (item != null)
            {
                _AdjustmentMyItems[2].Init(item);
            }
        }
        else
        {
            _AdjustmentMyItems[2].Init(null);
        }
    }
    /// <summary>
    /// Selects a car without a click. It fetches the player's own record for the id, fills the
    /// detail panel, enlarges the given cell and shrinks the previously enlarged one.
    /// </summary>
    void SetInit(int carID, GameObject carItem0)
    {
        OnCatItem(CoreGame.Instance.ClientPlayerInstance.GetSingleCar(carID));
        LineupAdjustmentItem _lineupAdjustmentItem = carItem0.GetComponent<LineupAdjustmentItem>();
        _lineupAdjustmentItem.OnPlayScale(ScrollView);
        if (lastLineupAdjustmentItem != null && _lineupAdjustmentItem != lastLineupAdjustmentItem)
        {
            lastLineupAdjustmentItem.OnRecoverScale();
        }
        lastLineupAdjustmentItem = _lineupAdjustmentItem;
    }
    /// <summary>
    /// The handler captures this cell's car and component. Each click enlarges the cell, shrinks
    /// the previous selection, fills the detail panel and passes the car id to ToBattle.
    /// </summary>
    void OnClickCatItem(stMyCar cars, GameObject catItem, LineupAdjustmentItem _lineupAdjustmentItem)
    {
        UIEventListener.Get(catItem).onClick = (GameObject obj) =>
        {
            _lineupAdjustmentItem.OnPlayScale(ScrollView);
            carID = cars.carid;

            if (lastLineupAdjustmentItem != null && _lineupAdjustmentItem != lastLineupAdjustmentItem)
            {
                lastLineupAdjustmentItem.OnRecoverScale();
                lastLineupAdjustmentItem = _lineupAdjustmentItem;
            }
            OnCatItem(cars);

            UISingleton<LineupAdjustmentCtrl>.Instance.ToBattle(cars.carid);
            // The second guidance step happens only when the guided cell is clicked. It swaps in
            // dialogs2, moves the pointer to the close button, removes the added panel and
            // restarts typing from an empty text.
            if (CommonDefines.bGuidance && UISingleton<UICpyLevelCtrl>.Instance.bFrist && guideClickItem == catItem)
            {
                dialogs = dialogs2;
                PointTo.transform.position = guidCloseBtn.transform.position;
                guidCloseBtn.SetActive(true);
                if(guideClickItem.GetComponent<UIPanel>()!=null)
                    Destroy(guideClickItem.GetComponent<UIPanel>());

                index = 0;
                updatedialog.Remove(0, updatedialog.Length);
                bupdatedialog = true;
            }
        };
    }
    /// <summary>
    /// Reselecting the same carid returns early, so the model is not loaded again. The car record
    /// travels with the load request so the callback can fit that car's parts.
    /// </summary>
    void OnCatItem(stMyCar cars)
    {
        if (curCar != null && curCar.carid == cars.carid)
        {
            return;
        }
        curCar = cars;
        BumperCarAttribute _BumperCarAttribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(cars.carid);
        if (_BumperCarAttribute != null)
        {
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Car, _BumperCarAttribute.resource_name, LoadCarAssetCallBack, new ParamData(cars));
        }

        lblLevel.text = string.Format("{0}", cars.level);
        // Each slider is the car's base value over the table maximum, for example 30 of 120 gives
        // 0.25. The sliders keep their previous values when no attribute row is found.
        if (_BumperCarAttribute != null)
        {
            float power = (float)(cars.baseHurt / _BumperCarAttribute.maxHurt);
            iconpowerSlider.value = power;
            lblpowervalue.text = string.Format("{0}", (int)(cars.baseHurt));

            float blood = (float)(cars.baseHP / _BumperCarAttribute.maxHP);
            iconbloodSlider.value = blood;
            lblbloodvalue.text = string.Format("{0}", (int)(cars.baseHP));

            float energy = (float)(cars.baseMP / _BumperCarAttribute.maxMP);
            iconenergySlider.value = energy;
            lblEnergyvalue.text = string.Format("{0}", (int)(cars.baseMP));

            float velocity = (float)(cars.baseSpeed / _BumperCarAttribute.maxVel);
            iconvelocitySlider.value = velocity;
            lblvelocityvalue.text = string.Format("{0}", (int)(cars.baseSpeed));
        }

        // The skill row is looked up by skill2Level. When no row is found, the skill widgets keep
        // their previous content.
        SkillConfig _SkillConfig = SingletonTable<SkillConfigManager>.Instance.GetItem(cars.skill2Level);
        if (_SkillConfig != null)
        {
            lblSkillName1.text = string.Format("{0}", _SkillConfig.name);
            lblSkillDesc1.text = string.Format("{0}", _SkillConfig.dscr);
            SkillIcon1.spriteName = _SkillConfig.icon;
        }

    }
    protected override void BeforeClose()
    {
        base.BeforeClose();
        // Clearing curCar lets the next opening redraw the panel for the same car.
        UISingleton<LineupAdjustmentCtrl>.Instance.BeforeClose();

        curCar = null;
    }
    protected override void OnOpen()
    {
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        UpdateDialog();
    }
    void UpdateDialog()
    {
        if (bupdatedialog)
        {
            // At most one character is added per update, and at least 0.02 s apart. A 10-character
            // string therefore takes ten ticks, about 0.2 s or more, plus one more tick to finish.
            // On finishing, typing stops and CheckpointInfoCtrl.bStart is set to true.
            if (Time.time > _updatetime)
            {
                if (index >= dialogs.Length)
                {
                    bupdatedialog = false;

                    if (!UISingleton<CheckpointInfoCtrl>.Instance.bStart)
                    {
                        UISingleton<CheckpointInfoCtrl>.Instance.bStart = true;
                    }
                }
                else
                {

                    updatedialog.Append(dialogs[index]);
                    _dialogs.text = updatedialog.ToString();
                    index++;
                    _updatetime = Time.time + 0.02f;
                }

            }
        }
    }

    /// <summary>
    /// Only horizontal drag is used. It turns the model about its local Y axis by half a degree per
    /// unit of delta, so a drag of +10 turns it by -5 degrees.
    /// </summary>
    public void OnDragCarModel(GameObject go, Vector2 delta)
    {
        float x = delta.x * 0.50f;
        Vector3 vector3 = new Vector3(CarModelRoot.transform.localEulerAngles.x, CarModelRoot.transform.localEulerAngles.y - x, CarModelRoot.transform.localEulerAngles.z);
        Quaternion quaternion = Quaternion.Euler(vector3);
        CarModelRoot.transform.localRotation = quaternion;
    }
    private GameObject _CarObj;
    /// <summary>
    /// A null asset or a destroyed root ignores the result. The earlier model is destroyed first,
    /// together with any fittings attached under its mounts.
    /// </summary>
    private void LoadCarAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (null == asset)
            return;

        if (CarModelRoot == null)
            return;
        if (_CarObj != null)
        {
            GameObject.Destroy(_CarObj);
        }

        if (null == asset)
        {
            return;
        }
        _CarObj = (GameObject.Instantiate(asset) as GameObject);
        _CarObj.transform.parent = CarModelRoot.transform;
        _CarObj.transform.localPosition = Vector3.zero;
        _CarObj.transform.localRotation = Quaternion.identity;
        _CarObj.transform.localScale = Vector3.one;
        // Every node is moved to the UI layer. The Rigidbody is removed from the root.
        _CarObj.layer = LayerMask.NameToLayer("UI");
        if (_CarObj.GetComponent<Rigidbody>() != null)
        {
            GameObject.Destroy(_CarObj.GetComponent<Rigidbody>());
        }

        Transform[] childs = _CarObj.GetComponentsInChildren<Transform>();
        for (int i = 0; i < childs.Length; i++)
        {
            childs[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }

        // The named children must exist in the car prefab, because a missing one throws here
        // before any fitting is requested. Accelerate mounts on the root itself. Headdress gets
        // its mount only once a character has loaded.
        Character.ObjPoint = _CarObj.transform.Find("renwu").gameObject;
        Balloon.ObjPoint = _CarObj.transform.Find("qiqiu").gameObject;
        Engine.ObjPoint = _CarObj.transform.Find("yinqing").gameObject;
        Accelerate.ObjPoint = _CarObj;
        Decorate.ObjPoint = _CarObj.transform.Find("chetouzhuangshi").gameObject;
        this.InitCurr(param._stMyCar);
    }
    public PartsShopCarModeInfo Character;
    public PartsShopCarModeInfo Engine;
    public PartsShopCarModeInfo Balloon;
    public PartsShopCarModeInfo Accelerate;
    public PartsShopCarModeInfo Decorate;
    public PartsShopCarModeInfo Headdress;

    int[] intlist;

    /// <summary>
    /// Fittings come from the player's stored record for this car id, not from the passed object.
    /// The loop requests all but the last entry. For example, with {A, B, C, D}, A to C are
    /// requested here and D is requested by LoadCharacterAssetCallBack, so D loads only after a
    /// character fitting has loaded.
    /// </summary>
    void InitCurr(stMyCar _car)
    {
        if (CoreGame.Instance.ClientPlayerInstance.GetSingleCar(_car.carid) != null)
        {
            intlist = CoreGame.Instance.ClientPlayerInstance.GetSingleCar(_car.carid).fittings;
            for (int i = 0; i < intlist.Length - 1; i++)
            {
                if (intlist != null)
                    Setequipment(intlist[i]);
            }
        }
        else
        {
            ClientLog.Instance.Log("GlobalDataMgr.Insance.stMyCarDic noContainsKey" + CoreGame.Instance.ClientPlayerInstance.carID);
        }
    }

    /// <summary>
    /// Dispatches on fitting type: 1 is a character model, 2 an engine effect named by effect_ui, 3
    /// a balloon, 5 a front decoration and 6 a headdress. Any other type loads nothing. Types 1 to
    /// 3 send the id as the parameter, and types 5 and 6 send the whole row, which is what each
    /// callback reads CurResID from.
    /// </summary>
    public void Setequipment(int resID)
    {
        FittingData _FittingData = SingletonTable<FittingDataManager>.Instance.GetItem(resID);
        if (_FittingData == null)
        {
            return;
        }
        if (_FittingData.type == 3)
        {
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Parts, _FittingData.modename, LoadBalloonAssetCallBack, new ParamData(resID));
        }

        if (_FittingData.type == 1)
        {
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Role, _FittingData.modename, LoadCharacterAssetCallBack, new ParamData(resID));
        }

        if (_FittingData.type == 2)
        {
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, _FittingData.effect_ui, LoadEngineAssetCallBack, new ParamData(resID));
        }

        if (_FittingData.type == 5)
        {
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Parts, _FittingData.modename, LoadDecorateAssetCallBack, new ParamData(_FittingData));
        }

        if (_FittingData.type == 6)
        {
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Parts, _FittingData.modename, LoadHeaddressAssetCallBack, new ParamData(_FittingData));
        }


    }
    /// <summary>
    /// Attaches to the bone mount that the character callback stored, so it needs a character to
    /// have loaded first.
    /// </summary>
    private void LoadHeaddressAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (null == asset)
            return;

        if (CarModelRoot == null)
            return;

        Headdress.CurResID = param._FittingData.id;
        Headdress.CurGameObject = (GameObject.Instantiate(asset) as GameObject);
        Headdress.CurGameObject.transform.parent = Headdress.ObjPoint.transform;
        Headdress.CurGameObject.transform.localPosition = Vector3.zero;
        Headdress.CurGameObject.transform.localRotation = Quaternion.identity;
        Headdress.CurGameObject.transform.localScale = Vector3.one;
        Headdress.CurGameObject.layer = LayerMask.NameToLayer("UI");

        Transform[] childs = Headdress.CurGameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < childs.Length; i++)
        {
            childs[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }

    private void LoadDecorateAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (null == asset)
            return;

        if (CarModelRoot == null)
            return;

        Decorate.CurResID = param._FittingData.id;
        Decorate.CurGameObject = (GameObject.Instantiate(asset) as GameObject);
        Decorate.CurGameObject.transform.parent = Decorate.ObjPoint.transform;
        Decorate.CurGameObject.transform.localPosition = Vector3.zero;
        Decorate.CurGameObject.transform.localRotation = Quaternion.identity;
        Decorate.CurGameObject.transform.localScale = Vector3.one;
        Decorate.CurGameObject.layer = LayerMask.NameToLayer("UI");

        Transform[] childs = Decorate.CurGameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < childs.Length; i++)
        {
            childs[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }

    private void LoadEngineAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (CarModelRoot == null)
            return;

        if (null == asset)
            return;

        Engine.CurResID = param.iParam;
        Engine.CurGameObject = (GameObject.Instantiate(asset) as GameObject);
        Engine.CurGameObject.transform.parent = Engine.ObjPoint.transform;
        Engine.CurGameObject.transform.localPosition = Vector3.zero;
        Engine.CurGameObject.transform.localRotation = Quaternion.identity;
        Engine.CurGameObject.transform.localScale = Vector3.one;
        Engine.CurGameObject.layer = LayerMask.NameToLayer("UI");

        Transform[] childs = Engine.CurGameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < childs.Length; i++)
        {
            childs[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }

    /// <summary>
    /// A missing mount discards the balloon. If the balloon has an Animator, it starts in its
    /// "Initialloop" state.
    /// </summary>
    private void LoadBalloonAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (CarModelRoot == null)
            return;

        if (null == asset || null == Balloon.ObjPoint)
            return;

        Balloon.CurGameObject = (GameObject.Instantiate(asset) as GameObject);
        Balloon.CurGameObject.transform.parent = Balloon.ObjPoint.transform;
        Balloon.CurGameObject.transform.localPosition = Vector3.zero;
        Balloon.CurGameObject.transform.localRotation = Quaternion.identity;
        Balloon.CurGameObject.transform.localScale = Vector3.one;
        Balloon.CurGameObject.layer = LayerMask.NameToLayer("UI");
        Balloon.CurResID = param.iParam;

        Transform[] childs = Balloon.CurGameObject.GetComponentsInChildren<Transform>();
        Animator animator = Balloon.CurGameObject.GetComponent<Animator>();

        if (animator != null)
            animator.Play("Initialloop");

        for (int i = 0; i < childs.Length; i++)
        {
            childs[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }

    private void LoadCharacterAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (CarModelRoot == null)
            return;

        if (null == asset || null == Character.ObjPoint)
            return;

        Character.CurGameObject = (GameObject.Instantiate(asset) as GameObject);
        Character.CurGameObject.transform.parent = Character.ObjPoint.transform;
        Character.CurGameObject.transform.localPosition = Vector3.zero;
        Character.CurGameObject.transform.localRotation = Quaternion.identity;
        Character.CurGameObject.transform.localScale = Vector3.one;
        Character.CurGameObject.layer = LayerMask.NameToLayer("UI");
        Character.CurResID = param.iParam;

        // The headdress mount is a bone inside the character model, found by this path, and it
        // must exist. Only after it is set is the held-back last fitting requested.
        Headdress.ObjPoint = Character.CurGameObject.transform.Find("Bone001/Bone002/toushi").gameObject;

        Transform[] childs = Character.CurGameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < childs.Length; i++)
        {
            childs[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }
        LoadHeaddress();
    }

    /// <summary>
    /// Assumes intlist still holds the fittings read by the most recent InitCurr.
    /// </summary>
    void LoadHeaddress()
    {
        Setequipment(intlist[intlist.Length - 1]);
    }


}
