/*
 * Loads and places the cars and their driver models, for a battle through StartLoadRes or for a
 * guide scene through GuideLoadCar. Each car is instantiated and positioned first, and only then
 * is its driver requested and parented under it, so every car yields two completion events.
 * CheckLoaded counts those events against a fixed budget, which fires the shared finish callback
 * once. It also advances a running index that GuideLoadCar's action waits on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Games.GlobeDefine;
using Components;
using Games.Helper;
using Game.UI;

public class GuidanceLoadResMgr
{
    private static GuidanceLoadResMgr _instance = null;
    private int m_BattleResourceIndex = 0;//加载的次数
    public int AllModelNum = 0;//所有需要加载的GameObject的数量
    private int AllAssetMaxNum;//除了道具模型外所有需要加载的GameObject的总和
    public Action OnAllLoadFinishCallBack;//全部资源加载完成的回调
    private bool bpostaddition;

    public static GuidanceLoadResMgr Instanece
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GuidanceLoadResMgr();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 车,人物模型
    /// </summary>
    /// <returns></returns>
    private int GetAllModelNum()
    {
        // A fixed budget of two load events, one car body and one driver. The finish callback
        // fires after this many CheckLoaded calls, whatever the number of cars.
        int allModelNum = 2;
        return allModelNum;
    }

    public void StartLoadRes(Action _OnAllLoadFinishCallBack)
    {
        // Clearing the flag re-arms the one-shot finish callback for this round.
        bCallBack = false;
        OnAllLoadFinishCallBack = _OnAllLoadFinishCallBack;
        m_BattleResourceIndex = 0;
        AllModelNum = GetAllModelNum();
        AllAssetMaxNum = AllModelNum;
        for (int i = 0; i < CoreGame.Instance.GameLogicInstance.GetCars().Count; i++)
        {
            if(CoreGame.Instance.GameLogicInstance.GetCars()[i]!=null)
            {
                LoadCarAsset(CoreGame.Instance.GameLogicInstance.GetCars()[i]);
            }
        }
    }

    private void LoadCarAsset(CarEventLogic data, bool bResurrection = false)
    {
        BumperCarAttribute carAttribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(data.CarData.carid);
        if (carAttribute == null)
        {
            return;
        }
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Car, carAttribute.resource_name, LoadCarAssetCallBack, new ParamData(data, bResurrection));
    }

    private void LoadCarAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        GameObject carObj = (GameObject)GameObject.Instantiate(asset);
        // The height is a shared constant; only x, z and the yaw come from the car's data, and the
        // object is named after the player ID.
        carObj.transform.position = new Vector3(param._CarEventLogic.CarData.pos_x, CommonDefines._carposition_y, param._CarEventLogic.CarData.pos_z);
        carObj.transform.eulerAngles = new Vector3(carObj.transform.eulerAngles.x, param._CarEventLogic.CarData.angle, carObj.transform.eulerAngles.z);
        carObj.name = param._CarEventLogic.CarData.playerid.ToString();

        carObj.AddComponent<CarEvent>();

        param._CarEventLogic.CarData.SetBattleCarEntity(carObj);

        // The body is counted here, before its driver is requested, so each car gives one event
        // now and one more from the driver path.
        OnUpdatePerResLoadCallBall();
        CheckLoaded();
        LoadRoleAsset(carObj, param._CarEventLogic);
    }

    private void LoadRoleAsset(GameObject carObj, CarEventLogic _carEventLogic)
    {
        FittingData fitstylemode = SingletonTable<FittingDataManager>.Instance.GetItem(_carEventLogic.CarData.roleid);
        if (fitstylemode != null)
        {
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Role, fitstylemode.modename, LoadRoleAssetCallBack, new ParamData(carObj, _carEventLogic));
        }
        else
        {
            ClientLog.Instance.Log("Role FittingData is Null");
            // The driver that cannot be placed is ticked off, so the finish and the guide action
            // still come.
            OnRoleLoaded();
        }
    }

    private void LoadRoleAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        GameObject renwu = (GameObject)GameObject.Instantiate(asset);

        // The driver is attached to the car's child named renwu and reset to that child's origin,
        // rotation and unit scale, so the car prefab must contain that child.
        renwu.transform.parent = param.Obj.transform.Find("renwu").transform;
        renwu.transform.localPosition = Vector3.zero;
        renwu.transform.localRotation = Quaternion.identity;
        renwu.transform.localScale = Vector3.one;
        renwu.layer = LayerMask.NameToLayer("car");

        Animator ani = renwu.GetComponent<Animator>();
        if (ani != null)
        {
            param._CarEventLogic.SetRoleAnimator(ani);
        }

        OnRoleLoaded();
    }

    private void OnRoleLoaded()
    {
        OnUpdatePerResLoadCallBall();
        CheckLoaded();
        // The guide action fires only when the running index equals the expected count exactly,
        // and is cleared so it runs once.
        if (action != null && resIndex == rescount)
        {
            action();
            action = null;
        }
    }

    public void OnUpdatePerResLoadCallBall()
    {
        // Caps the progress index: with AllAssetMaxNum at 2 it climbs 0, 1, 2, 3 and then stays at
        // 3.
        if (m_BattleResourceIndex > AllAssetMaxNum)
        {
            return;
        }
        m_BattleResourceIndex++;
    }

    private bool bCallBack;
    private void CheckLoaded()
    {
        // Both counters move on every body and driver event. With one car, the body takes
        // AllModelNum from 2 to 1 and the driver takes it to 0. The special assets then load
        // before the finish callback runs once.
        AllModelNum--;
        resIndex++;
        if (AllModelNum <= 0 && 
            OnAllLoadFinishCallBack != null &&
            !bCallBack)
        {
            LoadSpecialAssets();
            OnAllLoadFinishCallBack();
            bCallBack = true;
        }

    }

    private void LoadSpecialAssets()
    {
        BattleSoundManager.Init();
        GemstoneManager.Instance().LoadGemstoneResourceTemplate();
        TreasureBoxManager.Instance().LoadTreasureBoxResourceTemlate();
    }

    private int resIndex = 0;
    private int rescount = 0;
    private Action action;
    public void GuideLoadCar(List<CarEventLogic> _carEventLogics, Action _action)
    {
        if (_carEventLogics == null || _carEventLogics.Count == 0)
        {
            return;
        }
        action = _action;
        resIndex = 0;
        // Two events per car, one body and one driver: three cars give resIndex a target of 6.
        rescount = _carEventLogics.Count * 2;
        for (int i = 0; i < _carEventLogics.Count; i++)
        {
            if (_carEventLogics[i] != null)
            {
                LoadCarAsset(_carEventLogics[i]);
            }
        }
    }
}
