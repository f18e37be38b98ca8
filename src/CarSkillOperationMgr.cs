/*
 * Manages a car's two skills: sending release requests, playing effects when a release is
 * received, and finding hit targets. OnReleaseSkill starts a sequence that OnUpdate steps through
 * _OwnSkills, sending one release message per step and waiting before the next. A received release
 * of a non-normal skill spawns a CarSkillAttackObj. Its repeated callbacks run UpdateAttackCount,
 * which, by skill type, launches a bullet, hits nearby cars or starts the rotating skill. Hits are
 * reported with Send_Attack_Msg.
 */
using UnityEngine;
using System.Collections.Generic;
using DM.AssetBundles;


public class CarSkillOperationMgr
{
    public enum skillbeattack
    {
        none,
        chaos,
        dizziness
    };

    private RotateSkillDetection m_RotateSkill = null;

    private int playerId = 0;
    public int m_SkillId1 { get; private set; }
    public int m_SkillId2 = 0;
    private float m_AttackDistance = 0;//技能攻击距离

    /// <summary>
    /// Skills released in order by OnReleaseSkill. The constructor seeds the list with m_SkillId2,
    /// which is 0 when fewer than two skills are given, and SetAddSkills appends more, duplicates
    /// included.
    /// </summary>
    private List<int> _OwnSkills = new List<int>();

    private bool bStartAttack = false;
    private bool bReleaseSkill = false;
    private float waitAttackTime = 0f;
    private int AttackCount = 0;
    private float _AttackTime = 0.2f;
    private GameObject CarGameObj = null;
    private CarEventLogic carEventLogic = null;

    /// <summary>
    /// Per-skill attack distance and damage range, filled from config by SetSkillDistance.
    /// </summary>
    private Dictionary<int, int> _AttackDistanceDic = new Dictionary<int, int>();
    private Dictionary<int, int> _DamageRangeDic = new Dictionary<int, int>();

    /// <summary>
    /// The car's entity is cached for positions. Both skill ids are taken only when at least two
    /// skills are given; a one-skill array leaves both at 0 but still records that skill's
    /// distances.
    /// </summary>
    public CarSkillOperationMgr(CarEventLogic _carEventLogic, int[] _skills, int _playerId)
    {
        carEventLogic = _carEventLogic;
        CarGameObj = _carEventLogic.CarData.entity;
        playerId = _playerId;
        if (_skills.Length > 1)
        {
            m_SkillId1 = _skills[0];
            m_SkillId2 = _skills[1];
        }
        SetSkillDistance(_skills);
        SetAddSkills(m_SkillId2);

        bStartAttack = false;
    }

    public void SetAddSkills(int _skillId)
    {
        _OwnSkills.Add(_skillId);
    }

    public void OnUpdate()
    {
        // waitAttackTime starts at 0, so the first step of a sequence runs on the first OnUpdate
        // after OnReleaseSkill.
        if (bReleaseSkill)
        {
            if (Time.time > waitAttackTime)
            {
                OnReleaseSkill2();
            }
        }

        if (m_RotateSkill != null)
        {
            m_RotateSkill.OnUpdate();
        }
    }

    // 释放技能
    public void OnReleaseSkill()
    {
        // Restarts the release sequence from the first owned skill.
        bReleaseSkill = true;
        index = 0;
    }
    public void OnReleaseNormalSkill()
    {
        // Only sends the request for the normal skill; its effect plays when OnReceiveReleaseSkill
        // gets that id back.
        ZalviTix.NetRequest.Send_Release_Skill_Msg(playerId, m_SkillId1);
    }

    // 收到释放技能
    public void OnReceiveReleaseSkill(int skillId)
    {
        SkillConfig skillConfig = SingletonTable<SkillConfigManager>.Instance.GetItem(skillId);
        if (skillConfig == null) { return; }
        SoundTools.PlaySound((SOUND_ID)skillConfig.sound);
        // The normal skill plays its effect for 45 frames' worth of time (0.9 s at 0.02 s per
        // frame) and nothing more here. Any other skill plays for 1 s and spawns a repeating
        // attack object.
        if (skillId == m_SkillId1)// 普通技能
        {
            OnPlaySkillEffect(skillConfig.effect1, 45 * Time.deltaTime);
        }
        else
        {
            OnPlaySkillEffect(skillConfig.effect1, 1f);
            OnCarSkillAttackObj(skillConfig);
        }
    }

    public void OnReceiveBeattack(int skillId)
    {
        SkillConfig skillConfig = SingletonTable<SkillConfigManager>.Instance.GetItem(skillId);
        if (skillConfig == null) { return; }
        // Plays the skill's hit effect (effect3) on this car for 1 s.
        OnPlaySkillEffect(skillConfig.effect3, 1f);
    }

    public void OnPlaySkillEffect(int effectId, float time)
    {
        EffectData effectData = SingletonTable<EffectDataManager>.Instance.GetItem(effectId);
        if (effectData == null) { return; }

        string effectname = effectData.ResourceName;

        // Effect ids 304 and 315 go through carEventLogic.PlayEffect. When the car has an
        // accelerate item, its FittingData.modename is played instead. Every other effect plays on
        // the car's transform for the given time.
        if (effectId == 304 || effectId == 315)
        {
            if (carEventLogic.CarData.accelerateid != 0)
            {
                FittingData _fittingData = SingletonTable<FittingDataManager>.Instance.GetItem(carEventLogic.CarData.accelerateid);
                carEventLogic.PlayEffect(_fittingData.modename);
            }
            else
            {
                carEventLogic.PlayEffect(effectname);
            }
        }
        else
        {
            EffectMgr.Instance().PlayBattleEffect(effectname, carEventLogic.CarData.entity.transform, time);
        }
    }

    /// <summary>
    /// Dispatches on skill type; types other than ranged, near and rotate do nothing.
    /// </summary>
    private void UpdateAttackCount(SkillConfig skillConfig)
    {
        if (skillConfig.type == (short)ESkillType.EAST_RANGED)
        {
            OnRemoteAttack(skillConfig);
        }
        else if (skillConfig.type == (short)ESkillType.EAST_NEAR)
        {
            OnNearAttack(skillConfig);
        }
        else if (skillConfig.type == (short)ESkillType.EAST_ROTATE)
        {
            InitRotateSkill(skillConfig);
        }
    }

    // 远程攻击
    private void OnRemoteAttack(SkillConfig skillConfig)
    {
        OnLaunchBullet(skillConfig);
    }

    //近身技能攻击
    private void OnNearAttack(SkillConfig skillConfig)
    {
        int[] targetIds = null;
        // attackrangetype 0 picks one enemy, and 1 collects every living car in range, this car
        // included. Any other value, an empty result or a first id of 0 sends nothing.
        if (skillConfig.attackrangetype == 0)
        {
            targetIds = GetAttackTarget(skillConfig);
        }
        else if (skillConfig.attackrangetype == 1)
        {
            targetIds = GetAttackRangeTargets(skillConfig);
        }
        if (targetIds != null && targetIds.Length > 0 && targetIds[0] != 0)
        {
            OnDetectionCallBack(skillConfig.ID, targetIds, null);
        }
    }

    /// <summary>
    /// Position in _OwnSkills for the release sequence.
    /// </summary>
    private int index = 0;

    /// <summary>
    /// Sends the current skill, then sets the wait before the next one. The wait is one _AttackTime
    /// if the next skill is missing or its type is 0; otherwise it is _AttackTime times the sent
    /// skill's attackcount, e.g. 3 attacks give 0.6 s. Past the end of the list, the sequence
    /// resets and stops.
    /// </summary>
    private void OnReleaseSkill2()
    {
        if (index >= _OwnSkills.Count)
        {
            index = 0;
            bReleaseSkill = false;
            return;
        }

        int skillid = _OwnSkills[index];
        ZalviTix.NetRequest.Send_Release_Skill_Msg(playerId, skillid);
        index++;

        int attackcount = 1;
        if (index < _OwnSkills.Count)
        {
            int skillid_2 = _OwnSkills[index];
            SkillConfig m_skillconfig2 = SingletonTable<SkillConfigManager>.Instance.GetItem(skillid_2);
            if (m_skillconfig2 != null)
            {
                if (m_skillconfig2.type == 0)
                {
                    attackcount = 1;
                }
                else
                {
                    SkillConfig m_skillconfig = SingletonTable<SkillConfigManager>.Instance.GetItem(skillid);
                    if (m_skillconfig != null)
                    {
                        attackcount = m_skillconfig.attackcount;
                    }
                }
            }
        }
        waitAttackTime = Time.time + _AttackTime * attackcount;
    }

    private void OnLaunchBullet(SkillConfig skillConfig)
    {
        // Spawns a BulletDetection 0.32 units above the car and hands it OnDetectionCallBack for
        // reporting hits.
        GameObject obj = new GameObject("BulletDetection");
        obj.transform.position = CarGameObj.transform.position + new Vector3(0, 0.32f, 0);
        BulletDetection m_BulletDetection = obj.AddComponent<BulletDetection>();
        m_BulletDetection.Init(carEventLogic, CarGameObj.transform, skillConfig, OnDetectionCallBack);
    }

    /// <summary>
    /// 创建 重复技能 对象
    /// </summary>
    private void OnCarSkillAttackObj(SkillConfig skillConfig)
    {
        // The spawned object drives repetition on its own and destroys itself when done; this
        // manager keeps no reference to it.
        GameObject obj = new GameObject("_CarSkillAttackObj_");
        obj.transform.position = CarGameObj.transform.position;

        CarSkillAttackObj m_CarSkillAttackObj = obj.AddComponent<CarSkillAttackObj>();

        m_CarSkillAttackObj.Init(playerId, skillConfig, OnPlaySkillCallBack, OnPlayEndCallBack);
    }

    private void OnPlayEndCallBack()
    {

    }

    private void OnPlaySkillCallBack(SkillConfig skillConfig)
    {
        UpdateAttackCount(skillConfig);
    }

    /// <summary>
    /// When a detecting object is passed, the skill's hit effect plays at its position and the
    /// object is destroyed. The attack message is sent only if playerIds is non-null.
    /// </summary>
    private void OnDetectionCallBack(int skillId, int[] playerIds, GameObject obj = null)
    {
        SkillConfig skillConfig = SingletonTable<SkillConfigManager>.Instance.GetItem(skillId);
        if (skillConfig != null)
        {
            EffectData effectData = SingletonTable<EffectDataManager>.Instance.GetItem(skillConfig.effect3);
            if (effectData != null && obj != null)
            {
                EffectMgr.Instance().PlayBattleEffect(effectData.ResourceName, obj.transform.position, 1f);
            }
        }
        if (obj != null)
        {
            GameObject.Destroy(obj);
        }
        if (playerIds == null) { return; }
        ZalviTix.NetRequest.Send_Attack_Msg(playerId, skillId, playerIds, true);
    }

    // 群体攻击
    private int[] GetAttackRangeTargets(SkillConfig skillConfig)
    {
        List<int> targetIds = new List<int>();
        List<CarEventLogic> cars = CoreGame.Instance.GameLogicInstance.GetCars();
        for (int i = 0; i < cars.Count; i++)
        {
            if (cars[i].GetCurrHP() <= 0) { continue; }

            if (OnAchieveAttackRange(CarGameObj.transform.position, cars[i].CarData.entity.transform, skillConfig))
            {
                targetIds.Add(cars[i].CarData.playerid);
            }
        }
        return targetIds.ToArray();
    }

    // 攻击单一目标
    private int[] GetAttackTarget(SkillConfig skillConfig)
    {
        int[] targetId = new int[1];
        List<CarEventLogic> cars = CoreGame.Instance.GameLogicInstance.GetCars();
        for (int i = 0; i < cars.Count; i++)
        {
            if (cars[i].GetCurrHP() <= 0) { continue; }
            if (cars[i].CarData.playerid == playerId) { continue; }
            if (OnAchieveAttackRange(CarGameObj.transform.position, cars[i].CarData.entity.transform, skillConfig))
            {
                targetId[0] = cars[i].CarData.playerid;
                break;
            }
        }
        return targetId;
    }

    /// <summary>
    /// The range is this car's CarData.SkillAttackRange, the same for every skill, compared with
    /// straight-line distance.
    /// </summary>
    public bool OnAchieveAttackRange(Vector3 attackCenter, Transform target, SkillConfig skillConfig)
    {
        if (Vector3.Distance(attackCenter, target.position) <= carEventLogic.CarData.SkillAttackRange)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stores each configured skill's distance. Its damage range is damagerange for ranged skills
    /// and distance otherwise. Ids without config are skipped, and repeated ids overwrite earlier
    /// entries.
    /// </summary>
    private void SetSkillDistance(int[] _skills)
    {
        //针对近身技能伤害范围
        int _range = 0;
        for (int i = 0; i < _skills.Length; i++)
        {
            SkillConfig skillConfig = SingletonTable<SkillConfigManager>.Instance.GetItem(_skills[i]);
            if (skillConfig == null) { continue; }
            if (_AttackDistanceDic.ContainsKey(_skills[i]))
            {
                _AttackDistanceDic[_skills[i]] = skillConfig.distance;
            }
            else
            {
                _AttackDistanceDic.Add(_skills[i], skillConfig.distance);
            }

            //针对近身技能
            if (skillConfig.type == (short)ESkillType.EAST_RANGED)
            {
                _range = skillConfig.damagerange;
            }
            else
            {
                _range = skillConfig.distance;
            }

            if (_DamageRangeDic.ContainsKey(_skills[i]))
            {
                _DamageRangeDic[_skills[i]] = _range;
            }
            else
            {
                _DamageRangeDic.Add(_skills[i], _range);
            }
        }
    }
    /// <summary>
    /// Returns 0 for skills that were never recorded.
    /// </summary>
    public int GetAttackDistanceSkill(int skillId)
    {
        if (_AttackDistanceDic.ContainsKey(skillId))
        {
            return _AttackDistanceDic[skillId];
        }
        return 0;
    }

    public int GetDamageRangeSkill(int skillId)
    {
        if (_DamageRangeDic.ContainsKey(skillId))
        {
            return _DamageRangeDic[skillId];
        }
        return 0;
    }

    // 初始化旋转技能
    private void InitRotateSkill(SkillConfig skillConfig)
    {
        // On first use, the rotating-skill prefab is loaded, and the callback creates, mounts,
        // initialises and plays it. Later uses reinitialise the existing one. Either way, an
        // attack message naming this car itself is sent.
        if (m_RotateSkill == null)
        {
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, "rotateskillroot", LoadCarAssetCallBack, new ParamData(skillConfig.ID));
        }
        else
        {
            m_RotateSkill.Init(skillConfig.ID, playerId);
        }

        int[] _targetIds = new int[1];
        _targetIds[0] = playerId;
        ZalviTix.NetRequest.Send_Attack_Msg(playerId, skillConfig.ID, _targetIds, true);
    }

    // 技能控制
    public void OnPlayRotateSkill(bool bplay)
    {
        // Does nothing until the rotating skill has loaded.
        if (bplay)
        {
            if (m_RotateSkill != null)
            {
                m_RotateSkill.OnPlaySkill();
            }
        }
        else
        {
            if (m_RotateSkill != null)
            {
                m_RotateSkill.OnPlayEnd();
            }
        }
    }

    // 加载资源
    private void LoadCarAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (asset == null) { return; }

        // The skill id arrives in ParamData.iParam, passed from InitRotateSkill.
        GameObject _ShieldRoot = GameObject.Instantiate(asset) as GameObject;
        ExtendMethod.SetMountPoint(_ShieldRoot.transform, CarGameObj.transform);
        m_RotateSkill = _ShieldRoot.GetComponent<RotateSkillDetection>();
        m_RotateSkill.Init(param.iParam, playerId);
        m_RotateSkill.OnPlaySkill();
    }

    /// <summary>
    /// Drops the rotating skill, the car references and the owned-skill list; OnReleaseSkill then
    /// has nothing to send.
    /// </summary>
    public void ResetEmpty()
    {
        m_RotateSkill = null;
        CarGameObj = null;
        carEventLogic = null;
        _OwnSkills.Clear();
    }
}
