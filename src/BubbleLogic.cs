/*
 * Spawns the bubble effect at the position given in a syn_bubble message and keeps the one
 * BubbleEntiy it creates. Server notices are routed through ReceiveEnterBubble to that entity, so
 * the load callback must already have run. Destroy unloads the bundle named at creation.
 */
using UnityEngine;
using DMReplay;
using System;
using DMSkillSDK;
using DMSkillSDK.Data;
using DMSkillSDK.Logic;
using DMSkillSDK.Tools;

/// <summary>
/// 气泡逻辑
/// </summary>
public class BubbleLogic
{
    public BubbleLogic()
    { }

    private BubbleEntiy entity;
    private string _ResourceName;

    private GameObject prefab;

    public void OnEnter(ZalviTix.syn_bubble msg)
    {
        CreateBubble(msg);
    }

    private void CreateBubble(ZalviTix.syn_bubble msg)
    {
        //读取特效数据资源
        EffectData data = SingletonTable<EffectDataManager>.Instance.GetItem(408);
        if (data == null)
            return;

        _ResourceName = data.ResourceName;
        //加载资源
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, data.ResourceName, new LoadAssetCallBack(LoadCallBack), new ParamData(0, new Vector3(msg.pos.x, 1, msg.pos.z)));
    }

    private void LoadCallBack(UnityEngine.Object asset, ParamData param)
    {
        GameObject obj = GameObject.Instantiate(asset) as GameObject;
        entity = obj.AddComponent<BubbleEntiy>();
        // The bubble is placed at y 0, ignoring the y carried in the parameter.
        obj.transform.position = new Vector3(param.v.x, 0, param.v.z);
    }

    /// <summary>
    /// 收到碰撞到气泡消息
    /// </summary>
    public void ReceiveEnterBubble(int userid)
    {
        // User id 0 means the lift is over. Any other id names the car to lift.
        if (userid == 0)
        {
            entity.OnEndFlutter();
        }
        else
        {
            entity.OnBeginFlutter(userid);
        }
    }

    public void Destroy()
    {
        // Unloads the asset bundle by the name stored in CreateBubble.
        AssetInfoMgr.Instance.DeleteAssetBundle(_ResourceName, true);
    }
}
