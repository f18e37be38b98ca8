/*
 * An ice area that tracks which cars and which SepaTakrawEntity are on it. A car contact sets or
 * clears the car's above-layer flag, records it in AreaCars, and reports entering or leaving to
 * the server with iceId. A SepaTakrawEntity touching the trigger is stored in m_entity and told it
 * is over this ice. The layer adds itself to a shared list on start and removes itself before
 * destruction, releasing every tracked car and the stored entity into the water.
 */
using UnityEngine;
using System.Collections;
using DMReplay;
using System;
using System.Collections.Generic;
using DMSkillSDK;
using DMSkillSDK.Data;
using DMSkillSDK.Logic;
using DMSkillSDK.Tools;

/// <summary>
/// 冰面对象
/// </summary>
public class IceLayerEntity : AreaTripParent
{
    //冰面唯一标识
    public int iceId;
    private string _ResourceName;
    //  当前冰面上车列表
    private List<CarBehaviour> AreaCars = new List<CarBehaviour>();
    /// <summary>
    /// Only one SepaTakrawEntity is held at a time; a second one entering replaces the first.
    /// </summary>
    public SepaTakrawEntity m_entity;

    public IceLayerEntity()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();
        // Paired with the removal from the same list in OnBeforeDestroy.
        AreaTripParentCtrl.Insance.iceLayerLst.Add(this);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    protected override void OnTriggerEnterArea(Collider other)
    {
        base.OnTriggerEnterArea(other);
        // Unlike the car handling, this looks for the component on the collider's own transform
        // rather than its parent.
        SepaTakrawEntity _SepaTakrawEntity = other.transform.GetComponent<SepaTakrawEntity>();
        if (_SepaTakrawEntity != null)
        {
            m_entity = _SepaTakrawEntity;
            m_entity.SetbIceArea(this);
            m_entity.SetbAboveLayer(true);
        }
    }

    protected override void OnEnterArea(Collider other)
    {
        base.OnEnterArea(other);
        if (other.transform.parent == null)
        {
            return;
        }
        CarEvent _CarEvent = other.transform.parent.GetComponent<CarEvent>();
        if (_CarEvent == null)
        {
            return;
        }
        if (_CarEvent.m_CarBehaviour == null)
        {
            return;
        }
        _CarEvent.m_CarBehaviour.SetbAboveLayer(true);
        // OnBeforeDestroy walks AreaCars to drop every car still on the ice when the layer goes
        // away.
        AreaCars.Add(_CarEvent.m_CarBehaviour);
        ZalviTix.NetRequest.Send_EnterIce(_CarEvent.m_CarBehaviour.playerId, iceId);
    }

    protected override void OnTriggerExitArea(Collider other)
    {
        base.OnTriggerExitArea(other);
        SepaTakrawEntity _SepaTakrawEntity = other.transform.GetComponent<SepaTakrawEntity>();
        // Only the stored entity can clear the flag on exit, so an earlier entity that was
        // replaced is not cleared here.
        if (_SepaTakrawEntity != null && _SepaTakrawEntity == m_entity)
        {
            m_entity.SetbAboveLayer(false);
            m_entity = null;
        }
    }

    protected override void OnExitArea(Collider other)
    {
        base.OnExitArea(other);
        if (other.transform.parent == null)
        {
            return;
        }
        CarEvent _CarEvent = other.transform.parent.GetComponent<CarEvent>();
        if (_CarEvent == null)
        {
            return;
        }
        if (_CarEvent.m_CarBehaviour == null)
        {
            return;
        }
        _CarEvent.m_CarBehaviour.SetbAboveLayer(false);
        // List.Remove takes out one occurrence; a car not in the list is ignored.
        AreaCars.Remove(_CarEvent.m_CarBehaviour);
        ZalviTix.NetRequest.Send_LeaveIce(_CarEvent.m_CarBehaviour.playerId, iceId);
    }

    protected override void OnBeforeDestroy()
    {
        base.OnBeforeDestroy();
        if (AreaCars != null)
        {
            for (int i = 0; i < AreaCars.Count; i++)
            {
                if (AreaCars[i] != null)
                {
                    AreaCars[i].SetbAboveLayer(false);
                    // The error log is written only for the local player's car; every listed car
                    // is dropped regardless.
                    if (AreaCars[i].playerId == CoreGame.Instance.ClientPlayerInstance.playerID)
                    {
                        ClientLog.Instance.LogError("IceLayerEntity.....OnBeforeDestroy......Drop water die .........");
                    }
                    AreaCars[i].SetDropWater(true);        //解决IceLayer移除以后不掉下去问题(车崩了以后在IceLayer上复活的BUG)
                }
            }
        }
        // Removes the layer from the list it joined in OnStart.
        AreaTripParentCtrl.Insance.iceLayerLst.Remove(this);
        if (m_entity != null)
        {
            m_entity.SetbAboveLayer(false);                 //解决IceLayer移除以后不掉下去问题(SepaTakraw OnBeforePlatformArea)
            m_entity.SetDropWater(true);                    //解决IceLayer移除以后不掉下去问题(SepaTakraw OnBeforePlatformArea)
        }
    }

    /// <summary>
    /// 播放融化的消失特效
    /// </summary>
    public void OnPlayVanishEffect()
    {
        EffectData data = SingletonTable<EffectDataManager>.Instance.GetItem(416);
        if (data == null)
            return;
        _ResourceName = data.ResourceName;
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, data.ResourceName, new LoadAssetCallBack(LoadCallBack), new ParamData());
    }
    private void LoadCallBack(UnityEngine.Object asset, ParamData param)
    {
        GameObject effectObj = GameObject.Instantiate(asset) as GameObject;
        effectObj.transform.parent = this.transform;
        effectObj.transform.localPosition = Vector3.zero;
        // Destruction is scheduled only once the effect has loaded. If the lookup for 416 returns
        // null, no effect plays and this path never destroys the layer.
        StartCoroutine(OnVanishFinish());
    }

    IEnumerator OnVanishFinish()
    {
        yield return new WaitForSeconds(3f);
        // After 3 s the effect bundle is unloaded and the layer object is destroyed.
        AssetInfoMgr.Instance.DeleteAssetBundle(_ResourceName, true);
        Destroy(this.gameObject);
    }
}
