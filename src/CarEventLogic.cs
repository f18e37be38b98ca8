/*
 * Holds one car's battle logic around a BattleCarData that must be set through CarData before
 * Init; SetRoleAnimator must also come first, because building the mount points uses m_Animator.
 * Init builds the CarBehaviour, state machine, skill and buff managers, and an AI for AI cars
 * owned by the local player. Update drives these each frame once the game begins, and skips the
 * state machine, skills and AI while the car is dead. Effects load asynchronously into _effectDic
 * keyed by asset name, and PlayEffect restarts them. Death runs from OnSendCarDie through
 * OnDeath_Visble or OnDeath_Delete to hiding or RemoveOpertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CarEventLogic
{

    #region 静态数据变量
    /// <summary>
    /// 车数据(从数据中心拷贝出来)
    /// </summary>
    private BattleCarData m_battledata;
    #endregion

    #region 生命周期变量
    private RoleFSMMgr m_RoleFSMMgr;
    public CarBehaviour m_CarBehaviour
    {
        get;
        private set;
    }
    public Animator m_Animator
    {
        get;
        private set;
    }
    public Animator m_BalloonAnimator
    {
        get;
        private set;
    }
    public CarSkillOperationMgr m_CarSkillOperationMgr
    {
        get;
        private set;
    } 
    public DealBuffLogic m_DealBuffLogic
    {
        get;
        private set;
    }
    #endregion

    #region AI数据变量
    /// <summary>
    /// Created only by Init for local-owned AI cars or by resetAI; Update skips AI while null.
    /// </summary>
    private AI_Final m_AI_Final;
    public bool IsAICar
    {
        get { return m_isAi; }
    }
    /// <summary>
    /// True when battledata.ai is any nonzero value, e.g. ai = 2 gives true.
    /// </summary>
    private bool m_isAi = false;
    #endregion

    #region 渲染属性
    private MeshRenderer _renderer;
    #endregion

    #region 死亡状态相关
    public bool m_CarDeath
    {
        get;
        private set;
    }
    /// <summary>
    /// Set only by OnSendCarDie on the local side; it makes the death paths skip the effect and
    /// jump, and OnResurgence clears it.
    /// </summary>
    private bool bNormalDie = false;
    #endregion

    #region 仇恨计算
    // 最后攻击我的Id
    public int _LastAttackID = -1;
    // 最后攻击我的时间
    public float _LastAttackTime = 0f;
    // 是否使用被动技能
    public bool _bUseImpactSkill = false;

    #endregion

    #region 克隆体
    // 背后的车
    public GameObject BackCarGameObject
    {
        get;
        private set;
    }
    #endregion

    #region 血条精灵
    public GameObject namePoint
    {
        get;
        private set;
    }
    #endregion

    #region 积分
    /// <summary>
    /// Changed only through SetCurrScore; nothing here adds to it.
    /// </summary>
    private int _Score = 0;
    #endregion


    #region Init'
    /// <summary>
    /// 初始化加速模型的特效
    /// </summary>
    private Dictionary<string, GameObject> _effectDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// 初始化玩法对象，AI对象，技能管理器和碰撞形变管理器
    /// </summary>
    public void Init(bool bBoss = false)
    {
        // OnInitData must run first: it reads m_battledata and m_Animator and starts the effect
        // loads.
        OnInitData(bBoss);

        if (m_CarBehaviour == null)
        {
            m_CarBehaviour = new CarBehaviour(this);
        }
        // An existing CarBehaviour is reused, but OnInitConstructor runs on every Init.
        m_CarBehaviour.OnInitConstructor();

        m_RoleFSMMgr = new RoleFSMMgr(this);

        m_CarSkillOperationMgr = new CarSkillOperationMgr(this, m_battledata.skills, m_battledata.playerid);

        m_DealBuffLogic = new DealBuffLogic(this);

        // 只有自己的车才有AI行为
        if (m_battledata.ownerid == CoreGame.Instance.ClientPlayerInstance.playerID && IsAICar)
        {
            // The AI needs both the local player as owner and a nonzero ai flag.
            m_AI_Final = new AI_Final(this);
        }
    }
    public void resetAI()
    {
        if (m_CarBehaviour == null)
        {
            m_CarBehaviour = new CarBehaviour(this);
        }
        // Unlike Init, this creates the AI without checking the owner or the ai flag, and m_isAi
        // keeps its old value.
        m_CarBehaviour.OnAITransfer();
        m_AI_Final = new AI_Final(this);
    }

    /// <summary>
    /// 初始化车的玩法数据（血量，MP）
    /// </summary>
    private void OnInitData(bool bBoss = false)
    {
        // The death flag is cleared before anything else so a re-initialised car counts as alive.
        SetCarDeath(false);
        m_isAi = m_battledata.ai == 0 ? false : true;
        InitRenderer();
        // Builds the back anchor, name point, health bar and radar hint, and starts the effect
        // loads.
        CreateMountPoint(m_battledata.entity.transform, bBoss);
        CreateInitEffect();
    }
    #endregion

    #region Update
    /// <summary>
    /// 车子的碰撞检测
    /// </summary>
    public void Update()
    {
        // Nothing, not even the behaviour, updates before the game begins.
        if (!CoreGame.Instance.GameLogicInstance.bGameBegin)
        {
            return;
        }

        if (m_CarBehaviour != null)
        {
            // The behaviour keeps updating while dead, so its death jump and callbacks still run.
            m_CarBehaviour.Update();
        }

        if (m_CarDeath)
        {
            return;
        }

        if (m_RoleFSMMgr != null)
        {
            m_RoleFSMMgr.OnUpdate();
        }

        if (m_CarSkillOperationMgr != null)
        {
            m_CarSkillOperationMgr.OnUpdate();
        }

        if (m_AI_Final != null)
        {
            m_AI_Final.Update();
        }
    }

    public void LateUpdate()
    {
        if (m_CarBehaviour != null)
        {
            m_CarBehaviour.LateUpdate();
        }
    }

    /// <summary>
    /// 碰撞检测车死亡
    /// </summary>
    public void OnSendCarDie(int _LastImpactPlayerId)
    {
        // Outside battle the death is neither reported nor marked normal.
        if (!CoreGame.Instance.InBattle())
        {
            return;
        }

        // Only a car whose playerid or ownerid passes bSelfPlayer sends the death message; other
        // cars ignore this call.
        if (CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(m_battledata.playerid) || CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(m_battledata.ownerid))
        {
            bNormalDie = true;

            // The name point is destroyed here so CreateMountPoint builds a new one on
            // resurrection.
            GameObject.Destroy(namePoint);
            namePoint = null;

            HaemalStrandManager.Instance().SetHaemaStrand(m_battledata.playerid, false);
            ZalviTix.NetRequest.Send_Cardie_Msg(m_battledata.playerid, _LastImpactPlayerId);
        }
    }

    /// <summary>
    /// 设置最后攻击我的Id和时间
    /// </summary>
    public void SetLastAttackInfo(int id, float t)
    {
        // 最后攻击我的Id
        _LastAttackID = id;
        // 最后攻击时间
        _LastAttackTime = t;
    }

    /// <summary>
    /// 车死亡标志
    /// </summary>
    public void SetCarDeath(bool bvalue)
    {
        m_CarDeath = bvalue;
    }

    /// <summary>
    /// 被各种原因打死，死亡闪红(和死亡跳动的表现)
    /// </summary>
    public void OnDeath_Visble()
    {
        // A normal death hides at once; otherwise item 301's effect plays at the car, the die
        // sound plays, and hiding waits for the jump callback.
        if (bNormalDie)
        {
            OnBeforeHide();
        }
        else
        {
            EffectData _item = SingletonTable<EffectDataManager>.Instance.GetItem(301);
            PlayEffect(_item.ResourceName, m_battledata.entity.transform.position);
            BattleSoundManager.Play_Die_Sound();

            m_CarBehaviour.SetPlayJump(() =>
            {
                OnBeforeHide();
            });
        }
    }

    /// <summary>
    /// 车死亡后删除特效(结算调用)
    /// </summary>
    public void OnDeath_Delete()
    {
        // Same split as OnDeath_Visble, but it ends in RemoveOpertion, which tears the car down.
        if (bNormalDie)
        {
            OnBeforeDestroy();
        }
        else
        {
            EffectData _item = SingletonTable<EffectDataManager>.Instance.GetItem(301);
            PlayEffect(_item.ResourceName, m_battledata.entity.transform.position);
            BattleSoundManager.Play_Die_Sound();

            m_CarBehaviour.SetPlayJump(() =>
            {
                OnBeforeDestroy();
            });
        }
    }

    /// <summary>
    /// 车销毁前要做的事情
    /// </summary>
    public void OnBeforeHide()
    {
        // Deactivates every cached effect except the effect_boom clone, then lets the behaviour
        // hide the car.
        SetActiveEffect();
        m_CarBehaviour.OnBeforeHide();
    }
    /// <summary>
    /// 车销毁前要做的事情
    /// </summary>
    public void OnBeforeDestroy()
    {
        RemoveOpertion();
    }

    /// <summary>
    /// 重生
    /// </summary>
    public void OnResurgence(float pos_x, float pos_y, float pos_z, float angle)
    {
        // Flag order matters: bNormalDie is cleared first and the death flag last, so Update
        // resumes the state machine only after the car is repositioned and its mount points
        // rebuilt.
        bNormalDie = false;
        m_CarBehaviour.OnResurgence(pos_x, pos_y, pos_z, angle);
        // Called without bBoss, so the rebuilt health bar is created as non-boss.
        CreateMountPoint(m_battledata.entity.transform);
        PlayResurgenceEffect();
        SetCarDeath(false);
    }

    /// <summary>
    /// 播放重生特效
    /// </summary>
    public void PlayResurgenceEffect()
    {
        EffectData _item = SingletonTable<EffectDataManager>.Instance.GetItem(312);
        // Plays item 312's resource through the string overload with bacc false, so the effect is
        // not reparented.
        PlayEffect(_item.ResourceName, 2f);
    }

    /// <summary>
    /// 播放车跑起来的特效和声音
    /// </summary>
    public void OnCarStartMove()
    {
        if (m_BalloonAnimator != null)
        {
            // Skipped when no balloon animator was set; the sound still plays.
            m_BalloonAnimator.Play("HypsokinesisS");
        }
        BattleSoundManager.Play_NormalCar_Sound();
    }
    /// <summary>
    /// 播放车停下来的特效和声音
    /// </summary>
    public void OnCarStop()
    {
        if (m_BalloonAnimator != null)
        {
            m_BalloonAnimator.Play("Initial");
        }
        BattleSoundManager.Stop_NormalCar_Sound();
    }
    /// <summary>
    /// 车是否前进
    /// </summary>
    public bool bCarForward
    {
        get;
        private set;
    }
    public void OnCarStartForward()
    {
        // Read by PlayEffect's bacc branch to choose between the car body and the rear anchor.
        bCarForward = true;
    }
    public void OnCarStartBack()
    {
        bCarForward = false;
    }
    /// <summary>
    /// 播放车子后退-体现车头的上扬
    /// </summary>
    public void OnSprintStart()
    {
        if (m_BalloonAnimator != null)
        {
            m_BalloonAnimator.Play("HypsokinesisB");
        }
        // _bUseImpactSkill stays true from sprint start until OnSprintFinish.
        _bUseImpactSkill = true;
    }
    /// <summary>
    /// 停止车子后退-体现车头的复位
    /// </summary>
    public void OnSprintFinish()
    {
        _bUseImpactSkill = false;
    }
    public void OnDestroy()
    {
        if (m_CarBehaviour != null)
        {
            // The behaviour is destroyed before the managers are cleared; afterwards Update does
            // nothing for this car.
            m_CarBehaviour.OnDestroy();
            m_CarBehaviour = null;
        }
        m_DealBuffLogic = null;
        m_RoleFSMMgr = null;

        m_CarSkillOperationMgr = null;
        m_AI_Final = null;
        // Only the local player's own car clears the game logic's owner reference.
        if (m_battledata.playerid == CoreGame.Instance.ClientPlayerInstance.playerID)
        {
            CoreGame.Instance.GameLogicInstance.SetCarLogicOwner(null);
        }
    }
    #endregion

    #region 车子的状态
    public void ToInitial()
    {
        // Each state change is ignored before Init or after OnDestroy.
        if (m_RoleFSMMgr == null)
        {
            return;
        }
        m_RoleFSMMgr.ChangeState(RoleState.Initial);
    }
    public void ToForerake()
    {
        if (m_RoleFSMMgr == null)
        {
            return;
        }
        m_RoleFSMMgr.ChangeState(RoleState.Forerake);
    }
    public void ToHypsokinesis()
    {
        if (m_RoleFSMMgr == null)
        {
            return;
        }
        m_RoleFSMMgr.ChangeState(RoleState.Hypsokinesis);
    }
    public void ToLeft()
    {
        if (m_RoleFSMMgr == null)
        {
            return;
        }
        m_RoleFSMMgr.ChangeState(RoleState.Left);
    }
    public void ToRight()
    {
        if (m_RoleFSMMgr == null)
        {
            return;
        }
        m_RoleFSMMgr.ChangeState(RoleState.Right);
    }
    public void ToSloshing()
    {
        if (m_RoleFSMMgr == null)
        {
            return;
        }
        m_RoleFSMMgr.ChangeState(RoleState.Sloshing);
    }
    #endregion

    #region 释放技能
    /// <summary>
    /// 获取技能的攻击范围
    /// </summary>
    public int GetAttackDistanceSkill(int skillId)
    {
        // Requires Init, since the skill manager is used without a null check.
        return m_CarSkillOperationMgr.GetAttackDistanceSkill(skillId);
    }
    /// <summary>
    /// 释放"普通技能"
    /// </summary>
    public void OnReleaseNormalSkill()
    {
        m_CarSkillOperationMgr.OnReleaseNormalSkill();
        // A normal skill also starts a moment move on the operation manager.
        m_CarBehaviour.m_CarOperationMgr.SetMomentMove();
    }
    /// <summary>
    /// 释放"必杀技能"
    /// </summary>
    public void OnReleaseSkill()
    {
        m_CarSkillOperationMgr.OnReleaseSkill();
    }
    /// <summary>
    /// 释放"必杀技能"成功回包
    /// </summary>
    public void OnReceiveReleaseSkill(int skillId)
    {
        m_CarSkillOperationMgr.OnReceiveReleaseSkill(skillId);
    }
    /// <summary>
    /// 受到技能攻击，播放这个技能的效果
    /// </summary>
    public void OnReceiveBeattack(int skillId)
    {
        m_CarSkillOperationMgr.OnReceiveBeattack(skillId);
    }

    public void CalculateHurtToEnemy(int targetplayerId)
    {
        // Sends a single-target attack using the first skill slot; with an empty skills array
        // nothing is sent.
        int[] targets = new int[1];
        targets[0] = targetplayerId;
        if (m_battledata.skills.Length > 0)
        {
            int skillId = m_battledata.skills[0];
            ZalviTix.NetRequest.Send_Attack_Msg(m_battledata.playerid, skillId, targets, true);
        }
    }
    #endregion
    #region 车子属性一
    /// <summary>
    /// 车子属性的Hp设置
    /// </summary>
    public void SetHP(int value)
    {
        // Written straight into BattleCarData with no clamping to maxhp.
        m_battledata.hp = value;
    }
    /// <summary>
    /// 车子属性的Mp设置
    /// </summary>
    public void SetMP(int value)
    {
        m_battledata.mp = value;
    }
    /// <summary>
    /// 当前Hp
    /// </summary>
    public int GetCurrHP()
    {
        return m_battledata.hp;
    }
    /// <summary>
    /// 当前MP
    /// </summary>
    public int GetCurrMP()
    {
        return m_battledata.mp;
    }
    /// <summary>
    /// 最大Hp
    /// </summary>
    public int GetMaxHP()
    {
        return m_battledata.maxhp;
    }
    /// <summary>
    /// 最大MP
    /// </summary>
    public int GetMaxMP()
    {
        return m_battledata.maxmp;
    }
    /// <summary>
    /// 出生经验
    /// </summary>
    public void SetExp(int value)
    {
        m_battledata.exp = value;
    }
    /// <summary>
    /// 出生Level
    /// </summary>
    public void SetLevel(int value)
    {
        m_battledata.level = value;
    }
    /// <summary>
    /// 当前经验
    /// </summary>
    public int GetExp()
    {
        return m_battledata.exp;
    }
    /// <summary>
    /// 当前Level
    /// </summary>
    public int GetLevel()
    {
        return m_battledata.level;
    }

    /// <summary>
    /// 当前获得的积分
    /// </summary>
    public void SetCurrScore(int Score)
    {
        _Score = Score;
    }
    /// <summary>
    /// 当前获得的积分
    /// </summary>
    public int GetScore()
    {
        return _Score;
    }
    #endregion

    #region 车子属性二
    /// <summary>
    /// 冲刺距离
    /// </summary>
    public void SetSprintRange(int value)
    {
        m_battledata.SprintRange = value;
        // The sprint range is also pushed to the operation manager as the moment-move duration.
        m_CarBehaviour.m_CarOperationMgr.SetDurationMomentMove(value);
    }
    /// <summary>
    /// 子弹受击范围
    /// </summary>
    public void SetBulletHurtRange(int value)
    {
        m_battledata.BulletHurtRange = value;
    }
    /// <summary>
    /// 技能攻击范围
    /// </summary>
    public void SetSkillAttackRange(int value)
    {
        m_battledata.SkillAttackRange = value;
    }
    /// <summary>
    /// 技能CD
    /// </summary>
    public void SetSkillCDTime(float value)
    {
        m_battledata.SkillCDTime = value;
    }
    #endregion

    #region 车子属性三
    /// <summary>
    ///  添加技能
    /// </summary>
    /// <param name="_skillId">技能ID</param>
    public void SetAddSkills(int _skillId)
    {
        if (m_CarSkillOperationMgr != null)
        {
            // The skill manager is told first, then the first zero slot in the data array is
            // filled.
            m_CarSkillOperationMgr.SetAddSkills(_skillId);
        }
    
        // Example: skills [5, 0, 0] with 7 becomes [5, 7, 0]; with no zero slot the array is left
        // unchanged.
        for (int i = 0; i < m_battledata.skills.Length; ++i)
        {
            if (m_battledata.skills[i] == 0)
            {
                m_battledata.skills[i] = _skillId;
                break;
            }
        }
    }
    #endregion

    #region 车子贴图变化
    /// <summary>
    /// 初始化车的贴图
    /// </summary>
    public void InitRenderer()
    {
        // Null when the entity has no MeshRenderer; SetBreakenTexture then does nothing.
        _renderer = m_battledata.entity.GetComponent<MeshRenderer>();
    }

    /// <summary>
    /// One-shot guard: it is set only after a load is requested, so a null or empty asset name
    /// leaves it false and later calls retry.
    /// </summary>
    bool _bDeal = false;
    public void SetBreakenTexture()
    {
        if (_bDeal)
        {
            return;
        }

        if (_renderer == null)
        {
            return;
        }

        string assetName = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(m_battledata.carid).used;
        // A null or empty asset name from the car table means no texture swap.
        if (assetName == null || assetName.Length == 0 || assetName == string.Empty)
        {
            return;
        }

        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Tex, assetName, LoadTextureCallBack, null);

        _bDeal = true;
    }

    private void LoadTextureCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (_renderer == null)
        {
            return;
        }
        // The loaded asset becomes the main texture; it is null if the asset is not a Texture.
        _renderer.material.mainTexture = asset as Texture;
    }
    #endregion

    #region 车子挂载点
    private void CreateMountPoint(Transform transf, bool bBoss = false)
    {
        // Effect loading starts on every call, including resurrection; keys already cached are
        // skipped.
        LoadProEfect();

        #region 车尾扫描线特效
        if (BackCarGameObject == null)
        {
            // Created once and kept across resurrections; turned 180° in yaw so PlayEffect can
            // attach reverse-travel effects facing backward.
            BackCarGameObject = new GameObject("BackCarGameObject");
            BackCarGameObject.transform.parent = transf;
            BackCarGameObject.transform.localPosition = Vector3.zero;
            BackCarGameObject.transform.localScale = Vector3.one;
            BackCarGameObject.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        #endregion

        #region UIBloodStrip
        if (namePoint == null)
        {
            // Needs m_Animator with this bone path; the bone is only used to find the name point's
            // height.
            Transform _hitBone = m_Animator.transform.Find("Bone001/Bone002/toushi"); 
                                                         
            namePoint = new GameObject("namePoint");
            namePoint.transform.parent = transf;
            namePoint.transform.position = _hitBone.position;
            // X and Z are zeroed and Y is raised by 0.8, e.g. a bone at local y 1.2 gives a name
            // point at local (0, 2.0, 0).
            namePoint.transform.localPosition = new Vector3(0,namePoint.transform.localPosition.y + 0.8f, 0);
            namePoint.transform.localScale = Vector3.one;
            namePoint.transform.localRotation = Quaternion.identity;

        }

        if (namePoint != null)
        {
            // The health bar UI is created on every call, including after resurrection.
            HaemalStrandManager.Instance().CreatHaemalStrandUI(namePoint.transform, m_battledata.username, m_battledata.playerid, m_battledata.team, bBoss);
        }
        #endregion

        // The radar hint is also created on every CreateMountPoint call.
        RadarHintMgr.Instance.CreatRadarHint(m_battledata.entity, m_battledata.playerid, m_battledata.team);
    }

    private void LoadProEfect()
    {
        // Loads every LoadEffectType value by name.
        for (int i = 0; i < System.Enum.GetValues(typeof(LoadEffectType)).Length; ++i)
        {
            // Casts each index 0..count-1 to LoadEffectType and uses its name as both the asset
            // name and the dictionary key.
            if (!_effectDic.ContainsKey(((LoadEffectType)i).ToString()))
            {
                AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, ((LoadEffectType)i).ToString(), LoadProffectCallBack, null);
            }
        }

        // With an accelerate fitting, its model effect is loaded; otherwise the effect1 of the
        // car's first listed skill is, e.g. skills "12,34" uses skill 12.
        if(m_battledata.accelerateid != 0)
        {
            FittingData _FittingData = SingletonTable<FittingDataManager>.Instance.GetItem(m_battledata.accelerateid); 
            if (!_effectDic.ContainsKey(_FittingData.modename))
            {
                AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, _FittingData.modename, LoadProAccffectCallBack, null);
            }
        }
        else
        {
            BumperCarAttribute _BumperCarAttribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(m_battledata.carid);
            string[] _skillStr = _BumperCarAttribute.skills.Split(',');
            SkillConfig cfg = SingletonTable<SkillConfigManager>.Instance.GetItem(int.Parse(_skillStr[0]));
            EffectData _EffectItem = SingletonTable<EffectDataManager>.Instance.GetItem(cfg.effect1);
            if (!_effectDic.ContainsKey(_EffectItem.ResourceName))
            {
                AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, _EffectItem.ResourceName, LoadProAccffectCallBack, null);
            }

        }
    }

    private void LoadProAccffectCallBack(UnityEngine.Object asset, ParamData param)
    {
        // Not parented; PlayEffect's bacc branch attaches it when played.
        GameObject _effect = UnityEngine.Object.Instantiate(asset) as GameObject;
        _effect.SetActive(false);
        _effect.transform.localPosition = Vector3.zero;
        _effect.transform.localEulerAngles = Vector3.zero;
        // Keyed by asset.name without the clone suffix, matching the names PlayEffect is called
        // with.
        _effectDic.Add(asset.name, _effect);
    }

    private void LoadProffectCallBack(UnityEngine.Object asset, ParamData param)
    {
        GameObject _effect = UnityEngine.Object.Instantiate(asset) as GameObject;
        _effect.SetActive(false);
        // effect_boom is left unparented so it stays in the world and does not move with the car.
        if(asset.name != LoadEffectType.effect_boom.ToString())
        {
            _effect.transform.parent = m_battledata.entity.transform;
        }
        _effect.transform.localPosition = Vector3.zero;
        _effect.transform.localEulerAngles = Vector3.zero;
        _effectDic.Add(asset.name, _effect);
    }

    private void SetActiveEffect()
    {
        List<GameObject> _EffetList = _effectDic.Values.ToList();
        for(int i = 0; i< _EffetList.Count; ++i)
        {
            // Instantiate names copies with a "(Clone)" suffix, so the boom effect is matched by
            // that name and left active.
            if(_EffetList[i].name != LoadEffectType.effect_boom.ToString() + "(Clone)")
            {
                _EffetList[i].SetActive(false);
            }
        }
        _EffetList.Clear();
    }

    /// <summary>
    /// 释放掉敌人的特效
    /// </summary>
    public void Unload()
    {
        List<GameObject> list = _effectDic.Values.ToList();
        for (int i = 0; i < list.Count; ++i)
        {
            // Destroys every cached effect instance.
            UnityEngine.Object.Destroy(list[i]);
        }

        list.Clear();
    }

    /// <summary>
    /// 播放车特效
    /// </summary>
    public void PlayEffect(string _loadEffectType,float delayTime = 2f, bool bacc = false)
    {
        // Unknown names, including effects whose load has not finished, are ignored.
        if (_effectDic.ContainsKey(_loadEffectType))
        {
            if (_effectDic[_loadEffectType] == null)
            {
                return;
            }

            // With bacc set, the effect is attached to the rear anchor when moving backward, or to
            // the car body otherwise, at zero local offset.
            if (bacc)
            {
                if (!bCarForward)
                {
                    _effectDic[_loadEffectType].transform.parent = BackCarGameObject.transform;
                    _effectDic[_loadEffectType].transform.localPosition = Vector3.zero;
                    _effectDic[_loadEffectType].transform.localEulerAngles = Vector3.zero;
                }
                else
                {
                    _effectDic[_loadEffectType].transform.parent = CarData.entity.transform;
                    _effectDic[_loadEffectType].transform.localPosition = Vector3.zero;
                    _effectDic[_loadEffectType].transform.localEulerAngles = Vector3.zero;
                }
            }
            // Disabling then enabling plays the effect again even if it is already active.
            _effectDic[_loadEffectType].SetActive(false);
            _effectDic[_loadEffectType].SetActive(true);
        }
    }

    public void PlayEffect(string _loadEffectType, Vector3 pos)
    {
        if (_effectDic.ContainsKey(_loadEffectType))
        {
            if (_effectDic[_loadEffectType] == null)
            {
                return;
            }

            // Moved in world space without reparenting.
            _effectDic[_loadEffectType].transform.position = pos;

            _effectDic[_loadEffectType].SetActive(false);
            _effectDic[_loadEffectType].SetActive(true);
        }
    }

    /// <summary>
    /// 创建车子出生和死亡的特效
    /// </summary>
    private void CreateInitEffect()
    {
        LeveldistrictinfoData _MapData = SingletonTable<LeveldistrictinfoDataManager>.Instance.GetItem(CoreGame.Instance.MapID);
        int _ResourceName = 0;

        // Map day == 1 selects item 314; any other value selects 308.
        if (_MapData.day == 1)
        {
            _ResourceName = 314;
        }
        else
        {
            _ResourceName = 308;                              
        }

        EffectData _item = SingletonTable<EffectDataManager>.Instance.GetItem(_ResourceName);
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, _item.ResourceName, LoadEffectAssetCallBack, null);
    }

    private void LoadEffectAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        GameObject _effect = UnityEngine.Object.Instantiate(asset) as GameObject;
        // Parented to the car and not stored in _effectDic, so Unload and SetActiveEffect do not
        // touch it.
        _effect.transform.parent = m_battledata.entity.transform;
        _effect.transform.localPosition = Vector3.zero;
        _effect.transform.localEulerAngles = Vector3.zero;
    }
    #endregion

    #region 车子数据其他
    public BattleCarData CarData
    {
        get
        {
            return m_battledata;
        }
        set
        {
            // Must be set before Init; every data accessor above uses this object.
            m_battledata = value;
        }
    }

    public void SetRoleAnimator(Animator animator)
    {
        m_Animator = animator;
    }

    public void SetBalloonAnimator(Animator animator)
    {
        m_BalloonAnimator = animator;
    }

    /// <summary>
    /// 移除对车的控制逻辑管理.
    /// </summary>
    public void RemoveOpertion()
    {
        // The order matters: effects and sync data are removed and the entity deleted while
        // m_CarBehaviour is still set; OnDestroy then clears it; playerid is read afterward to
        // remove the network and game entries.
        Unload();
        m_CarBehaviour.RemoveSynLst();
        m_battledata.DeleteCarEntity();
        GameObject.DestroyImmediate(m_CarBehaviour.m_VirtualCarMove.gameObject);
        OnDestroy();
        ClientNetWork.Instance().DeleteSynDataDic(m_battledata.playerid);
        CoreGame.Instance.GameLogicInstance.DeleteCar(m_battledata.playerid);
    }
    #endregion
}
