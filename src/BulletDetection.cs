/*
 * Drives a bullet that, once set up by Init, picks a flight direction toward an enemy car inside a
 * forward cone, then travels in a straight line during battle frames. Each Update step first
 * checks how far it has gone from its start point against the caster's attack range, then scans
 * the car list for hits. The skill's range type chooses the scan: the first car within a fixed
 * radius, or every car within the hurt range. A hit or the range limit stops movement and reports
 * through the callback. Effect assets looked up in the effect table are loaded and attached under
 * the bullet.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BulletDetection : MonoBehaviour
{
    /// <summary>
    /// Receives the skill ID, the hit player IDs, and this bullet object. The ID array is null when
    /// the bullet reached its range without hitting, and the receiver decides what happens to the
    /// object.
    /// </summary>
    public Action<int, int[], GameObject> OnDetectionCallBack;

    private SkillConfig m_SkillConfig;

    /// <summary>
    /// Copied from the caster's SkillAttackRange. It serves both as the flight limit measured from
    /// birthPosition and as the search distance FindNearCar uses when aiming.
    /// </summary>
    private float m_AttackDistance;
    /// <summary>
    /// Radius used by the area scan (attackrangetype 1); copied from the caster's BulletHurtRange.
    /// </summary>
    private float m_hurtDistance;
    /// <summary>
    /// World units per second; at deltaTime 0.02 the bullet moves 0.5 units a frame.
    /// </summary>
    private float m_Speed = 25;
    /// <summary>
    /// Contact radius for the single-target scan (attackrangetype 0); the boundary is inclusive.
    /// </summary>
    private float m_Radius = 1.5f;

    /// <summary>
    /// Aiming origin: its position measures distances to enemies, and its forward is the fallback
    /// flight direction.
    /// </summary>
    private Transform m_LaunchDirection;
    /// <summary>
    /// Gates movement and scanning; set only by Init and cleared on the first hit or at range end,
    /// so the callback fires once per launch.
    /// </summary>
    private bool bMove = false;
    private Vector3 _dir = Vector3.zero;
    /// <summary>
    /// Captured in Init from the current position, so the bullet must already be placed at its
    /// spawn point before Init runs.
    /// </summary>
    private Vector3 birthPosition;

    private int _castplayerId;
    private CarEventLogic _castPlayer;

    /// <summary>
    /// Asset name used when the effect table has no entry for the requested effect ID.
    /// </summary>
    string effect_guidedmissile = string.Empty;

    void Awake()
    {
        bMove = false;
    }
    void Update()
    {
        // Outside battle the bullet freezes: it neither moves nor scans, and resumes from the same
        // spot.
        if(!CoreGame.Instance.InBattle())
        {
            return;
        }
        if (bMove)
        {
            UpdateTranslateMove();
        }
    }
    /// <summary>
    /// Loads the skill's effect3 asset, or the fallback name when the table has no entry, and
    /// attaches it under the bullet through LoadCarAssetCallBack.
    /// </summary>
    private void OnMoveEnd()
    {
        //播放
        EffectData effectdata = SingletonTable<EffectDataManager>.Instance.GetItem(m_SkillConfig.effect3);
        string assetname = effect_guidedmissile;
        if (effectdata != null)
        {
            assetname = effectdata.ResourceName;
        }
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, assetname, LoadCarAssetCallBack, new ParamData());
    }
    private void UpdateTranslateMove()
    {
        // _dir is a world direction (Init also turns the object to face it), so it moves in world space.
        transform.Translate(Time.deltaTime * _dir * m_Speed, Space.World);
        // The range check comes before the hit scan, so on the frame the limit is crossed the
        // callback gets a null ID array even if a car is close. Example: range 30 at 0.5 units a
        // frame ends after about 60 frames.
        if (Vector3.Distance(birthPosition, transform.position) >= m_AttackDistance)
        {
            bMove = false;
            if (OnDetectionCallBack != null)
                OnDetectionCallBack(m_SkillConfig.ID, null, gameObject);
            return;
        }
        int[] hitIds = null;
        // Any other attackrangetype leaves hitIds null, so such a bullet can only end by reaching
        // its range.
        if (m_SkillConfig.attackrangetype == 0)
        {
            hitIds = GetAttackTarget();
        }
        else if (m_SkillConfig.attackrangetype == 1)
        {
            hitIds = GetAttackRangeTargets();
        }
                
        // GetAttackTarget returns {0} when nothing is hit, so a zero first entry counts as a miss;
        // a car whose player ID is 0 is therefore never reported.
        if (hitIds != null && hitIds.Length > 0 && hitIds[0] != 0)
        {
            if (OnDetectionCallBack != null)
                OnDetectionCallBack(m_SkillConfig.ID, hitIds, gameObject);
            // Clearing the flag stops later scans; the bullet object itself stays where it is.
            bMove = false;

        }


    }

    /// <summary>
    /// Precondition: _player and its CarData are non-null. The caster ID and caster must be stored
    /// before getValidDir runs, because it uses them to skip the caster and, outside single mode,
    /// its teammates.
    /// </summary>
    public void Init(CarEventLogic _player, Transform trans, SkillConfig _skillConfig, Action<int, int[], GameObject> _OnDetectionCallBack)
    {
        birthPosition = transform.position;
        OnDetectionCallBack = _OnDetectionCallBack;
        m_LaunchDirection = trans;
        m_SkillConfig = _skillConfig;
        m_AttackDistance = _player.CarData.SkillAttackRange;
        m_hurtDistance = _player.CarData.BulletHurtRange;
        CreateGuidedMissileEffect(_skillConfig.effect2);
        bMove = true;
        _castplayerId = _player.CarData.playerid;
        _castPlayer = _player;

        _dir = getValidDir();
        // Turns the bullet to face its flight direction so the attached effects point the way it
        // travels.
        Quaternion _angles = Quaternion.LookRotation(_dir);
        transform.rotation = _angles;
    }

    /// <summary>
    /// Unlike OnMoveEnd, nothing is loaded when the table has no entry for effectId; the fallback
    /// name assigned here goes unused.
    /// </summary>
    private void CreateGuidedMissileEffect(int effectId)
    {
        EffectData effectdata = SingletonTable<EffectDataManager>.Instance.GetItem(effectId);
        string assetname = effect_guidedmissile;
        if (effectdata != null)
        {
            assetname = effectdata.ResourceName;
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, assetname, LoadCarAssetCallBack, new ParamData());
        }
    }
    private void LoadCarAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        // Unity's overloaded equality makes this true once the bullet has been destroyed while the
        // asset was loading, so no orphan effect is created.
        if (null == asset || this == null)
            return;
        // Parenting and then resetting the local transform puts the effect at the bullet's origin,
        // facing the bullet's direction at its own scale.
        GameObject _goo = GameObject.Instantiate(asset) as GameObject;
        _goo.transform.parent = transform;
        _goo.transform.localPosition = Vector3.zero;
        _goo.transform.localRotation = Quaternion.identity;
        _goo.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// Returns a one-element array: the player ID of the first car in list order within m_Radius,
    /// or 0 when none. Only the caster is skipped.
    /// </summary>
    private int[] GetAttackTarget()
    {
        int[] ar = new int[1];
        //将所有其他赛车的位置进行遍历，找到第一个满足的赛车
        List<CarEventLogic> _cars = CoreGame.Instance.GameLogicInstance.GetCars();

        for (int i = 0; i < _cars.Count; i++)
        {
            if(_cars[i].CarData.playerid == _castplayerId)
            {
                continue;
            }
            // A missing transform, car or entity ends the scan with null for this frame, so cars
            // later in the list are not checked.
            if (transform == null || _cars[i] == null || _cars[i].CarData == null || _cars[i].CarData.entity == null)
                return null;

            if (OnDetectionAchieve(transform.position, _cars[i].CarData.entity.transform))
            {
                ar[0] = _cars[i].CarData.playerid;
                break;
            }
        }
    
        return ar;
    }
    /// <summary>
    /// Collects every non-caster car within m_hurtDistance; an empty array fails the Length check
    /// in UpdateTranslateMove and counts as no hit.
    /// </summary>
    private int[] GetAttackRangeTargets()
    {
        List<int> at = new List<int>();
        List<CarEventLogic> _cars = CoreGame.Instance.GameLogicInstance.GetCars();
        for (int i = 0; i < _cars.Count; i++)
        {
            if (_cars[i].CarData.playerid == _castplayerId)
            {
                continue;
            }
            if (OnAchieveAttackRange(transform.position, _cars[i].CarData.entity.transform))
            {
                at.Add(_cars[i].CarData.playerid);
            }
        }
        return at.ToArray();
    }
    private bool OnAchieveAttackRange(Vector3 attackCenter, Transform target)
    {
        if (Vector3.Distance(attackCenter, target.position) <= m_hurtDistance)
        {
            return true;
        }
        return false;
    }
    private bool OnDetectionAchieve(Vector3 attackCenter, Transform target)
    {

        if (Vector3.Distance(attackCenter, target.position) <= m_Radius)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The car tested comes from FindNearCar, not from index i. The loop only decides whether at
    /// least one non-caster (and, outside single mode, non-teammate) car exists before that test
    /// runs.
    /// </summary>
    private Vector3 getValidDir()
    {
        Vector3 dir = Vector3.zero;
        List<CarEventLogic> _cars = CoreGame.Instance.GameLogicInstance.GetCars();
        for (int i = 0; i < _cars.Count; i++)
        {
            if (_cars[i].CarData.playerid == _castplayerId)
            {
                continue;
            }
            if (CoreGame.Instance.GameMode != GameDefine_Globe.GAME_MODE.GAME_MODE_SINGLE)
            {
                if (_castPlayer.CarData.team == _cars[i].CarData.team)
                    continue;
            }

            Transform findTrafficCar = FindNearCar();
            if (findTrafficCar == null)
                continue;
            float angle = GlobalFunc._getValidAngle(m_LaunchDirection, findTrafficCar);
            // Angles from 0 to 50 or from 310 to 360, inclusive, count as ahead. For example, 330
            // passes, while 60 and 300 fall back to the launch forward.
            if ((angle >= 0 && angle <= 50) || angle >= 310 && angle <= 360)
            {
                dir = findTrafficCar.position - m_LaunchDirection.position;
                // Zeroing y keeps the flight level at the launch height.
                dir.y = 0;
                return dir.normalized;
            }
        }
        return m_LaunchDirection.forward;
    }
    /// <summary>
    /// Returns the first living enemy in list order whose distance from the launch point is within
    /// m_AttackDistance; this is not necessarily the closest car.
    /// </summary>
    private Transform FindNearCar()
    {
        List<CarEventLogic> _cars = CoreGame.Instance.GameLogicInstance.GetCars();

        for (int i = 0; i < _cars.Count; i++)
        {
            if (_cars[i].CarData.playerid == _castplayerId)
            {
                continue;
            }
            if (CoreGame.Instance.GameMode != GameDefine_Globe.GAME_MODE.GAME_MODE_SINGLE)
            {
                if (_castPlayer.CarData.team == _cars[i].CarData.team)
                {
                    continue;
                }

            }
            if (_cars[i].m_CarDeath)   // a dead car stays in the list, hidden, until it revives: not a target
            {
                continue;
            }
            float distance = Vector3.Distance(m_LaunchDirection.position, _cars[i].CarData.entity.transform.position);
            if (distance <= m_AttackDistance)
            {
                return _cars[i].CarData.entity.transform;
            }
        }
        return null;
    }
}
