/*
 * Runs one meteorite strike as a timed sequence over three preloaded effect objects. First a
 * warning marker shows at the target for 2 s. Then a fireball drops from height 20 until it falls
 * below y -1. Finally a ground-hit effect shows for 1.5 s. Preloading must finish before Init,
 * because Init and Update use the loaded objects directly. The owner must call Update every frame;
 * the phase flags hand off one to the next, and Finish resets them so Init can start another
 * strike.
 */
using UnityEngine;
using DMReplay;
using System;
using DMSkillSDK;
using DMSkillSDK.Data;
using DMSkillSDK.FSM;
using DMSkillSDK.Logic;
using DMSkillSDK.Tools;
using DG.Tweening;

public class MeteoriteItem
{
    private GameObject _warningEffect;

    private GameObject _fireballEffect;

    private GameObject _togroundEffect;

    private float _curTime;

    private bool _bDeal;

    //特效表现预警效果
    private bool _bWaing;

    //火球从上掉下来
    private bool _bFireBall;

    //掉落至地面效果
    private bool _bToGround;

    private bool _bTick;

    //特效表现预警效果持续时间
    private float _playWaingTime = 2;

    //掉落至地面效果持续时间
    private float _playToGroundTime = 1.5f;

    private Vector3 _pos;

    public MeteoriteItem()
    {

    }

    /// <summary>
    /// 资源预加载
    /// </summary>
    public void Preloading()
    {
        // The loads pass no ParamData. Each callback instantiates its object and either parks it
        // far away or deactivates it.
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, "effect_warning", new LoadAssetCallBack(LoadWarningEffect_CallBack), null);
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, "effect_meteorite", new LoadAssetCallBack(LoadFireBallEffect_CallBack), null);
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, "effect_meteorite_hit", new LoadAssetCallBack(LoadToGroundEffect_CallBack), null);
    }

    public void Desrtroy()
    {
        AssetInfoMgr.Instance.DeleteAssetBundle("effect_warning", true);
        AssetInfoMgr.Instance.DeleteAssetBundle("effect_meteorite", true);
        AssetInfoMgr.Instance.DeleteAssetBundle("effect_meteorite_hit", true);
    }

    public void Init(Vector3 pos)
    {
        // Phase timing uses real time since startup, so Time.timeScale does not affect it.
        _curTime = Time.realtimeSinceStartup;

        _pos = pos;
        ShowRect();

        _bTick = true;
    }

    private void ShowRect()
    {
        //显示预警效果
        _warningEffect.transform.position = _pos;
        _bWaing = true;
    }

    private void ShowEffect()
    {
        _fireballEffect.transform.position = new Vector3(_pos.x, 20, _pos.z);
        _fireballEffect.GetComponent<MeteoriteEntity>().bMove = true;
        _bFireBall = true;
    }

    private void ShowToGroundEffect()
    {
        _togroundEffect.transform.position = new Vector3(_pos.x, 0.5f, _pos.z);
        _togroundEffect.SetActive(true);
        _bToGround = true;
    }

    public void Update()
    {
        if (!_bTick)
            return;

        // The warning phase ends once more than 2 s have passed. The timer reset here is not used
        // by the fireball phase, which ends by height; it is reset again on landing.
        if (Time.realtimeSinceStartup - _curTime > _playWaingTime && _bWaing)
        {
            // Effects are hidden by moving them to (10000,10000,10000) rather than by deactivating
            // them.
            _warningEffect.transform.position = new Vector3(10000f,10000f,10000f);
            _curTime = Time.realtimeSinceStartup;
            ShowEffect();
            _bWaing = false;
        }

        // The fireball starts at y 20 and MeteoriteEntity lowers it 10 units per second, so it
        // passes -1 after about 2.1 s.
        if (_fireballEffect.transform.position.y < -1f && _bFireBall)
        {
            _fireballEffect.transform.position = new Vector3(10000f, 10000f, 10000f);
            _fireballEffect.GetComponent<MeteoriteEntity>().bMove = false;            
            ShowToGroundEffect();
            _curTime = Time.realtimeSinceStartup;
            //关闭
            _bFireBall = false;
        }

        // The ground-hit phase ends after 1.5 s, and Finish then stops ticking.
        if (Time.realtimeSinceStartup - _curTime > _playToGroundTime && _bToGround)
        {
            _bToGround = false;
            _togroundEffect.SetActive(false);

            Finish();
        }
    }

    private void Finish()
    {
        // Restores the default phase durations and clears every flag, so the next Init starts from
        // a clean state.
        _curTime = 0;
        _bDeal = false;

        _playWaingTime = 2;
        _playToGroundTime = 1.5f;

        _bWaing = false;
        _bFireBall = false;
        _bToGround = false;
        _bTick = false;
    }

    #region Load Assets

    private void LoadWarningEffect_CallBack(UnityEngine.Object asset, ParamData param)
    {
        _warningEffect = GameObject.Instantiate(asset) as GameObject;
        _warningEffect.transform.position = new Vector3(10000f, 10000f, 10000f);
    }

    private void LoadFireBallEffect_CallBack(UnityEngine.Object asset, ParamData param)
    {
        _fireballEffect = GameObject.Instantiate(asset) as GameObject;
        _fireballEffect.transform.position = new Vector3(10000f, 10000f, 10000f);
    }

    private void LoadToGroundEffect_CallBack(UnityEngine.Object asset, ParamData param)
    {
        _togroundEffect = GameObject.Instantiate(asset) as GameObject;
        // The ground-hit effect is kept inactive instead of parked far away; ShowToGroundEffect
        // turns it on.
        _togroundEffect.SetActive(false);
    }
    #endregion
}
