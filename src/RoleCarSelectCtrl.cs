/*
 * Drives the character-and-car selection screen. When the window loads, each SelectRolecarInfo row
 * is placed under the matching child of the scene object RotationCarRoot: the car asset is loaded
 * first, and its callback then loads the driver asset and attaches it to the car. Left and right
 * buttons step one shared index over three preset angles, update the shown entry and the car and
 * person ids, and start a rotation that Update eases toward the target each frame. The random
 * button joins one piece from each of three name lists. Confirm validates the name and sends the
 * choice, and the server reply stores the car on the client player and loads the main scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Res_Freemake;
using DG.Tweening;
using ZalviTix;

public class RoleCarSelectCtrl : UISingleton<RoleCarSelectCtrl>, ISystemCtrl
{
    public UIRoleCarSelectView m_UIRoleCarSelectView;
    public UnityEngine.GameObject RotationCarRoot;
    /// <summary>
    /// Index into both rotationAngles and m_rolecars. It starts at 0, matching the first row shown
    /// by SetAllData.
    /// </summary>
    int index = 0;
    /// <summary>
    /// True while the root is turning. Left and right ignore clicks until UpdateRotation clears it
    /// within 1 degree of the target.
    /// </summary>
    private bool bStartMove = false;
    private SelectRolecarInfo[] m_rolecars;
    /// <summary>
    /// Slerp speed per second. UpdateRotation sets it to 4 on arrival, so 6 applies only until the
    /// first rotation finishes.
    /// </summary>
    public float smoothtime = 6f;
    /// <summary>
    /// Three angles 120 degrees apart about the vertical axis, one per slot. Index 0, 1 and 2 turn
    /// the root to 0, 120 and 240 degrees.
    /// </summary>
    UnityEngine.Vector3[] rotationAngles =
    {
        new UnityEngine.Vector3(0, 0, 0),
        new UnityEngine.Vector3(0, 120, 0),
        new UnityEngine.Vector3(0, 240, 0)
    };

    private SelectRolecarInfo targetRolecar;
    private string targetname;
    /// <summary>
    /// Together with _PersonID, this is what confirm sends. Both are recomputed whenever the shown
    /// row changes.
    /// </summary>
    private int _CarID;
    private int _PersonID;
    /// <summary>
    /// Entry i of each of the three lists comes from row i of the random-name table. GetRandomName
    /// picks from the lists independently.
    /// </summary>
    private System.Collections.Generic.List<string> _name1Lst = new System.Collections.Generic.List<string>();
    private System.Collections.Generic.List<string> _name2Lst = new System.Collections.Generic.List<string>();
    private System.Collections.Generic.List<string> _name3Lst = new System.Collections.Generic.List<string>();

    /// <summary>
    /// Each subscription here has a matching removal in Dispose.
    /// </summary>
    public RoleCarSelectCtrl()
    {
        DispatcherBase<UIDispatcher, Object[], string>.Instance.AddEventLisntener("UIRoleCarSelectView_leftbtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoleCarSelectLeft));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.AddEventLisntener("UIRoleCarSelectView_rightbtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoleCarSelectRight));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.AddEventLisntener("UIRoleCarSelectView_randombtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoleCarSelectRandom));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.AddEventLisntener("UIRoleCarSelectView_confirmbtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoleCarSelectConfirm));
    }
    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);

    }

    void GetUIWindowViewBase(UnityEngine.GameObject obj)
    {
        m_UIRoleCarSelectView = obj.GetComponent<UIRoleCarSelectView>();
        SetAllData();
    }

    void SetAllData()
    {
        // Fills the name lists first so the random button has data once the window is open.
        LoadRandomNameData();
        m_rolecars = SingletonTable<SelectRolecarInfoManager>.Instance.GetAllItem();
        // The scene needs an object named RotationCarRoot with at least as many children as there
        // are table rows. Child i holds the model for row i.
        RotationCarRoot = UnityEngine.GameObject.Find("RotationCarRoot");
        for (int i = 0; i < m_rolecars.Length; ++i)
        {
            SetSingleData(RotationCarRoot.transform.GetChild(i).gameObject, m_rolecars[i]);
        }

        // Shows the first row and resolves its ids in two steps: the car attribute's role selects
        // a fitting, and that fitting's role becomes _PersonID. Unlike SetSingleData, these
        // lookups are not null-checked here.
        targetRolecar = m_rolecars[0];
        this.m_UIRoleCarSelectView.SetUI(targetRolecar);
        _CarID = targetRolecar.CarID;
        BumperCarAttribute attribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(_CarID);
        FittingData pfitting = SingletonTable<FittingDataManager>.Instance.GetItem(attribute.role);
        _PersonID = pfitting.role;
    }

    void SetSingleData(UnityEngine.GameObject posi, SelectRolecarInfo rolecar)
    {
        // A missing attribute or fitting is logged and leaves that slot empty.
        BumperCarAttribute attribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(rolecar.CarID);
        if (attribute == null)
        {
            ClientLog.Instance.LogError("attribute is null...............");
            return;
        }
        FittingData pfitting = SingletonTable<FittingDataManager>.Instance.GetItem(attribute.role);
        if (pfitting == null)
        {
            ClientLog.Instance.LogError("fitting is null...............");
            return;
        }
        // The fitting's role id travels with the slot object in ParamData, so the callback can
        // load the matching driver.
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Car, attribute.resource_name, LoadCarAssetCallBack, new ParamData(posi, pfitting.role));
    }

    void LoadCarAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        // A failed load leaves the slot empty without a log.
        if (null == asset)
        {
            return;
        }
        UnityEngine.GameObject prefab = UnityEngine.Object.Instantiate(asset) as UnityEngine.GameObject;
        if (prefab.GetComponent<UnityEngine.Rigidbody>() != null)
        {
            // Removes any Rigidbody so the display model is not moved by physics.
            UnityEngine.Object.Destroy(prefab.GetComponent<UnityEngine.Rigidbody>());
        }
        UnityEngine.GameObject posi = param.Obj;
        int roleID = param.iParam;
        // Parenting to the slot and resetting to a local identity transform puts the car at the
        // slot origin and makes it turn with RotationCarRoot.
        prefab.transform.parent = posi.transform;
        prefab.transform.localPosition = UnityEngine.Vector3.zero;
        prefab.transform.localRotation = UnityEngine.Quaternion.identity;
        prefab.transform.localScale = UnityEngine.Vector3.one;

        RoleConfigData roleconfig = SingletonTable<RoleConfigDataManager>.Instance.GetItem(roleID);
        if (roleconfig == null)
        {
            ClientLog.Instance.LogError("role is null.......................");
            return;
        }

        // The driver loads only after the car exists, since the new car instance is passed as its
        // parent.
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Role, roleconfig.resource, LoadRoleAssetCallBack, new ParamData(prefab));
    }

    void LoadRoleAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (null == asset)
        {
            return;
        }
        UnityEngine.GameObject carPrefab = param.Obj;
        UnityEngine.GameObject rolePrefab = UnityEngine.Object.Instantiate(asset) as UnityEngine.GameObject;
        rolePrefab.transform.parent = carPrefab.transform;
        rolePrefab.transform.localPosition = UnityEngine.Vector3.zero;
        rolePrefab.transform.localRotation = UnityEngine.Quaternion.identity;
        rolePrefab.transform.localScale = UnityEngine.Vector3.one;
    }

    void RoleCarSelectConfirm(object[] p)
    {
        // An empty name shows message 24 and a name longer than 8 shows message 25. Length counts
        // UTF-16 units, so eight Chinese characters pass and nine show 25.
        if (m_UIRoleCarSelectView.m_uiInput.value == null || m_UIRoleCarSelectView.m_uiInput.value == string.Empty)
        {
            UISingleton<MessageCtrl>.Instance.Show(24, UIMessageType.none);
            
            return;
        }
        string str = m_UIRoleCarSelectView.m_uiInput.value;
        int length = str.Length;
        if (length > 8)
        {
            UISingleton<MessageCtrl>.Instance.Show(25, UIMessageType.none); 
            return;
        }

        ZalviTix.NetRequest.Send_choose_car_Msg(_PersonID, _CarID, m_UIRoleCarSelectView.m_uiInput.value);
    }

    public void ReceiveRoleCarData(ZalviTix.s2c_choose_car msg)
    {
        // Closes the view first, takes the car's first fitting as the role id and stores the car,
        // then starts the main-scene load and refreshes currency, name and head displays.
        m_UIRoleCarSelectView.Close();
        CoreGame.Instance.ClientPlayerInstance.SetRoleID(msg.car.fittings[0]);
        CoreGame.Instance.ClientPlayerInstance.SetCarID(msg.car.carid);
        CoreGame.Instance.ClientPlayerInstance.SetCar(msg.car);
        SceneMgr.Instance.LoadToMainScene(loadMainSceneFinishCallBack);
        UISingleton<CurrencyResCtrl>.Instance.RefreshNum();
        UISingleton<MainMenuCtrl>.Instance.RefreshNameInfo();
        UISingleton<MainMenuCtrl>.Instance.RefreshHeadInfo();
    }

    /// <summary>
    /// The scene-load callback only writes a log line.
    /// </summary>
    static private void loadMainSceneFinishCallBack(ParamData _paramData)
    {
        UnityEngine.Debug.Log("场景加载完成回调");
    }


    private void LoadRandomNameData()
    {
        // Clearing first keeps reopened windows from duplicating entries.
        _name1Lst.Clear();
        _name2Lst.Clear();
        _name3Lst.Clear();

        RandomNameConfigData[] _dataLst = SingletonTable<RandomNameConfigManager>.Instance.GetAllItem();
        if (_dataLst == null || _dataLst.Length == 0)
        {
            return;
        }
        for (int i = 0; i < _dataLst.Length; i++)
        {
            _name1Lst.Add(_dataLst[i].name1);
            _name2Lst.Add(_dataLst[i].name2);
            _name3Lst.Add(_dataLst[i].name3);
        }
    }
    private string GetRandomName()
    {
        // The int overload of UnityEngine.Random.Range excludes its upper bound, so each index
        // lies in 0 to Count-1. The three picks are independent, so the pieces can come from
        // different rows.
        int index1 = UnityEngine.Random.Range(0, _name1Lst.Count);
        int index2 = UnityEngine.Random.Range(0, _name2Lst.Count);
        int index3 = UnityEngine.Random.Range(0, _name3Lst.Count);
        return _name1Lst[index1] + _name2Lst[index2] + _name3Lst[index3];
    }

    void RoleCarSelectRandom(Object[] p)
    {
        SetRoleName();
    }

    void SetRoleName()
    {
        targetname = GetRandomName();
        this.m_UIRoleCarSelectView.SetInput(targetname);
    }
    bool bStopMove = false;
    /// <summary>
    /// bStopMove marks that light_02 is playing. OnStopMove stops it once and clears the flag, so
    /// repeated calls during the last 10 degrees stop the light only once.
    /// </summary>
    public void OnStartMove()
    {
        bStopMove = true;
        m_UIRoleCarSelectView.OnPlaylight_02();
    }
    public void OnStopMove()
    {
        if (bStopMove)
        {
            m_UIRoleCarSelectView.OnStoplight_02();
            bStopMove = false;
        }
    }
    void RoleCarSelectRight(Object[] p)
    {
        if (bStartMove) { return; }
        // Wraps past the last angle back to 0. For example, index 2 becomes 3 and then 0.
        index++;
        if (index > rotationAngles.Length - 1)
        {
            index = 0;
        }
        bStartMove = true;
        
        OnStartMove();
        // The same index selects the table row, so row i, angle i and child i stay together. The
        // id lookups repeat the two steps used in SetAllData.
        targetRolecar = m_rolecars[index];
        this.m_UIRoleCarSelectView.SetUI(targetRolecar);
        _CarID = targetRolecar.CarID;
        BumperCarAttribute attribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(_CarID);
        FittingData pfitting = SingletonTable<FittingDataManager>.Instance.GetItem(attribute.role);
        _PersonID = pfitting.role;
    }

    void RoleCarSelectLeft(Object[] p)
    {
        if (bStartMove) { return; }
        index--;
        // Wraps from -1 to 2, the last of the three angles.
        if (index < 0) index = 2;
        bStartMove = true;
        OnStartMove();
        targetRolecar = m_rolecars[index];
        this.m_UIRoleCarSelectView.SetUI(targetRolecar);
        _CarID = targetRolecar.CarID;
        BumperCarAttribute attribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(_CarID);
        FittingData pfitting = SingletonTable<FittingDataManager>.Instance.GetItem(attribute.role);
        _PersonID = pfitting.role;
    }
    void UpdateRotation()
    {
        if (bStartMove)
        {
            // Each frame moves the root a fraction of deltaTime*smoothtime of the remaining
            // rotation; at 60 fps with speed 6 that fraction is 0.1. Within 10 degrees the light
            // is stopped. Within 1 degree the rotation snaps exactly to the target, the speed
            // becomes 4 and movement ends.
            UnityEngine.Quaternion targetRotation = UnityEngine.Quaternion.Euler(rotationAngles[index]);
            RotationCarRoot.transform.localRotation = UnityEngine.Quaternion.Slerp(RotationCarRoot.transform.localRotation, targetRotation, UnityEngine.Time.deltaTime * smoothtime);
            if (UnityEngine.Quaternion.Angle(RotationCarRoot.transform.localRotation, targetRotation) < 10f)
            {
                OnStopMove();
            }
            if (UnityEngine.Quaternion.Angle(RotationCarRoot.transform.localRotation, targetRotation) < 1f)
            {
                smoothtime = 4;
                bStartMove = false;
                RotationCarRoot.transform.localRotation = targetRotation;
            }
        }
    }
    /// <summary>
    /// Rotation advances only when something calls this each frame.
    /// </summary>
    public void Update()
    {
        UpdateRotation();
    }

    public override void Dispose()
    {
        base.Dispose();
        DispatcherBase<UIDispatcher, Object[], string>.Instance.RemoveEventListener("UIRoleCarSelectView_leftbtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoleCarSelectLeft));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.RemoveEventListener("UIRoleCarSelectView_rightbtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoleCarSelectRight));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.RemoveEventListener("UIRoleCarSelectView_randombtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoleCarSelectRandom));
        DispatcherBase<UIDispatcher, Object[], string>.Instance.RemoveEventListener("UIRoleCarSelectView_confirmbtn", new DispatcherBase<UIDispatcher, Object[], string>.OnActionHandler(RoleCarSelectConfirm));
    }
}
