/*
 * Drives a car's forward speed and its knock-back after collisions, passing each computed velocity
 * to a VirtualCarMove and to the CarBehaviour. Each frame, OnUpdate runs one of two paths. Normal
 * driving goes through SetInitVelocity, which blends the base speed _InitVelocity toward
 * maxVelocityValue by an acceleration coefficient _value. While IsImpactEnd is set,
 * SetImpactLaterVelocity instead decays the collision speed velocityvalue. Input calls such as
 * SetAccelerate, SetBackCarReverse and SetMomentMove mostly set fields that the next OnUpdate
 * reads. SetOperationParam loads the speeds and rates from the car's BumperCarAttribute row and
 * its BattleCarData.
 */
using UnityEngine;

public class CarOperationMgr
{
    /// <summary>
    /// Earliest Time.time at which a decayed knock-back may end. It is set only when this car was
    /// faster than the other car in a collision, which keeps IsImpactEnd true for about ten frames.
    /// </summary>
    private float _ImpactDeadTime = 0f;

    // 角色控制
    private CarBehaviour m_CarBehaviour = null;
    private GameObject m_CarGameObject = null;

    private VirtualCarMove m_VirtualCarMove = null;                         //虚拟主车类控制

    private float maxVelocityValue = 0f;                                    //最大速度值
    private float initVelocity = 0f;                                        //初速度
    /// <summary>
    /// Base speed fed into the blending formulas. The setters below assign it either initVelocity *
    /// _velrate or 0, depending on who controls the car and on the client's operation type.
    /// </summary>
    public float _InitVelocity = 0f;
    public float thrust { get; private set; }                               //推力
    /// <summary>
    /// Blend coefficient in [0, 1]. At 0 the speed is the _InitVelocity term alone; at 1 it is
    /// maxVelocityValue.
    /// </summary>
    private float _value = 0f;                                            //系数
    /// <summary>
    /// Start-up ramp from 0 to 1. While it is below 1, SetInitVelocity also drives SetVelocity;
    /// once it equals exactly 1, only the thrust blend runs.
    /// </summary>
    private float _initvalue = 0f;                                        //初始动力系数
    public float speed { get; private set; }                                //初始速度
    public float maxspeed { get; private set; }                             //最大速度

    /// <summary>
    /// Direction last committed to. When m_IsReverse differs from it, SetInitVelocity first runs
    /// _value down to 0 before accepting the new direction.
    /// </summary>
    private bool _lastreverse = false;
    public bool isAccelerating = false;                                     //是否加速

    private int _MomentMoveCount = 0;                                       //瞬间移动计数
  
    public bool bNormalAttack { get; private set; }                         //普通被攻击碰撞
    /// <summary>
    /// Set by SetMomentMove so that UpdateMomentMove drops thrust once, when the sprint count runs
    /// out.
    /// </summary>
    private bool _bResetvalue = false;
    /// <summary>
    /// Stays set after a sprint until _value has decayed to 0. ResetMomentParma then restores the
    /// normal acceleration weight.
    /// </summary>
    private bool _bResetWeight = false;

    private bool bCanOperation = true;                                      // 是否可操作

    public bool bCarCanOperation
    {
        get { return bCanOperation; }
    }

    // 车操作
    private float AccelerateValue = 10f;                                   //加速差值
    private float DecelerateValue = 4f;                                     //减速差值

    public bool m_IsReverse { get; private set; }                                       //是否反向操作
    public bool m_StartReverse { get; private set; }                                    //初始反向操作

    /// <summary>
    /// Multiplier on initVelocity; every assignment shown sets it to 1.
    /// </summary>
    private float _velrate = 1f;

    // 瞬移技能
    private float _durationMomentMove = 20f;
    /// <summary>
    /// Multiplier on the acceleration rate: 1 normally, 100 during a sprint. At AccelerateValue 10
    /// and deltaTime 0.02 that adds 20 to _value per frame, so _value hits its cap of 1 at once.
    /// </summary>
    private float _accelweight = 1f;
    /// <summary>
    /// Scales the _InitVelocity share of the blend. OnSpeedRate raises it back toward 1, and
    /// SetVelocityToTarget sets it directly.
    /// </summary>
    private float _SpeedRate = 1f;

    /// <summary>
    /// 1 for normal controls and -1 to invert both the reverse request and the steering direction.
    /// Any other value leaves SetBackCarReverse with no effect.
    /// </summary>
    private short _OppositeOperation = 1;

    /// //////////////////////////////////碰撞
    public bool IsImpactEnd = false;                                        // 受击结束

    /// <summary>
    /// Cool-down for wall and object hits: hits arriving before this Time.time are ignored.
    /// </summary>
    private float impacttime = 0f;

    /// 翻滚
    private bool bCarTumble = false;
    private Vector3 TumbleDir = Vector3.zero;
    private Vector3 impactvelocity = Vector3.zero;
    private Vector3 impactdirection = Vector3.zero;
    /// <summary>
    /// Current knock-back speed. SetImpactLaterVelocity lowers it each frame, and most collision
    /// cases clamp it into [minvelocity, maxvelocity] when they set it.
    /// </summary>
    private float velocityvalue = 0f;
    public float minvelocity = 8f;
    private float maxvelocity = 16f;
    /// <summary>
    /// Knock-back deceleration per second, before the curve factor is applied.
    /// </summary>
    private float deceleratevalue = 30f;
    /// <summary>
    /// Ease-in factor for the knock-back deceleration. It grows by 10 per second up to 1.2, so the
    /// decay rate peaks at 30 * 1.44 = 43.2 per second.
    /// </summary>
    private float curve = 0f;

    // ///////////////////////////////////

    public CarOperationMgr()
    {  }

    /// <summary>
    /// carBehaviour must be non-null, because its CarGameObj is read immediately.
    /// </summary>
    public CarOperationMgr(CarBehaviour carBehaviour, BattleCarData _data, VirtualCarMove virtualCarMove)
    {
        m_CarBehaviour = carBehaviour;
        m_CarGameObject = carBehaviour.CarGameObj;
        m_VirtualCarMove = virtualCarMove;

        SetOperationParam(_data);
    }

    /// <summary>
    /// If no attribute row exists for data.carid, nothing changes. Otherwise the reverse flags are
    /// cleared. A car whose ai is not local but whose owner is the client player then gets its full
    /// base speed, whatever SetOperatingMode chose.
    /// </summary>
    public void SetOperationParam(BattleCarData data)
    {
        BumperCarAttribute attribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(data.carid);
        if (attribute == null) { return; }
        AccelerateValue = attribute.accelerateValue;
        DecelerateValue = attribute.decelerateValue;
        maxVelocityValue = attribute.maxVelocity;
        initVelocity = data.basespeed;
        speed = data.basespeed;
        maxspeed = attribute.maxVelocity;
        _durationMomentMove = data.SprintRange;

        SetOperatingMode();
        m_IsReverse = false;
        m_StartReverse = false;
        if (OnOneselfAI(data))
        {
            _InitVelocity = initVelocity * _velrate;
        }
    }

    // 设置瞬移时间
    public void SetDurationMomentMove(int _duration)
    {
        _durationMomentMove = _duration;
    }

    /// <summary>
    /// True when the car's ai field is not EBCC_Local and its ownerid is the client player's id.
    /// </summary>
    private bool OnOneselfAI(BattleCarData data)
    {
        if (data.ai != (short)EBattleCarController.EBCC_Local && data.ownerid == CoreGame.Instance.ClientPlayerInstance.playerID)
        {
            return true;
        }
        return false;
    }

    private bool OnOneselfCar(BattleCarData data)
    {
        if (data == null) { return false; }
        if (data.playerid == CoreGame.Instance.ClientPlayerInstance.playerID)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rebinds the virtual mover before reloading parameters, so later movement goes to the new
    /// mover.
    /// </summary>
    public void OnOperationParam(BattleCarData data, VirtualCarMove virtualCarMove)
    {
        m_VirtualCarMove = virtualCarMove;
        SetOperationParam(data);
    }

    // 设置操作模式
    public void SetOperatingMode()
    {
        if (!OnOneselfCar(CoreGame.Instance.GameLogicInstance.GetCar(m_CarBehaviour.playerId).CarData))
        {
            return;
        }

        if (CoreGame.Instance.ClientPlayerInstance.gOperationType == OperationType.Touch)
        {
            _velrate = 1f;
            _InitVelocity = initVelocity * _velrate;
        }
        else
        {
            _velrate = 1f;
            _InitVelocity = 0f;
        }
    }

    // 设置引导车速度
    public void SetGuidanceVelocity(float initvalue, float maxvalue)
    {
        initVelocity = initvalue;
        _InitVelocity = initVelocity * _velrate;
        maxVelocityValue = maxvalue;
    }

    //引导结束 恢复正常数据
    public void SetRecoverNormalData()
    {
        initVelocity = speed;
        maxVelocityValue = maxspeed;
    }

    // 车移动更新
    public void OnUpdate(bool _virtualcarstop)
    {
        // When the virtual car is stopped, neither driving nor the per-frame reset runs, but the
        // knock-back decay below still does.
        if (!_virtualcarstop)
        {
            if (!IsImpactEnd)
            {
                SetInitVelocity();
            }
            else
            {
                ResetMove();
            }
        }
        if (IsImpactEnd)
        {
            BaseCarMoveImpactLater();
        }
    }

    // 车受击后方向的更新
    private void BaseCarMoveImpactLater()
    {
        SetImpactLaterVelocity();
        if (m_VirtualCarMove != null)
        {
            m_VirtualCarMove.transform.position = m_CarGameObject.transform.position;
            m_VirtualCarMove.transform.rotation = m_CarGameObject.transform.rotation;
        }
    }

    // 设置指定方向移动
    public void SetForwardTarget(Vector3 position, System.Action CallBack)
    {
        m_VirtualCarMove.SetForwardTarget(position, CallBack);
    }

    // 设置指定反向移动
    public void SetRotateToReverse(System.Action CallBack)
    {
        // Adds 180 degrees of yaw to the mover's current Euler angles, e.g. a yaw of 30 becomes
        // 210.
        Vector3 targetdir = new Vector3(m_VirtualCarMove.transform.eulerAngles.x, m_VirtualCarMove.transform.eulerAngles.y + 180, m_VirtualCarMove.transform.eulerAngles.z);
        Quaternion quaternion = Quaternion.Euler(targetdir);
        m_VirtualCarMove.SetRotateToTarget(quaternion, CallBack);
    }

    // 重置参数
    public void ResetData()
    {
        _value = 0f;
        thrust = 0f;
        _initvalue = 0f;
        _SpeedRate = 1f;

        _MomentMoveCount = 0;
        _accelweight = 1f;

        m_IsReverse = false;
        m_StartReverse = false;

        isAccelerating = false;
        _bResetWeight = false;
        bNormalAttack = false;

        IsImpactEnd = false;

        SetOperatingMode();

        if (OnOneselfCar(CoreGame.Instance.GameLogicInstance.GetCar(m_CarBehaviour.playerId).CarData))
        {
            if (CoreGame.Instance.ClientPlayerInstance.gOperationType == OperationType.Touch)
            {
                _InitVelocity = 0f;
            }
        }

        if (OnOneselfAI(CoreGame.Instance.GameLogicInstance.GetCar(m_CarBehaviour.playerId).CarData))
        {
            _InitVelocity = initVelocity * _velrate;
        }
    }

    // 重置移动
    public void ResetMove()
    {
        _value = 0f;
        thrust = 0f;
        _initvalue = 0f;

        if (OnOneselfCar(CoreGame.Instance.GameLogicInstance.GetCar(m_CarBehaviour.playerId).CarData))
        {
            if (CoreGame.Instance.ClientPlayerInstance.gOperationType == OperationType.Touch)
            {
                _InitVelocity = 0f;
            }
        }
        if (OnOneselfAI(CoreGame.Instance.GameLogicInstance.GetCar(m_CarBehaviour.playerId).CarData))
        {
            _InitVelocity = initVelocity * _velrate;
        }
        isAccelerating = false;
    }

    // 车加速
    private float OnAccelerating()
    {
        isAccelerating = true;
        _value += Time.deltaTime * AccelerateValue * _accelweight;
        if (_value >= 1f)
        {
            _value = 1f;
        }
        return _value;
    }

    // 车减速
    private float OnDecelerating()
    {
        isAccelerating = false;
        if (_value > 0f)
        {
            _value -= Time.deltaTime * DecelerateValue;
        }
        if (_value <= 0f)
        {
            _value = 0f;
        }
        return _value;
    }

    // 车瞬移加速
    public void OnSpeedRate()
    {
        if (_SpeedRate >= 1f)
        {
            _SpeedRate = 1f;
            return;
        }
        _SpeedRate += Time.deltaTime * AccelerateValue * _accelweight;
    }

    /// <summary>
    /// A rate of 0.5, for example, halves the _InitVelocity share of the blend until OnSpeedRate
    /// restores it.
    /// </summary>
    public void SetVelocityToTarget(float rate)
    {
        _SpeedRate = rate;
    }

    // 设置初始移动
    public void SetInitVelocity()
    {
        if (m_VirtualCarMove == null) { return; }

        if (!bCanOperation)
        {
            return;
        }

        // With thrust on, the speed blends toward top speed. If the requested direction has
        // changed, _value is run down first, and only once it hits 0 is the new direction
        // committed to _lastreverse and m_StartReverse.
        if (thrust > 0f)
        {
            float value = 0f;
            if (_lastreverse != m_IsReverse)
            {
                if (OnDecelerating() == 0f)
                {
                    _lastreverse = m_IsReverse;
                    m_StartReverse = m_IsReverse;
                }
                value = OnDecelerating();
            }
            else
            {
                value = OnAccelerating();
            }

            // Linear blend. With _InitVelocity 5, _SpeedRate 1, maxVelocityValue 15 and value 0.4,
            // velocity = 5 * 0.6 + 15 * 0.4 = 9.
            float velocity = _InitVelocity * (1f - value) * _SpeedRate + maxVelocityValue * value;
            m_VirtualCarMove.SetAccelerateVelocity(velocity);
        }
        else if (_initvalue == 1f)
        {
            m_StartReverse = m_IsReverse;
            float value = OnDecelerating();
            float velocity = _InitVelocity * (1f - value) * _SpeedRate + maxVelocityValue * value;
            m_VirtualCarMove.SetAccelerateVelocity(velocity);
        }

        // Sprint counting advances on every driven frame, with or without thrust.
        UpdateMomentMove();

        if (_initvalue == 1f) { return; }

        isAccelerating = false;
        // At AccelerateValue 10 and deltaTime 0.02 the ramp grows 0.2 per frame and passes 1 after
        // five frames. The else branch then pins it to exactly 1, and the equality check above
        // ends the ramp.
        if (_initvalue < 1f)
        {
            _initvalue += Time.deltaTime * AccelerateValue;
        }
        else
        {
            _initvalue = 1f;
        }

        m_StartReverse = m_IsReverse;
        // Start-up speed scales with the ramp, e.g. _InitVelocity 10 at _initvalue 0.4 gives 4. It
        // is applied with SetVelocity rather than as an accelerate velocity.
        float velocity2 = _InitVelocity * _initvalue * _SpeedRate;
        m_VirtualCarMove.SetVelocity(velocity2);
    }

    // 设置加速
    public void SetAccelerate()
    {
        thrust = 1f;
    }

    // 设置减速
    public void SetDecelerate()
    {
        thrust = 0f;
    }

    // 设置瞬移
    public void SetMomentMove()
    {
        // Starts a sprint. A car with base speed 0 has its reverse flag reset through
        // SetBackCarReverse(false), which follows inverted controls. Thrust is then turned on, the
        // count restarts and the acceleration weight jumps to 100. bNormalAttack stays true until
        // UpdateMomentMove winds the sprint down.
        m_CarBehaviour.OnSprintStart();
        if (_InitVelocity == 0f) { SetBackCarReverse(false); m_StartReverse = m_IsReverse; }

        bNormalAttack = true;
        _MomentMoveCount = 0;

        SetAccelerate();

        _accelweight = 100f;
        _bResetvalue = true;
        _bResetWeight = true;
    }

    // 更新瞬移
    private void UpdateMomentMove()
    {
        // Once the count reaches _durationMomentMove, thrust is dropped once. When _value has
        // decayed to 0, the weight is restored and OnSprintFinish fires. The count also advances
        // when no sprint is active; with both flags clear, this branch then does nothing.
        if (_MomentMoveCount >= _durationMomentMove)
        {
            // 结束瞬移
            if (_bResetvalue)
            {
                SetDecelerate();
                _bResetvalue = false;
            }

            if (_value == 0f && _bResetWeight)
            {
                ResetMomentParma();
                m_CarBehaviour.OnSprintFinish();
            }
        }
        else
        {
            _MomentMoveCount++;
        }
    }

    // 重置瞬移参数
    private void ResetMomentParma()
    {
        _accelweight = 1f;
        _bResetWeight = false;
        bNormalAttack = false;
    }

    /// <summary>
    /// With bHaveInitVel and a behaviour present, the base speed is enabled. Otherwise only the
    /// client's own car changes: to 0 for touch control, or to the full base speed for any other
    /// control type.
    /// </summary>
    public void SetInitVelValue(bool bHaveInitVel)
    {
        if (bHaveInitVel && m_CarBehaviour != null)
        {
            _InitVelocity = initVelocity * _velrate;
        }
        else
        {
            CarEventLogic _CarEventLogic = CoreGame.Instance.GameLogicInstance.GetCar(m_CarBehaviour.playerId);
            if (_CarEventLogic == null) { return; }

            if (OnOneselfCar(_CarEventLogic.CarData))
            {
                if (CoreGame.Instance.ClientPlayerInstance.gOperationType == OperationType.Touch)
                {
                    _InitVelocity = 0;
                }
                else
                {
                    _InitVelocity = initVelocity * _velrate;
                }
            }
        }
    }

    // 设置车可操作状态
    public void SetCanOperation(bool canOperation)
    {
        bCanOperation = canOperation;
    }

    // 设置操作方向
    public void SetOppositeOperation(short _Opposite)
    {
        _OppositeOperation = _Opposite;
    }

    /// <summary>
    /// Maps the request through _OppositeOperation: with -1, asking for reverse sets forward, and
    /// the other way round.
    /// </summary>
    public void SetBackCarReverse(bool isreverse)
    {
        if (_OppositeOperation == 1)
        {
            m_IsReverse = isreverse;
        }
        else if (_OppositeOperation == -1)
        {
            m_IsReverse = !isreverse;
        }
    }

    public void SetGuideStartReverse(bool isreverse)
    {
        m_StartReverse = isreverse;
    }
    
    // 普通自己的车操作
    public void OnRotateCarOperation(int dir, float fix, float rate = 1f)
    {
        if (!bCanOperation)
        {
            if (m_VirtualCarMove != null)
            {
                m_VirtualCarMove.OnLeaveRotateCarOperation();
            }
            return;
        }
        if (m_VirtualCarMove != null)
        {
            m_VirtualCarMove.OnUpdateRotateCarOperation(dir * _OppositeOperation, fix, rate);
        }
    }

    public void OnLeaveRotateCarOperation()
    {
        if (m_VirtualCarMove != null)
        {
            m_VirtualCarMove.OnLeaveRotateCarOperation();
        }
    }



    // ///////////////////////////////////////        受击移动      /////////////////////////////////////////////

    // 自己碰撞自己
    public void SetImpactForceMove(int targetuserId, Vector3 selfVelocity, Vector3 selfDirection, Vector3 enemyVelocity, Vector3 enemyDirection, Vector3 samevelflick, short place = (short)EBattleCarImpactPlaceState.EBCIP_BACK, short sideface = (short)EBattleCarImpactSideFaceState.EBCISFS_NONESIDEFACE)
    {
        IsImpactEnd = true;
        ResetMove();
        CalculateImpactLater(targetuserId, selfVelocity, selfDirection, enemyVelocity, enemyDirection, samevelflick, place, sideface);
    }

    /// <summary>
    /// Wall hits (-1) and object hits (-2) are rate-limited by impacttime. Any other id still
    /// starts knock-back and resets movement but sets no new speed or direction.
    /// </summary>
    public void SetImpactForceMove(int targetuserId, Vector3 selfVelocity, Vector3 selfDirection)
    {
        if (targetuserId == -1 || targetuserId == -2)
        {
            if (Time.time < impacttime)
            {
                return;
            }
            // At 0.02 s per frame, the next wall or object hit is accepted 0.2 s later.
            impacttime = Time.time + Time.deltaTime * 10;
        }

        IsImpactEnd = true;
        ResetMove();

        if (targetuserId == -1)
        {
            ImpactWallLater(selfVelocity, selfDirection);
        }
        else if (targetuserId == -2)
        {
            ImpactOtherGameObjectLater(selfVelocity, selfDirection);
        }
    }

    // 墙
    private void ImpactWallLater(Vector3 selfVelocity, Vector3 selfDirection)
    {
        float velocity = selfVelocity.magnitude;
        if (velocity < minvelocity)
        {
            velocity = minvelocity;
        }
        else if (velocity >= maxvelocity)
        {
            velocity = maxvelocity;
        }

        velocityvalue = velocity;

        // Frame-time floor: 1.68 at deltaTime 0.02. With the default minvelocity of 8, it only
        // takes effect for frame times above about 0.095 s.
        if (velocityvalue < Time.deltaTime * 84f)
        {
            velocityvalue = Time.deltaTime * 84f;
        }

        impactdirection = -selfDirection;
        impactdirection.Normalize();

        m_CarBehaviour.UpdateReceiveImpact(selfVelocity, selfDirection);
        SetImpactLaterVelocity();
    }

    // 旋转木马
    private void ImpactOtherGameObjectLater(Vector3 selfVelocity, Vector3 selfDirection)
    {
        velocityvalue = minvelocity;
        impactdirection = -selfDirection;
        impactdirection.Normalize();

        SetImpactLaterVelocity();
    }

    // 车的碰撞
    private void CalculateImpactLater(int targetuserId, Vector3 selfVelocity, Vector3 selfDirection, Vector3 enemyVelocity, Vector3 enemyDirection, Vector3 samevelflick, short place, short sideface)
    {
        curve = 0f;
        float fA_Vel = selfVelocity.magnitude;
        float fB_Vel = enemyVelocity.magnitude;

        float angle = Vector3.Angle(selfDirection, enemyDirection);

        Vector3 curDirection = selfDirection;
        curDirection.Normalize();

        if (place == 2)
        {
            velocityvalue = fB_Vel + fA_Vel;
            if (velocityvalue < minvelocity)
            {
                velocityvalue = minvelocity;
            }
            if (velocityvalue > maxvelocity)
            {
                velocityvalue = maxvelocity;
            }

            // Headings 90 degrees or more apart push the car along the other car's heading. Under
            // 90 degrees, the push is the car's own heading minus or plus its right vector,
            // depending on the side hit. With no side face given, impactdirection keeps its
            // previous value.
            if (angle >= 90f)
            {
                impactdirection = enemyDirection;
                impactdirection.Normalize();
            }
            else
            {
                if (sideface == (short)EBattleCarImpactSideFaceState.EBCISFS_LEFTFACE)
                {
                    impactdirection = -m_CarGameObject.transform.right + curDirection;
                    impactdirection.Normalize();
                }
                else if (sideface == (short)EBattleCarImpactSideFaceState.EBCISFS_RIGHTFACE)
                {
                    impactdirection = m_CarGameObject.transform.right + curDirection;
                    impactdirection.Normalize();
                }
            }
        }
        else if (fA_Vel > fB_Vel)
        {
            // The faster car gets only a small recoil of 84 * deltaTime (1.68 at 0.02 s).
            // _ImpactDeadTime holds it in knock-back for about ten frames.
            _ImpactDeadTime = Time.time + Time.deltaTime * 10f;

            velocityvalue = Time.deltaTime * 84f;
            impactdirection = -selfDirection;
            impactdirection.Normalize();
        }
        else
        {
            // Nearly head-on (over 150 degrees), the car goes straight back at the combined speed;
            // e.g. 6 + 7 = 13, which stays within [8, 16].
            if (angle > 150)
            {
                impactdirection = -selfDirection;
                impactdirection.Normalize();
                velocityvalue = fB_Vel + fA_Vel;
            }
            else if (angle > 30f && angle <= 150f)
            {
                impactdirection = selfDirection + enemyDirection;
                impactdirection.Normalize();
                velocityvalue = fB_Vel + fA_Vel;
            }
            else
            {
                // Headings within 30 degrees use samevelflick, with its y taken from
                // selfDirection, when it points within 90 degrees of this car's heading. Otherwise
                // the car goes straight back.
                Vector3 vec = new Vector3(samevelflick.x, selfDirection.y, samevelflick.z);

                if (Vector3.Angle(vec, curDirection) < 90f)
                {
                    impactdirection = vec;
                    velocityvalue = fB_Vel + fA_Vel;
                }
                else
                {
                    impactdirection = -selfDirection;
                    velocityvalue = fB_Vel + fA_Vel;
                }
                impactdirection.Normalize();
            }

            if (velocityvalue < minvelocity)
            {
                velocityvalue = minvelocity;
            }

            if (velocityvalue > maxvelocity)
            {
                velocityvalue = maxvelocity;
            }
        }

        m_CarBehaviour.UpdateReceiveImpact(selfVelocity, selfDirection);
        SetImpactLaterVelocity();
    }

    /// <summary>
    /// Each frame that velocityvalue exceeds deltaTime, it drops by 30 * deltaTime * curve squared.
    /// On the first frame at 0.02 s, curve is 0.2 and the loss is 0.024. Below that threshold, and
    /// after _ImpactDeadTime, knock-back ends and its state clears.
    /// </summary>
    private void SetImpactLaterVelocity()
    {
        if (velocityvalue > Time.deltaTime)
        {
            curve += Time.deltaTime * 10f;
            if (curve >= 1.2f) { curve = 1.2f; }
            velocityvalue -= deceleratevalue * Time.deltaTime * curve * curve;
        }
        else if (Time.time > _ImpactDeadTime)
        {
            IsImpactEnd = false;
            velocityvalue = 0f;
            curve = 0;
        }
        // The direction's y is replaced by a fixed value every call, before the result is scaled
        // by 1.2 and passed to CarBehaviour.
        impactdirection = new Vector3(impactdirection.x, CommonDefines._carposition_y, impactdirection.z);
        impactvelocity = impactdirection * velocityvalue * 1.2f;

        // 车处理更新车受击后的移动   其他物体受击 增加了一个回调方法
        m_CarBehaviour.SetTranslateMove(impactvelocity, impactdirection);
    }
}
