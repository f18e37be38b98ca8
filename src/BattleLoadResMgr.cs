/*
 * Loads and places the models a battle needs, one asynchronous step after another. StartLoadRes
 * loads shared textures first. OnStatisticsNum then counts every effect row and every nonzero car
 * part into AllModelNum and AllAssetMaxNum. Effects load one at a time, and after them each car
 * runs its own chain: body, role, headwear, balloon, engine, decoration. Every finished piece
 * calls OnUpdatePerResLoadCallBall to move the loading bar and CheckLoaded to count down, and the
 * first time the count reaches zero the special assets load and the finish callback runs. The
 * _Single methods build one car along the same chain without touching the counters.
 */
using System;
using UnityEngine;
using ZalviTix;

/// <summary>
/// 加载资源、实例化游戏里需要的对象
/// </summary>
public class BattleLoadResMgr
{
    #region 单例
    /// <summary>
    /// Shared instance, created on the first call to Instanece and returned unchanged by every
    /// later call.
    /// </summary>
    private static BattleLoadResMgr _instance = null;
    public static BattleLoadResMgr Instanece()
    {
        if (_instance == null)
        {
            _instance = new BattleLoadResMgr();
        }
        return _instance;
    }
    #endregion

    #region
    /// <summary>
    /// 加载进度指针
    /// </summary>
    private int m_BattleResourceIndex = 0;
    /// <summary>
    /// 模型数量
    /// </summary>
    public int AllModelNum = 0;
    /// <summary>
    /// 最大资源数量
    /// </summary>
    private int AllAssetMaxNum = 0;

    /// <summary>
    /// 加载完成回调
    /// </summary>
    public Action OnAllLoadFinishCallBack = null;
    /// <summary>
    /// 特效数据
    /// </summary>
    EffectData[] alleffectdatas = null;
    /// <summary>
    /// 准备加载
    /// </summary>
    bool bCallBack = false;
    #endregion

    /// <summary>
    /// 统计需加载的资源数量
    /// </summary>
    /// <returns></returns>
    private int GetAllModelNum()
    {
        //1、车模型
        int AllModelNum = 0;
        // The local AllModelNum hides the field of the same name, and the sum reaches the field
        // only through OnStatisticsNum. Each car adds one for each of its six ids that is nonzero.
        // A car with carid, roleid and ballonid set and the other three ids zero adds 3.
        for (int i = 0; i < CoreGame.Instance.GameLogicInstance.GetCars().Count; i++)
        {
            if (CoreGame.Instance.GameLogicInstance.GetCars()[i].CarData.carid != 0)
            {
                AllModelNum++;
            }

            if (CoreGame.Instance.GameLogicInstance.GetCars()[i].CarData.roleid != 0)
            {
                AllModelNum++;
            }

            if (CoreGame.Instance.GameLogicInstance.GetCars()[i].CarData.ballonid != 0)
            {
                AllModelNum++;
            }

            if (CoreGame.Instance.GameLogicInstance.GetCars()[i].CarData.engineid != 0)
            {
                AllModelNum++;
            }

            if (CoreGame.Instance.GameLogicInstance.GetCars()[i].CarData.decorateid != 0)
            {
                AllModelNum++;
            }

            if (CoreGame.Instance.GameLogicInstance.GetCars()[i].CarData.headdressid != 0)
            {
                AllModelNum++;
            }
        }

        // Each effect row counts once, because LoadAllEffect loads each row and each load ticks
        // once. With 3 cars of 3 parts each and 4 effect rows, the total is 13.
        if(alleffectdatas != null)
            AllModelNum += alleffectdatas.Length;

        return AllModelNum;
    }

    /// <summary>
    /// 特殊实例化
    /// </summary>
    private void LoadSpecialAssets()
    {
        // 音效
        BattleSoundManager.Init();
        // 星星振动效果
        GemstoneManager.Instance().LoadGemstoneResourceTemplate();
        //宝箱功能
        TreasureBoxManager.Instance().LoadTreasureBoxResourceTemlate();
    }

    #region 关卡
    #region  加载游戏物体
    /// <summary>
    /// 开始加载资源
    /// </summary>
    public void StartLoadRes(Action _OnAllLoadFinishCallBack)
    {
        // The callback is kept until CheckLoaded runs it. Work starts with the shared texture
        // load, and its completion (EquipmentAssets_Texture) leads on to counting.
        OnAllLoadFinishCallBack = _OnAllLoadFinishCallBack;

        EquipmentAssets();
    }

    #region 加载车模型
    /// <summary>
    /// 加载车模型
    /// </summary>
    /// <param name="data"></param>
    private void LoadCarAsset(CarEventLogic data, bool bResurrection = false)
    {
        // While the special-exit flag is set nothing is requested. Each callback below checks the
        // flag again, so a chain stops at whichever step first sees it.
        if (CoreGame.Instance._bSpecialExit)
            return;

        // A car id with no row in the car table ends here, and that car's chain never starts.
        BumperCarAttribute itemdata = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(data.CarData.carid);
        if (itemdata == null)
            return;

        // ParamData carries the car logic and the resurrection flag to LoadCarAssetCallBack.
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Car, itemdata.resource_name, LoadCarAssetCallBack, new ParamData(data, bResurrection));
    }
    /// <summary>
    /// 加载车模型回调
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="param"></param>
    private void LoadCarAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        GameObject earthObj = GameObject.Instantiate(asset) as GameObject;
        // The body is placed at CarData's x and z, at the fixed height
        // CommonDefines._carposition_y, and its y rotation is set to CarData.angle while x and z
        // rotation keep the instance's own values.
        earthObj.transform.position = new Vector3(param._CarEventLogic.CarData.pos_x, CommonDefines._carposition_y, param._CarEventLogic.CarData.pos_z);
        earthObj.transform.eulerAngles = new Vector3(earthObj.transform.eulerAngles.x, param._CarEventLogic.CarData.angle, earthObj.transform.eulerAngles.z);
        // The object is named after the player id, and the car object is stored on CarData before
        // the role step attaches children to it.
        earthObj.name = param._CarEventLogic.CarData.playerid.ToString();
        earthObj.AddComponent<CarEvent>();
        param._CarEventLogic.CarData.SetBattleCarEntity(earthObj);
        // The role chain is requested first, and only then come the body's own progress tick and
        // countdown.
        LoadRoleAsset(earthObj, param._CarEventLogic);

        OnUpdatePerResLoadCallBall();
        CheckLoaded();
    }

    #endregion

    #region 加载角色
    /// <summary>
    /// 加载角色
    /// </summary>
    /// <param name="carObj"></param>
    /// <param name="_carEventLogic"></param>
    private void LoadRoleAsset(GameObject carObj, CarEventLogic _carEventLogic)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        FittingData itemdata = SingletonTable<FittingDataManager>.Instance.GetItem(_carEventLogic.CarData.roleid);
        if (itemdata != null)
        {
            // In team mode the role row only has to exist; its modename is not used. The model is
            // picked by CarData.team: team 0 gets the red-team name, and any other value gets the
            // blue-team name.
            if (CoreGame.Instance.GameMode == battletype.BATTLETYPE_TEAM)
            {
                //0红队 1蓝队
                if (_carEventLogic.CarData.team == 0)
                {
                    AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Role, "role_bumpercar_person_hongdui", LoadRoleAssetCallBack, new ParamData(carObj, _carEventLogic));
                }
                else
                {
                    AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Role, "role_bumpercar_person_landui", LoadRoleAssetCallBack, new ParamData(carObj, _carEventLogic));
                }
            }
            else
            {
                // Outside team mode the role model comes from the row's modename.
                AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Role, itemdata.modename, LoadRoleAssetCallBack, new ParamData(carObj, _carEventLogic));
            }
        }
        else
        {
            // No role row: the role and its headwear cannot be placed; each of them that was
            // counted is ticked off here.
            if (_carEventLogic.CarData.roleid != 0)
            {
                // Without these ticks the counted role and headwear would never be subtracted, and
                // AllModelNum would stay above zero.
                OnUpdatePerResLoadCallBall();
                CheckLoaded();
            }
            if (_carEventLogic.CarData.headdressid != 0)
            {
                OnUpdatePerResLoadCallBall();
                CheckLoaded();
            }
            // The chain goes straight on to the balloon, with role and headwear left out.
            LoadBallonAsset(carObj, _carEventLogic);
        }
    }

    /// <summary>
    /// 加载角色回调
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="param"></param>
    private void LoadRoleAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        GameObject earthObj = GameObject.Instantiate(asset) as GameObject;
        // The role hangs under the car's "renwu" child with its local transform reset. Like every
        // part, it is put on the "car" layer.
        earthObj.transform.parent = param.Obj.transform.Find("renwu").transform;
        earthObj.transform.localPosition = Vector3.zero;
        earthObj.transform.localRotation = Quaternion.identity;
        earthObj.transform.localScale = Vector3.one;
        earthObj.layer = LayerMask.NameToLayer("car");

        Animator _BallonAnimator = earthObj.GetComponent<Animator>();
        if (_BallonAnimator != null)
        {
            // The role's Animator, when there is one, is handed to the car logic.
            param._CarEventLogic.SetRoleAnimator(_BallonAnimator);
        }

        // Here the role ticks before the headwear is requested, the reverse of the car body's
        // order.
        OnUpdatePerResLoadCallBall();
        CheckLoaded();

        //加载头饰
        LoadHeaddressAsset(earthObj, param.Obj, param._CarEventLogic);
    }

    /// <summary>
    /// 加载头饰模型
    /// </summary>
    /// <param name="carObj"></param>
    /// <param name="_carEventLogic"></param>
    private void LoadHeaddressAsset(GameObject RoleObj, GameObject carObj, CarEventLogic _carEventLogic)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        // With no headwear the chain skips to the balloon. The role object is needed only as the
        // headwear's attach point.
        if (_carEventLogic.CarData.headdressid == 0)
        {
            LoadBallonAsset(carObj, _carEventLogic);
        }
        else
        {
            FittingData itemdata = SingletonTable<FittingDataManager>.Instance.GetItem(_carEventLogic.CarData.headdressid);
            // ParamData carries both the role and the car objects, so the callback can attach to
            // one and continue the chain on the other.
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Parts, itemdata.modename, LoadHeaddressAssetCallBack, new ParamData(RoleObj, carObj, _carEventLogic));
        }
    }

    /// <summary>
    /// 加载头饰模型回调
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="param"></param>
    private void LoadHeaddressAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        GameObject earthObj = GameObject.Instantiate(asset) as GameObject;
        // The headwear goes to the bone path under Obj2, while the balloon step continues with
        // Obj.
        earthObj.transform.parent = param.Obj2.transform.Find("Bone001/Bone002/toushi").transform;
        earthObj.transform.localPosition = Vector3.zero;
        earthObj.transform.localRotation = Quaternion.identity;
        earthObj.transform.localScale = Vector3.one;
        earthObj.layer = LayerMask.NameToLayer("car");

        //加载气球
        LoadBallonAsset(param.Obj, param._CarEventLogic);

        // The balloon request goes out before the headwear's own tick.
        OnUpdatePerResLoadCallBall();
        CheckLoaded();
    }
    #endregion

    #region 加载气球模型
    /// <summary>
    /// 加载气球模型
    /// </summary>
    /// <param name="carObj"></param>
    /// <param name="_carEventLogic"></param>
    private void LoadBallonAsset(GameObject carObj, CarEventLogic _carEventLogic)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        // A zero balloon id passes straight on to the engine step.
        if (_carEventLogic.CarData.ballonid == 0)
        {
            LoadEngineAsset(carObj, _carEventLogic);
        }
        else
        {
            FittingData itemdata = SingletonTable<FittingDataManager>.Instance.GetItem(_carEventLogic.CarData.ballonid);
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Parts, itemdata.modename, LoadBallonAssetCallBack, new ParamData(carObj, _carEventLogic));
        }
    }

    /// <summary>
    /// 加载气球模型回调
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="param"></param>
    private void LoadBallonAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        GameObject earthObj = GameObject.Instantiate(asset) as GameObject;
        // The balloon is attached under "qiqiu", and its Animator, if any, goes to the car logic
        // as the balloon animator.
        earthObj.transform.parent = param.Obj.transform.Find("qiqiu").transform;
        earthObj.transform.localPosition = Vector3.zero;
        earthObj.transform.localRotation = Quaternion.identity;
        earthObj.transform.localScale = Vector3.one;
        earthObj.layer = LayerMask.NameToLayer("car");

        Animator _BallonAnimator = earthObj.GetComponent<Animator>();
        if (_BallonAnimator != null)
        {
            param._CarEventLogic.SetBalloonAnimator(_BallonAnimator);
        }

        OnUpdatePerResLoadCallBall();
        CheckLoaded();

        //加载引擎模型
        LoadEngineAsset(param.Obj, param._CarEventLogic);
    }
    #endregion

    #region 加载引擎模型
    /// <summary>
    /// 加载引擎模型
    /// </summary>
    /// <param name="carObj"></param>
    /// <param name="_carEventLogic"></param>
    private void LoadEngineAsset(GameObject carObj, CarEventLogic _carEventLogic)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        // A zero engine id skips to the decoration step.
        if (_carEventLogic.CarData.engineid != 0)
        {
            FittingData itemdata = SingletonTable<FittingDataManager>.Instance.GetItem(_carEventLogic.CarData.engineid);
            // The engine model is requested with the Effect asset type, unlike the other parts,
            // which use Parts.
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, itemdata.modename, LoadEngineAssetCallBack, new ParamData(carObj, _carEventLogic));
        }
        else
        {
            LoadDecorateAsset(carObj, _carEventLogic);
        }
    }

    /// <summary>
    /// 加载引擎模型回调
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="param"></param>
    private void LoadEngineAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        GameObject earthObj = GameObject.Instantiate(asset) as GameObject;
        // The engine is attached under "yinqing", and after its tick the decoration step runs.
        earthObj.transform.parent = param.Obj.transform.Find("yinqing").transform;
        earthObj.transform.localPosition = Vector3.zero;
        earthObj.transform.localRotation = Quaternion.identity;
        earthObj.transform.localScale = Vector3.one;
        earthObj.layer = LayerMask.NameToLayer("car");

        OnUpdatePerResLoadCallBall();
        CheckLoaded();

        //加载车配件
        LoadDecorateAsset(param.Obj, param._CarEventLogic);
    }
    #endregion

    #region 加载车配件
    /// <summary>
    /// 加载车配件
    /// </summary>
    /// <param name="carObj"></param>
    /// <param name="_carEventLogic"></param>
    private void LoadDecorateAsset(GameObject carObj, CarEventLogic _carEventLogic)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        // Decoration is the last link. With a zero id nothing more is requested, and this car's
        // batch chain ends here.
        if (_carEventLogic.CarData.decorateid != 0)
        {
            FittingData itemdata = SingletonTable<FittingDataManager>.Instance.GetItem(_carEventLogic.CarData.decorateid);
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Parts, itemdata.modename, LoadDecorateAssetCallBack, new ParamData(carObj, _carEventLogic));
        }
    }

    /// <summary>
    /// 加载车配件回调
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="param"></param>
    private void LoadDecorateAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        GameObject earthObj = GameObject.Instantiate(asset) as GameObject;
        // The decoration is attached under "chetouzhuangshi", and its tick is the last for this
        // car.
        earthObj.transform.parent = param.Obj.transform.Find("chetouzhuangshi").transform;
        earthObj.transform.localPosition = Vector3.zero;
        earthObj.transform.localRotation = Quaternion.identity;
        earthObj.transform.localScale = Vector3.one;
        earthObj.layer = LayerMask.NameToLayer("car");

        OnUpdatePerResLoadCallBall();
        CheckLoaded();
    }
    #endregion

    /// <summary>
    /// 进度条更新
    /// </summary>
    public void OnUpdatePerResLoadCallBall()
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        // The counter rises from zero (reset in OnStatisticsNum) while CheckLoaded counts
        // AllModelNum down. With 13 counted assets, the bar receives 1/13 through 13/13.
        m_BattleResourceIndex++;
        UISingleton<LoadingCtrl>.Instance.OnUpdateSchedule(m_BattleResourceIndex, AllAssetMaxNum);
    }

    /// <summary>
    /// 判断资源是否装载完成
    /// </summary>
    void CheckLoaded()
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        // Each tick removes one counted asset, and at zero or below the special assets load and
        // the callback runs. bCallBack keeps later ticks from firing them again. With a null
        // callback nothing fires, and bCallBack stays false.
        AllModelNum = AllModelNum - 1;
        if (AllModelNum <= 0)
        {
            if (OnAllLoadFinishCallBack != null && bCallBack == false)
            {
                LoadSpecialAssets();
                OnAllLoadFinishCallBack();
                bCallBack = true;
            }
        }
    }
    #endregion

    /// <summary>
    /// 卸载资源
    /// </summary>
    public void UnLoadAsset()
    {
        // Clearing bCallBack is what lets the next load fire its finish callback. UnLoadAsset must
        // run between two loads, or the second load never calls back.
        bCallBack = false;
        GemstoneManager.Instance().UnLoad();
        TreasureBoxManager.Instance().UnLoad();
        HaemalStrandManager.Instance().UnLoad();

        EffectMgr.Instance().UnAllLoadBattleRes();

        BattleSoundManager.Destroy();

        UISingleton<BattleRewardCtrl>.Instance.UnloadData();
        UISingleton<BattleCtrl>.Instance.UnloadData();

        // The shared textures are released last, undoing the first step of StartLoadRes.
        UnEquipmentAssets();
    }

    #region 共通资源
    /// <summary>
    /// 原来ManagerNpcObjs中的资源载入
    /// </summary>
    private void EquipmentAssets()
    {
        // EquipmentAssets_Texture runs when AssetInfoMgr reports the texture set loaded, and it
        // carries the flow on to counting.
        AssetInfoMgr.Instance.LoadAssetsEquipment(EAssetType.EAssetType_Tex, EquipmentAssets_Texture);
    }
    private void EquipmentAssets_Texture()
    {
        OnStatisticsNum();
    }
    #endregion
    #endregion

    #region 车模型加载
    /// <summary>
    /// 资源装载统计
    /// </summary>
    private void OnStatisticsNum()
    {
        // The effect rows are read first, because GetAllModelNum counts them and LoadAllEffect
        // walks them.
        alleffectdatas = SingletonTable<EffectDataManager>.Instance.GetAllItem();

        // Progress and countdown are both reset here, so each load starts from 0 of
        // AllAssetMaxNum. CheckLoaded runs only after a tick, so a total of 0 yields no tick and
        // no finish callback.
        m_BattleResourceIndex = 0;
        AllModelNum = GetAllModelNum();
        AllAssetMaxNum = AllModelNum;

        // Effects load first, and the cars start only after the last effect callback.
        LoadAllEffect();
    }

    /// <summary>
    /// 根据车辆列表实例化车模型
    /// </summary>
    private void OnInstantiationCar()
    {
        // Nothing is loaded without game logic, and null entries in the car list are skipped.
        if (CoreGame.Instance.GameLogicInstance == null)
            return;

        for (int i = 0; i < CoreGame.Instance.GameLogicInstance.GetCars().Count; i++)
        {
            if (CoreGame.Instance.GameLogicInstance.GetCars()[i] != null)
            {
                LoadCarAsset(CoreGame.Instance.GameLogicInstance.GetCars()[i]);
            }
        }
    }

    /// <summary>
    /// 反装载一些共通资源
    /// </summary>
    private void UnEquipmentAssets()
    {
        AssetInfoMgr.Instance.UnLoadAssetsEquipment(EAssetType.EAssetType_Tex);
    }

    /// <summary>
    /// 装载特效
    /// </summary>
    private void LoadAllEffect()
    {
        // Only the first effect is requested here; each callback requests the next one, so effects
        // load strictly one after another.
        if (alleffectdatas.Length > 0)
        {
            string resourcename = alleffectdatas[0].ResourceName;
            // ParamData(0) records the index of the effect being loaded.
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, resourcename, LoadEffectAssetCallBack, new ParamData(0));
        }
        else
        {
            OnInstantiationCar();
        }
    }

    /// <summary>
    /// 装载特效回调
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="param"></param>
    private void LoadEffectAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        // Each effect is instantiated and destroyed at once, so only its tick and the next request
        // remain.
        GameObject earthObj = GameObject.Instantiate(asset) as GameObject;
        UnityEngine.Object.Destroy(earthObj);

        OnUpdatePerResLoadCallBall();
        // When the total is effects only, the last effect's CheckLoaded fires the finish before
        // OnInstantiationCar runs.
        CheckLoaded();

        // The next index is the finished one plus one. With 3 rows, the callbacks for 0 and 1
        // request 1 and 2, and the callback for 2 finds no row 3 and starts the cars.
        int index = param.iParam + 1;
        if (alleffectdatas.Length > index)
        {
            string resourcename = alleffectdatas[index].ResourceName;
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, resourcename, LoadEffectAssetCallBack, new ParamData(index));
        }
        else
        {
            OnInstantiationCar();
        }
    }
    #endregion

    #region 其他
    /// <summary>
    /// 加载车模型_单个
    /// </summary>
    /// <param name="data"></param>
    public void LoadCarAsset_Single(CarEventLogic data, bool bResurrection = false)
    {
        // Builds one car on its own, along the same steps as the batch chain but with no progress
        // ticks and no countdown. The finished car is reported through LoadSingleCarCallBack.
        if (CoreGame.Instance._bSpecialExit)
            return;

        BumperCarAttribute itemdata = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(data.CarData.carid);
        if (itemdata == null)
            return;

        // The _Single callback is used so the batch counters stay untouched.
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Car, itemdata.resource_name, LoadCarAssetCallBack_Single, new ParamData(data, bResurrection));
    }
    /// <summary>
    /// 加载车模型回调_单个
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="param"></param>
    private void LoadCarAssetCallBack_Single(UnityEngine.Object asset, ParamData param)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        GameObject earthObj = GameObject.Instantiate(asset) as GameObject;

        earthObj.transform.position = new Vector3(param._CarEventLogic.CarData.pos_x, CommonDefines._carposition_y, param._CarEventLogic.CarData.pos_z);
        // Writes the car's x and z to the client log at error level.
        ClientLog.Instance.LogError(param._CarEventLogic.CarData.pos_x + "    " + param._CarEventLogic.CarData.pos_z);
        earthObj.transform.eulerAngles = new Vector3(earthObj.transform.eulerAngles.x, param._CarEventLogic.CarData.angle, earthObj.transform.eulerAngles.z);
        earthObj.name = param._CarEventLogic.CarData.playerid.ToString();
        earthObj.AddComponent<CarEvent>();
        param._CarEventLogic.CarData.SetBattleCarEntity(earthObj);
        // The chain continues with the single-car role step.
        LoadRoleAsset_Single(earthObj, param._CarEventLogic);
    }

    /// <summary>
    /// 加载角色_单个
    /// </summary>
    /// <param name="carObj"></param>
    /// <param name="_carEventLogic"></param>
    private void LoadRoleAsset_Single(GameObject carObj, CarEventLogic _carEventLogic)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        // Unlike the batch path there is no team-mode choice here: the role model always comes
        // from the row's modename.
        FittingData itemdata = SingletonTable<FittingDataManager>.Instance.GetItem(_carEventLogic.CarData.roleid);
        if (itemdata != null)
        {
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Role, itemdata.modename, LoadRoleAssetCallBack_Single, new ParamData(carObj, _carEventLogic));
        }
        else
        {
            // No role row: the role and its headwear are skipped and the chain goes on.
            LoadBallonAsset_Single(carObj, _carEventLogic);
        }
    }

    /// <summary>
    /// 加载角色回调_单个
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="param"></param>
    private void LoadRoleAssetCallBack_Single(UnityEngine.Object asset, ParamData param)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        GameObject earthObj = GameObject.Instantiate(asset) as GameObject;
        earthObj.transform.parent = param.Obj.transform.Find("renwu").transform;
        earthObj.transform.localPosition = Vector3.zero;
        earthObj.transform.localRotation = Quaternion.identity;
        earthObj.transform.localScale = Vector3.one;
        earthObj.layer = LayerMask.NameToLayer("car");

        Animator _BallonAnimator = earthObj.GetComponent<Animator>();
        if (_BallonAnimator != null)
        {
            param._CarEventLogic.SetRoleAnimator(_BallonAnimator);
        }
        // Once the role is attached, the single chain moves on to headwear.
        LoadHeaddressAsset_Single(earthObj, param.Obj, param._CarEventLogic);
    }

    /// <summary>
    /// 加载头饰模型_单个
    /// </summary>
    /// <param name="carObj"></param>
    /// <param name="_carEventLogic"></param>
    private void LoadHeaddressAsset_Single(GameObject RoleObj, GameObject carObj, CarEventLogic _carEventLogic)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        if (_carEventLogic.CarData.headdressid == 0)
        {
            LoadBallonAsset_Single(carObj, _carEventLogic);
        }
        else
        {
            FittingData itemdata = SingletonTable<FittingDataManager>.Instance.GetItem(_carEventLogic.CarData.headdressid);
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Parts, itemdata.modename, LoadHeaddressAssetCallBack_Single, new ParamData(RoleObj, carObj, _carEventLogic));
        }
    }

    /// <summary>
    /// 加载头饰模型回调_单个
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="param"></param>
    private void LoadHeaddressAssetCallBack_Single(UnityEngine.Object asset, ParamData param)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        GameObject earthObj = GameObject.Instantiate(asset) as GameObject;
        // Same attach point as the batch headwear, after which the chain goes to the balloon.
        earthObj.transform.parent = param.Obj2.transform.Find("Bone001/Bone002/toushi").transform;
        earthObj.transform.localPosition = Vector3.zero;
        earthObj.transform.localRotation = Quaternion.identity;
        earthObj.transform.localScale = Vector3.one;
        earthObj.layer = LayerMask.NameToLayer("car");

        //加载气球
        LoadBallonAsset_Single(param.Obj, param._CarEventLogic);
    }

    /// <summary>
    /// 加载气球模型_单个
    /// </summary>
    /// <param name="carObj"></param>
    /// <param name="_carEventLogic"></param>
    private void LoadBallonAsset_Single(GameObject carObj, CarEventLogic _carEventLogic)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        if (_carEventLogic.CarData.ballonid == 0)
        {
            LoadEngineAsset_Single(carObj, _carEventLogic);
        }
        else
        {
            FittingData itemdata = SingletonTable<FittingDataManager>.Instance.GetItem(_carEventLogic.CarData.ballonid);
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Parts, itemdata.modename, LoadBallonAssetCallBack_Single, new ParamData(carObj, _carEventLogic));
        }
    }

    /// <summary>
    /// 加载气球模型回调_单个
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="param"></param>
    private void LoadBallonAssetCallBack_Single(UnityEngine.Object asset, ParamData param)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        GameObject earthObj = GameObject.Instantiate(asset) as GameObject;
        earthObj.transform.parent = param.Obj.transform.Find("qiqiu").transform;
        earthObj.transform.localPosition = Vector3.zero;
        earthObj.transform.localRotation = Quaternion.identity;
        earthObj.transform.localScale = Vector3.one;
        earthObj.layer = LayerMask.NameToLayer("car");

        Animator _BallonAnimator = earthObj.GetComponent<Animator>();
        if (_BallonAnimator != null)
        {
            param._CarEventLogic.SetBalloonAnimator(_BallonAnimator);
        }
       //加载引擎模型
        LoadEngineAsset_Single(param.Obj, param._CarEventLogic);
    }

    /// <summary>
    /// 加载引擎模型_单个
    /// </summary>
    /// <param name="carObj"></param>
    /// <param name="_carEventLogic"></param>
    private void LoadEngineAsset_Single(GameObject carObj, CarEventLogic _carEventLogic)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        if (_carEventLogic.CarData.engineid != 0)
        {
            //引擎
            FittingData itemdata = SingletonTable<FittingDataManager>.Instance.GetItem(_carEventLogic.CarData.engineid);
            // As in the batch path, the engine is requested as an Effect asset.
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, itemdata.modename, LoadEngineAssetCallBack_Single, new ParamData(carObj, _carEventLogic));
        }
        else
        {
            LoadDecorateAsset_Single(carObj, _carEventLogic);
        }
    }

    /// <summary>
    /// 加载引擎模型回调_单个
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="param"></param>
    private void LoadEngineAssetCallBack_Single(UnityEngine.Object asset, ParamData param)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        GameObject earthObj = GameObject.Instantiate(asset) as GameObject;
        earthObj.transform.parent = param.Obj.transform.Find("yinqing").transform;
        earthObj.transform.localPosition = Vector3.zero;
        earthObj.transform.localRotation = Quaternion.identity;
        earthObj.transform.localScale = Vector3.one;
        earthObj.layer = LayerMask.NameToLayer("car");

        //加载车配件
        LoadDecorateAsset_Single(param.Obj, param._CarEventLogic);
    }

    /// <summary>
    /// 加载车配件_单个
    /// </summary>
    /// <param name="carObj"></param>
    /// <param name="_carEventLogic"></param>
    private void LoadDecorateAsset_Single(GameObject carObj, CarEventLogic _carEventLogic)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        if (_carEventLogic.CarData.decorateid != 0)
        {
            //车配件
            FittingData itemdata = SingletonTable<FittingDataManager>.Instance.GetItem(_carEventLogic.CarData.decorateid);
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Parts, itemdata.modename, LoadDecorateAssetCallBack_Single, new ParamData(carObj, _carEventLogic));
        }
        else
        {
            //载入完成
            _carEventLogic.Init(false);
            // Owner and camera are set only for the car whose player id matches the local
            // client's.
            if (_carEventLogic.CarData.playerid == CoreGame.Instance.ClientPlayerInstance.playerID)
            {
                CoreGame.Instance.GameLogicInstance.SetCarLogicOwner(_carEventLogic);
                CoreGame.Instance.GameLogicInstance.SetOwnerCameraInfo(true);
            }

            // With no decoration the car is complete here. It is initialised with false, and the
            // player id is reported.
            if (LoadSingleCarCallBack != null)
            {
                LoadSingleCarCallBack(_carEventLogic.CarData.playerid);
            }
        }

    }

    /// <summary>
    /// 加载车配件回调_单个
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="param"></param>
    private void LoadDecorateAssetCallBack_Single(UnityEngine.Object asset, ParamData param)
    {
        if (CoreGame.Instance._bSpecialExit)
            return;

        GameObject earthObj = GameObject.Instantiate(asset) as GameObject;
        earthObj.transform.parent = param.Obj.transform.Find("chetouzhuangshi").transform;
        earthObj.transform.localPosition = Vector3.zero;
        earthObj.transform.localRotation = Quaternion.identity;
        earthObj.transform.localScale = Vector3.one;
        earthObj.layer = LayerMask.NameToLayer("car");

        //载入完成
        if (CoreGame.Instance.GameLogicInstance._add_bossID == param._CarEventLogic.CarData.playerid)
        {
            // When this car's player id equals _add_bossID, it is initialised with true and
            // _add_bossID is reset to 0, so only the first matching car takes it.
            param._CarEventLogic.Init(true);
            CoreGame.Instance.GameLogicInstance._add_bossID = 0;
        }
        else
        {
            param._CarEventLogic.Init(false);
        }

        if (param._CarEventLogic.CarData.playerid == CoreGame.Instance.ClientPlayerInstance.playerID)
        {
            CoreGame.Instance.GameLogicInstance.SetCarLogicOwner(param._CarEventLogic);
            CoreGame.Instance.GameLogicInstance.SetOwnerCameraInfo(true);
        }

        // The callback is optional; with none set, the car is still initialised and owned.
        if (LoadSingleCarCallBack != null)
        {
            LoadSingleCarCallBack(param._CarEventLogic.CarData.playerid);
        }
    }

    /// <summary>
    /// 加载单个车模型 委托
    /// </summary>
    public Action<int> LoadSingleCarCallBack;
    #endregion
}
