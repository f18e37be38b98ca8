/*
 * Drives one rolling ball. After Init, Update moves it along movedir at m_speed and spins its
 * first child about a perpendicular axis. Once it is 128 units away in x/z from where Init found
 * it, it hides itself for reuse. A trail effect is loaded once into childEffect1 and reactivated
 * on later calls to Init. Hitting a car for which bSelfPlayer holds on playerId or ownerid sends
 * an attack request, at most once per 0.4 s for each ball.
 */
using UnityEngine;
using DMReplay;
using System;
using DMSkillSDK;
using DMSkillSDK.Data;
using DMSkillSDK.Logic;
using DMSkillSDK.Tools;
using DG.Tweening;

public class GrounderBallEntity : MonoBehaviour
{
    #region  数据
    private float m_speed = 8;
    private float rolldistance = 110;
    private Vector3 rotateDir;
    private Vector3 movedir;
    private GameObject childObj;
    private string effectDatagensuiname;
    private bool bmove = false;
    Vector3 EndPos = Vector3.zero;
    Vector3 ballPos = Vector3.zero;
    //攻击时间
    float _AttackTime;
    //目标 pos
    Vector3 targetPos = Vector3.zero;
    //生成的坐标点
    private Vector3 birthPoint;
    private GameObject childEffect1;
    #endregion
    void Update()
    {
        if (bmove)
        {
            OnBallMove();
        }
    }

    public void Init(Vector3 _movedir)
    {
        movedir = _movedir;
        rotateDir = GetVerticalDir(_movedir);
        // The spawn point is read from the current position, so the caller must place the object
        // before calling Init, as UpdateData does.
        birthPoint = this.transform.position;
        bmove = true;
        // Child 0 is the ball visual that OnBallMove spins.
        childObj = transform.GetChild(0).gameObject;

        OnCreateEffect();
    }

    private void OnCreateEffect()
    {
        // The first Init starts loading the trail; later calls reactivate it. childEffect1 stays
        // null until the load callback has run.
        if (childEffect1 == null)
        {
            EffectData data1 = SingletonTable<EffectDataManager>.Instance.GetItem(413);
            if (data1 != null)
            {
                effectDatagensuiname = data1.ResourceName;
                AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, data1.ResourceName, new LoadAssetCallBack(LoadCallBack), new ParamData());
            }
        }
        else
        {
            childEffect1.SetActive(true);
        }
    }

    private void LoadCallBack(UnityEngine.Object asset, ParamData param)
    {
        childEffect1 = GameObject.Instantiate(asset) as GameObject;
        childEffect1.transform.parent = this.transform;
        childEffect1.transform.localPosition = Vector3.zero;
        childEffect1.transform.localRotation = Quaternion.identity;
        childEffect1.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Returns dir turned 90 degrees in the xz plane, with the direction of the turn picked by
    /// quadrant; y is dropped. For example, Vector3.right (1,0,0) takes the first branch and gives
    /// (0,0,-1).
    /// </summary>
    private Vector3 GetVerticalDir(Vector3 dir)
    {
        if (dir.x >= 0 && dir.z >= 0)
        {
            return new Vector3(dir.z, 0, -dir.x);
        }
        else if (dir.x >= 0 && dir.z < 0)
        {
            return new Vector3(-dir.z, 0, dir.x);

        }
        else if (dir.x < 0 && dir.z < 0)
        {
            return new Vector3(dir.z, 0, -dir.x);

        }
        else if (dir.x < 0 && dir.z >= 0)
        {
            return new Vector3(-dir.z, 0, dir.x);
        }
        return Vector3.zero;
    }

    void OnCollisionEnter(Collision collision)
    {
        //碰到
        CarEvent _CarEvent = collision.transform.GetComponent<CarEvent>();
        if (_CarEvent != null)
        {
            if (_CarEvent.m_CarBehaviour == null)
            {
                return;
            }
            if (CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(_CarEvent.m_CarBehaviour.playerId) || CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(_CarEvent.m_CarBehaviour.ownerid))
            {
                // Throttles hits: after a hit at time t, this ball ignores further hits until t +
                // 0.4 s.
                if (Time.time < _AttackTime)
                {
                    return;
                }
                _AttackTime = Time.time + 0.4f;
                int[] playerids = new int[] { _CarEvent.m_CarBehaviour.playerId };
                OnDamageToCar(playerids);
            }
        }
    }

    /// <summary>
    /// 滚动球开始移动
    /// </summary>
    private void OnBallMove()
    {
        this.transform.Translate(Time.deltaTime * movedir * m_speed, Space.World);
        // The spin per frame is deltaTime*m_speed*25, which is 200 degrees per second at speed 8.
        childObj.transform.Rotate(rotateDir, Time.deltaTime * m_speed * 25, Space.World);
        ballPos.x = this.transform.position.x;
        // Both the ball and the end point use the same fixed y, so only the x/z distance counts.
        ballPos.y = CommonDefines._carposition_y;
        ballPos.z = this.transform.position.z;
        if (UpdateDetectionEndPoint(birthPoint))
        {
            OnDestroySelf();
        }
    }


    private bool UpdateDetectionEndPoint(Vector3 point)
    {
        bool bover = false;
        EndPos.x = point.x;
        EndPos.y = CommonDefines._carposition_y;
        EndPos.z = point.z;
        float distance = Vector3.Distance(ballPos, EndPos);
        // At speed 8 the ball reaches 128 units after 16 seconds.
        if (distance >= 128f)
        {
            bover = true;
        }
        return bover;
    }
    /// <summary>
    /// 对车辆造成伤害
    /// </summary>
    /// <param name="targets"></param>
    private void OnDamageToCar(int[] targets)
    {
        ZalviTix.NetRequest.Send_Attack_Msg(0, 309, targets, false);
    }

    /// <summary>
    /// 销毁自己
    /// </summary>
    public void OnDestroySelf()
    {
        bmove = false;
        // Hiding instead of destroying keeps the object, so GrounderBall can reactivate it on the
        // next OnEnter.
        childEffect1.SetActive(false);
        this.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        // Unloads the trail bundle when the ball object is destroyed.
        AssetInfoMgr.Instance.DeleteAssetBundle(effectDatagensuiname, true);
    }

}
