/*
 * Lays out a row of rolling balls from an s2c_syn_roll_ball message and keeps one GameObject per
 * slot for reuse. OnEnter computes spawn points spaced SpaceBetween apart along z around the
 * message position. For an empty slot it loads the effect asset; for a filled slot it reactivates
 * the existing ball and moves it. Both paths end in UpdateData, which attaches or reuses a
 * GrounderBallEntity and starts it rolling along movedirs. ClearData forgets the pooled objects
 * and unloads the bundle.
 */
using UnityEngine;
using DMReplay;
using System;
using DMSkillSDK;
using DMSkillSDK.Data;
using DMSkillSDK.Logic;
using DMSkillSDK.Tools;
using DG.Tweening;

/// <summary>
/// 地滚球逻辑
/// </summary>
public class GrounderBall
{
    public GrounderBall()
    { }

    private Vector3[] BirthPoints;
    private Vector3[] movedirs;
    private GameObject[] GrounderBallObjs;
    private string _ResourceName;
    private float SpaceBetween = 30f;


    public void OnEnter(ZalviTix.s2c_syn_roll_ball msg)
    {
        int count = msg.count;
        // temp is the middle slot index. For example, count 5 gives temp 2, so slots 0 to 4 sit at
        // z offsets -60, -30, 0, +30, +60 from msg.items.z. An even count of 4 also gives temp 2,
        // with offsets -60, -30, 0, +30.
        int temp = count / 2;
        // Init runs before the effect lookup, so the direction and spawn arrays are resized even
        // if the lookup returns null and the method exits.
        Init(count);
        EffectData data = SingletonTable<EffectDataManager>.Instance.GetItem(414);
        if (data == null)
            return;

        _ResourceName = data.ResourceName;

        for (int i = 0; i < BirthPoints.Length; i++)
        {
            if (i < temp)
            {
                BirthPoints[i] = new Vector3(msg.items.x, 1.6f, msg.items.z - (temp - i) * SpaceBetween);
            }
            else if (i > temp)
            {
                BirthPoints[i] = new Vector3(msg.items.x, 1.6f, msg.items.z + (i - temp) * SpaceBetween);
            }
            else if (i == temp)
            {
                BirthPoints[i] = new Vector3(msg.items.x, 1.6f, msg.items.z);
            }
            // Every ball currently rolls along world +x.
            movedirs[i] = Vector3.right;
            GameObject obj = GrounderBallObjs[i];
            if (obj == null)
            {
                // The slot index and spawn point travel in ParamData, so the callback knows which
                // slot to fill and where to put the ball.
                AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, data.ResourceName, new LoadAssetCallBack(LoadCallBack), new ParamData(i, BirthPoints[i]));
            }
            else
            {
                obj.SetActive(true);
                UpdateData(obj, BirthPoints[i], i);
            }
        }
    }

    private void LoadCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (GrounderBallObjs[param.iParam] != null)
        {
            return;
        }
        GameObject parentObj = new GameObject("GrounderBall_parent");
        GameObject effectObj = GameObject.Instantiate(asset) as GameObject;
        // A radius-4 sphere collider sits on a new parent object, with the effect as its only
        // child at the origin. GrounderBallEntity.Init later takes child 0 as the part it spins.
        SphereCollider collider = parentObj.AddComponent<SphereCollider>();
        collider.radius = 4;
        effectObj.name = "GrounderBall_" + param.iParam;
        effectObj.transform.parent = parentObj.transform;
        effectObj.transform.localPosition = Vector3.zero;
        UpdateData(parentObj, param.v, param.iParam);

        // The slot is filled only after the load callback, so OnEnter before then loads that ball
        // again; that second load finds the slot filled and is dropped.
        GrounderBallObjs[param.iParam] = parentObj;
    }

    private void UpdateData(GameObject obj, Vector3 pos, int index)
    {
        obj.transform.position = pos;
        GrounderBallEntity entity = obj.GetComponent<GrounderBallEntity>();
        if (entity == null)
            entity = obj.AddComponent<GrounderBallEntity>();
        // Init also runs for reused objects, which restarts the roll from the new spawn point.
        entity.Init(movedirs[index]);
    }

    private void Init(int count)
    {
        movedirs = new Vector3[count];
        BirthPoints = new Vector3[count];

        // The object array keeps its existing balls and grows when a later count is larger, while
        // movedirs and BirthPoints are resized.
        if (GrounderBallObjs == null)
        {
            GrounderBallObjs = new GameObject[count];
        }
        else if (GrounderBallObjs.Length < count)
        {
            Array.Resize(ref GrounderBallObjs, count);
        }
    }

    /// <summary>
    /// Returns the hit point of the first collider tagged Wall, checked in array order, or
    /// Vector3.zero if none has that tag.
    /// </summary>
    private Vector3 GetGrounderEndPoint(RaycastHit[] hits)
    {
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider.gameObject.tag == "Wall")
            {
                return hits[i].point;
            }
        }
        return Vector3.zero;
    }

    public void ClearData()
    {
        // Dropping the array does not destroy the existing balls. The next OnEnter builds a new
        // array and loads fresh ones.
        GrounderBallObjs = null;
        AssetInfoMgr.Instance.DeleteAssetBundle(_ResourceName, true);
    }
}
