/*
 * Drives one car's GameObject for a battle. Each Update forces the car to a managed height,
 * flattens pitch and roll, eases the car toward network-received positions, and turns its
 * per-frame displacement into start/stop and forward/back events on CarEventLogic.
 * OnInitConstructor, which needs the fields set by the constructor, picks a role: the local
 * player's car and AI cars owned by this client get a VirtualCarMove registered in ClientNetWork's
 * sync list, and other cars get only a CarOperationMgr. Collisions reaching this object through
 * the car's CarEvent component become impacts on CarOperationMgr, plus sounds, effects, vibration
 * and damage. Drowning, leaving the wall bounds and repeated wall contact report deaths;
 * OnResurgence and OnBeforeHide reset the shared position and sync state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZalviTix;


public class CarBehaviour
{
    /// <summary>
    /// Height that UpdatePosition forces onto the car every frame. SetPosition_Y, the easing in
    /// UpdatePosition_Y, the jump and the drowning fall all write it.
    /// </summary>
    private float _carposition_y;
    /// <summary>
    /// Stays false until the first SetPosition; UpdateMove does nothing while it is false.
    /// OnResurgence clears it so a respawned car holds still until new data arrives.
    /// </summary>
    public bool alreadyMove = false;
    /// <summary>
    /// Handed to CarOperationMgr.OnUpdate on every tick of the helpers.
    /// </summary>
    public bool m_VirtualCar_Stop = false;

    public int _RecvLastK = 0;
    public int isFirstLeak = 0;
    /// <summary>
    /// Set back to null by OnResurgence and OnBeforeHide so a new life starts without old sync
    /// data.
    /// </summary>
    public syndata lastsyndata = null;

    /// <summary>
    /// Caches the entity and ids, and registers this object on the entity's CarEvent component so
    /// other cars' collisions can read its velocity and direction. The entity must carry a
    /// CarEvent, or the lookup below fails. bOutside is armed so the first exit from the bounds
    /// reports a death.
    /// </summary>
    public CarBehaviour(CarEventLogic _CarEventLogic)
    {
        _DropWater = false;
        bOutside = true;
        CarGameObj = _CarEventLogic.CarData.entity;
        // _carposition_y is still 0 here, so the car is placed at y = 0 until a height is set.
        UpdatePosition();
        playerId = _CarEventLogic.CarData.playerid;
        ownerid = _CarEventLogic.CarData.ownerid;
        m_CarEventLogic = _CarEventLogic;
        CarEvent _carevent = CarGameObj.GetComponent<CarEvent>();
        _carevent.m_CarBehaviour = this;
        bResurgence = false;
    }

    public CarEventLogic m_CarEventLogic { get; private set; }
    public VirtualCarMove m_VirtualCarMove { get; private set; }
    public CarBehaviourOwner m_CarOwner { get; private set; }
    public int playerId { get; private set; }
    public int ownerid { get; private set; }
    public GameObject CarGameObj { get; private set; }
    public CarOperationMgr m_CarOperationMgr { get; private set; }
    public CarAIOperation m_CarAIOperation { get; private set; }
    public Vector3 CurrVelocity { get; private set; }
    public Vector3 CurrVelDirection { get; private set; }

    /// <summary>
    /// Builds a bare GameObject named from the id (player 7 gives "7_virtual") at the real car's
    /// position and rotation, and adds a VirtualCarMove. Each call makes a new object.
    /// </summary>
    private VirtualCarMove CreateVirualCar(int _playerId, GameObject realcarObj)
    {
        string nameCar = _playerId.ToString() + "_virtual";
        GameObject _virtualCarObj = new GameObject(nameCar)
        {
            transform =
            {
                position = realcarObj.transform.position,
                rotation = realcarObj.transform.rotation
            }
        };
        VirtualCarMove _virtualCarMove = _virtualCarObj.AddComponent<VirtualCarMove>();
        return _virtualCarMove;
    }

    /// <summary>
    /// Instantiates the "Cube_virtual" resource and attaches it to the given car through
    /// SetMountPoint.
    /// </summary>
    private void GetColorVirtualCar(GameObject car)
    {
       
        GameObject _virtualCarObj = GameObject.Instantiate(Resources.Load("Cube_virtual")) as GameObject;
        _virtualCarObj.transform.SetMountPoint(car.transform);
    }

    /// <summary>
    /// Three roles. The local player's car gets a virtual car, an operation manager and a
    /// CarBehaviourOwner. An AI car (ai != 0) owned by this client gets a virtual car and AI
    /// control, but only if it has no virtual car yet. Any other car gets only an operation manager
    /// with no virtual car, created once.
    /// </summary>
    public void OnInitConstructor()
    {
        if (playerId == CoreGame.Instance.ClientPlayerInstance.playerID)
        {
            OnCommonConstructor(m_CarEventLogic.CarData);
            m_CarOwner = new CarBehaviourOwner(this);
        }
        else if (m_CarEventLogic.CarData.ownerid == CoreGame.Instance.ClientPlayerInstance.playerID && m_CarEventLogic.CarData.ai != 0)
        {
            if (m_VirtualCarMove == null)
            {
                OnCommonConstructor(m_CarEventLogic.CarData);
                // AI control wraps the manager and virtual car that OnCommonConstructor has just
                // built.
                m_CarAIOperation = new CarAIOperation(m_CarOperationMgr, m_VirtualCarMove);
            }
        }
        else
        {
            if (m_CarOperationMgr == null)
            {
                // Remote cars pass a null virtual car, so nothing is added to the sync list for
                // them.
                m_CarOperationMgr = new CarOperationMgr(this, m_CarEventLogic.CarData, null);
            }
        }
    }

    /// <summary>
    /// Takes over an AI car when this client becomes its owner. It builds a new virtual car,
    /// rebinds the existing manager through OnOperationParam (or makes one), registers the virtual
    /// car for sync and starts a new AI controller. Cars that fail the ownership and AI check are
    /// left unchanged.
    /// </summary>
    public void OnAITransfer()
    {
        if (m_CarEventLogic.CarData.ownerid == CoreGame.Instance.ClientPlayerInstance.playerID && m_CarEventLogic.CarData.ai != 0)
        {
            m_VirtualCarMove = CreateVirualCar(playerId, CarGameObj);
            if (m_CarOperationMgr == null)
                m_CarOperationMgr = new CarOperationMgr(this, m_CarEventLogic.CarData, m_VirtualCarMove);
            else
                m_CarOperationMgr.OnOperationParam(m_CarEventLogic.CarData, m_VirtualCarMove);
            m_VirtualCarMove.Init(m_CarEventLogic, m_CarOperationMgr);
            // Order matters: the virtual car is initialised with the manager before it joins the
            // network sync list.
            ClientNetWork.Instance()._synPosLst.Add(m_VirtualCarMove);
            m_CarAIOperation = new CarAIOperation(m_CarOperationMgr, m_VirtualCarMove);

        }
    }


    /// <summary>
    /// Shared setup order: the virtual car must exist before the manager that takes it, and the
    /// manager must exist before VirtualCarMove.Init receives it. Only then is the virtual car
    /// added to the sync list.
    /// </summary>
    private void OnCommonConstructor(BattleCarData _battledata)
    {
        m_VirtualCarMove = CreateVirualCar(_battledata.playerid, CarGameObj);
        m_CarOperationMgr = new CarOperationMgr(this, m_CarEventLogic.CarData, m_VirtualCarMove);
        m_VirtualCarMove.Init(m_CarEventLogic, m_CarOperationMgr);
        ClientNetWork.Instance()._synPosLst.Add(m_VirtualCarMove);
    }


    /// <summary>
    /// Removes the current virtual car from the sync list. Call it before OnDestroy, which nulls
    /// the reference this uses.
    /// </summary>
    public void RemoveSynLst()
    {
        ClientNetWork.Instance()._synPosLst.Remove(m_VirtualCarMove);
    }

    /// <summary>
    /// Drops the helper references. Only the owner helper gets its own OnDestroy call.
    /// </summary>
    public void OnDestroy()
    {
        m_VirtualCarMove = null;
        m_CarOperationMgr = null;
        m_CarAIOperation = null;
        if (m_CarOwner != null)
        {
            m_CarOwner.OnDestroy();
            m_CarOwner = null;
        }
    }

    /// <summary>
    /// Ticks the helpers in a fixed order: operation manager, virtual car, AI, owner. Each is
    /// null-checked, so a remote car ticks only its manager.
    /// </summary>
    void OnReferenceUpdate()
    {
        if (m_CarOperationMgr != null)
            m_CarOperationMgr.OnUpdate(m_VirtualCar_Stop);
        if (m_VirtualCarMove != null)
            m_VirtualCarMove.OnUpdate();

        if (m_CarAIOperation != null)
            m_CarAIOperation.Update();

        if (m_CarOwner != null)
            m_CarOwner.OnUpdate();
    }

    /// <summary>
    /// The jump animation runs before the death check, so the death jump can still play on a dead
    /// car. After that: drowning fall, remote rotation, then height and flattening.
    /// UpdatePositionRotation must come before UpdateMove, which starts its smoothing from
    /// transformposition. Last come the bounds check, motion events and helper ticks.
    /// </summary>
    public void Update()
    {
        
        OnPlayCarJump();
        if (m_CarEventLogic.m_CarDeath == true)
            return;

        UpdateDownMove();
        UpdateRotation();
        UpdatePositionRotation();
        
        UpdateMove();

        OnDetectionOutside();

        UpdateCarMotionState();
        OnReferenceUpdate();
    }

    /// <summary>
    /// Camera work runs only for the local player's car (the only one with an owner) and stops once
    /// the car is dead.
    /// </summary>
    public void LateUpdate()
    {
        if (m_CarEventLogic.m_CarDeath == true)
            return;
        if (m_CarOwner != null)
            m_CarOwner.OnCameraLateUpdate();
    }

    private Vector3 _movevel;
    private Vector3 _lastposition;
    /// <summary>
    /// Edge flags: each lets its event fire once per transition. Both start true, so the first
    /// frame fires either a start or a stop.
    /// </summary>
    private bool bstartmove = true;
    private bool bstopmove = true;
    /// <summary>
    /// A frame displacement under 0.02 units counts as stopped. A car moving 0.015 fires OnCarStop
    /// once, then stays silent until some frame moves at least 0.02, which fires OnCarStartMove. On
    /// the first frame the displacement is measured from the origin.
    /// </summary>
    void UpdateCarMotionState()
    {
        UpdateFrontBack();
        _movevel = CarGameObj.transform.position - _lastposition;
        float _distance = Vector3.Distance(_movevel, Vector3.zero);
        if (_distance < 0.02f)
        {
            if (bstopmove)
            {
                OnCarStop();
                bstopmove = false;
            }
            bstartmove = true;
        }
        else
        {
            if (bstartmove)
            {
                OnCarStartMove();
                bstartmove = false;
            }
            bstopmove = true;
        }
        
        _lastposition = CarGameObj.transform.position;
    }

    public bool bForward { get; private set; } //车是否前进或者后退
    private bool lastbForward = false;
    private Vector3 lastPosition = Vector3.zero;
    private Vector3 movedir = Vector3.zero;
    /// <summary>
    /// Uses its own lastPosition, separate from _lastposition. Displacements under 0.01 count as
    /// forward. Otherwise the car is forward when the angle to its facing is at most 90°, so moving
    /// straight backwards (180°) is back. Events fire only when the state changes; lastbForward
    /// starts false, so the first forward frame fires OnCarStartForward.
    /// </summary>
    private void UpdateFrontBack()
    {
        movedir = CarGameObj.transform.position - lastPosition;
        if (movedir.magnitude < 0.01f)
        {
            bForward = true;
        }
        else
        {
            if ((Vector3.Angle(movedir, CarGameObj.transform.forward)) <= 90)
            {
                bForward = true;
            }
            else
                bForward = false;
        }
        
        if(bForward != lastbForward)
        {
            lastbForward = bForward;
            if (lastbForward) OnCarStartForward();
            else OnCarStartBack();

        }
        lastPosition = CarGameObj.transform.position;
    }
    #region 车位置属性状态
    public void OnCarStartMove()
    {
        m_CarEventLogic.OnCarStartMove();
    }
    public void OnCarStop()
    {
        m_CarEventLogic.OnCarStop();
    }
    public void OnCarStartForward()
    {
        m_CarEventLogic.OnCarStartForward();
    }
    public void OnCarStartBack()
    {
        m_CarEventLogic.OnCarStartBack();
    }
    #endregion


    #region  玩家车辆落地后播放跳动动画
    private float float_y = 0;
    private bool bCarJump = false;
    private Action OnDeathCallBack;
    /// <summary>
    /// Jump tuning: vertical speed starts at maxvel (20) and falls by 80 per second. maxvel is also
    /// the pitch rate in degrees per second.
    /// </summary>
    private float decelerateValue = 80f;
    private float maxvel = 20f;
    private float velvalue = 20f;
    /// <summary>
    /// Arms the jump. The callback runs once, when the animation ends.
    /// </summary>
    public void SetPlayJump(Action CallBack)
    {
        bCarJump = true;
        OnDeathCallBack = CallBack;
    }
    /// <summary>
    /// Simple ballistic hop. While velvalue is in [0, 20] the car rises and pitches at +20°/s;
    /// while it is in [-20, 0) it falls and pitches back. Going from 20 to 0 at 80/s takes 0.25 s
    /// and lifts about 2.5 units, then the fall takes another 0.25 s. Below -20 the hop ends: a
    /// sound plays, the speed resets, height eases back, flattening resumes and the callback fires.
    /// </summary>
    private void OnPlayCarJump()
    {
        if (bCarJump == false)
            return;

        if ((velvalue >= 0) && (velvalue <= maxvel))
        {
            velvalue -= decelerateValue * Time.deltaTime;   
            float_y += velvalue * Time.deltaTime;
            SetPosition_Y(false, CommonDefines._carposition_y + float_y);
            // Flattening is switched off, or UpdateRotationXZ would zero the pitch applied on the
            // next line.
            SetRotationXZ(false);
            CarGameObj.transform.Rotate(CarGameObj.transform.right, maxvel * Time.deltaTime, Space.Self);
            // The height is applied at once because Update may return right after this on a dead
            // car.
            UpdatePosition();
        }
        else if (velvalue < 0 && (velvalue >= (-maxvel)))
        {
            velvalue -= decelerateValue * Time.deltaTime;
            float_y += velvalue * Time.deltaTime;
            SetPosition_Y(false, CommonDefines._carposition_y + float_y);
            SetRotationXZ(false);
            CarGameObj.transform.Rotate(CarGameObj.transform.right, (-maxvel) * Time.deltaTime, Space.Self);
            UpdatePosition();
        }
        else
        {
            BattleSoundManager.Play_DieRole_Sound(playerId);
            velvalue = maxvel;
            // Starts easing back to the common height instead of snapping there.
            SetPosition_Y(true);
            SetRotationXZ(true);
            bCarJump = false;
            if (OnDeathCallBack != null)
            {
                OnDeathCallBack();
                OnDeathCallBack = null;
            }
        }
    }

    #endregion
#region 位置坐标调整
    /// <summary>
    /// Applies this frame's height, advances the easing (visible next frame), then removes pitch
    /// and roll.
    /// </summary>
    private void UpdatePositionRotation()
    {
        UpdatePosition();
        UpdatePosition_Y();
        UpdateRotationXZ();


    }

  
    private Vector3 transformposition = Vector3.zero;
    /// <summary>
    /// Keeps x and z and forces y. It also stores the result in transformposition, which UpdateMove
    /// uses as its smoothing start.
    /// </summary>
    private void UpdatePosition()
    {
        transformposition.x = CarGameObj.transform.position.x;
        transformposition.y = _carposition_y;
        transformposition.z = CarGameObj.transform.position.z;
        CarGameObj.transform.position = transformposition;
    }

    /// <summary>
    /// Runs only after SetPosition_Y(true). It eases toward the common height with smoothTime
    /// deltaTime*4 and snaps once within 0.5. A car at 3.0 above a base of 0 is damped down until
    /// it is under 0.5 away, then set to 0 and the easing stops.
    /// </summary>
    private void UpdatePosition_Y()
    {
        if (bCommonent == false)
            return;
        if (Mathf.Abs(_carposition_y - CommonDefines._carposition_y) < 0.5f)
        {
            _carposition_y = CommonDefines._carposition_y;
            bCommonent = false;
            return;
        }
        _carposition_y = Mathf.SmoothDamp(_carposition_y, CommonDefines._carposition_y, ref vel, Time.deltaTime * 4);
    }

    /// <summary>
    /// Shared field: the SmoothDamp velocity for the height easing. OnDetectionCollision also
    /// writes the car's speed here, for the basespeed + 3 effect checks.
    /// </summary>
    private float vel = 0.0f;
    private bool bCommonent = false;
    /// <summary>
    /// With bCommon true it takes one easing step now and leaves the rest to UpdatePosition_Y,
    /// while the virtual car is set straight to the common height. With false it sets both cars to
    /// value directly and stops the easing.
    /// </summary>
    public void SetPosition_Y(bool bCommon, float value = 0)
    {
        bCommonent = bCommon;
        if (bCommon)
        {
            _carposition_y = Mathf.SmoothDamp(_carposition_y, CommonDefines._carposition_y, ref vel, Time.deltaTime * 4);
            if (m_VirtualCarMove != null)
                m_VirtualCarMove.SetPosition_Y(CommonDefines._carposition_y);

        }
        else
        {
            _carposition_y = value;
            if (m_VirtualCarMove != null)
                m_VirtualCarMove.SetPosition_Y(_carposition_y);
        }

    }


    /// <summary>
    /// The fall values are per frame, not scaled by deltaTime.
    /// </summary>
    private float _DownAccelerated = -0.2f;    //落水时的坠落时加速度
    private float _DownSpeed = 0;
    private float _DownPosition_y = 0;
    private bool _bDownMove = false;
    private bool _bShowEffect = false;
    private bool bAboveLayer = false;
    private bool _DropWater = false;
    /// <summary>
    /// The fall starts from height 0, not from the current height. Speed drops by 0.2 each frame,
    /// giving heights -0.2, -0.6, -1.2, -2.0 and so on. Once the speed passes -1 (about five
    /// frames) the fall resets and drowning is blocked for 1 s. The death is credited to the last
    /// attacker only if that hit was at most 3 s ago; otherwise the killer is 0.
    /// </summary>
    private void UpdateDownMove()
    {
        if (_bDownMove == true)
        {
            _DownSpeed += _DownAccelerated;
            
            _DownPosition_y = _DownPosition_y + _DownSpeed;
            SetPosition_Y(false, _DownPosition_y);
            // The height is already below 0.1 on the first frame, so the splash and sound play at
            // once, one time per fall, at the car's x and z on y = 0.
            if ((_DownPosition_y  < 0.1f ) && (_bShowEffect == true))
            {
                EffectMgr.Instance().PlayBattleEffect(SingletonTable<EffectDataManager>.Instance.GetItem(305).ResourceName, new Vector3(CarGameObj.transform.position.x, 0, CarGameObj.transform.position.z), 1f);
                BattleSoundManager.Play_Drowning_Sound();
                _bShowEffect = false;
            }
            if (_DownSpeed < -1)
            {
                _DownSpeed = 0;
                _bDownMove = false;
                _DownPosition_y = 0;

                _resurgenceTime = Time.time + 1;


                int killActor = 0;
                // Same clock as SetLastAttackInfo in CarCollisionResult, so the 3-second window
                // compares like with like.
                if (Time.realtimeSinceStartup-m_CarEventLogic._LastAttackTime <= 3)
                {
                    killActor = m_CarEventLogic._LastAttackID;
                }
                m_CarEventLogic.OnSendCarDie(killActor);                             //掉水面之后死亡
            }
        }
    }
    /// <summary>
    /// 车是否掉水中
    /// </summary>
    public void SetDropWater(bool bDrop)
    {
        // Ignored within 1 s of a respawn or a drowning, and while the car is above a layer.
        // _DropWater is set whatever bDrop is; bDrop only starts the fall.
        if (Time.time < _resurgenceTime)
            return;
        if (bAboveLayer == true)
            return;
        _DropWater = true;
        _bDownMove = bDrop;
        _bShowEffect = true;
    }
    /// <summary>
    /// While true, SetDropWater ignores every call.
    /// </summary>
    public void SetbAboveLayer(bool aboveLayer)
    {
        bAboveLayer = aboveLayer;
    }
    public bool bDropWater
    {
        get
        {
            return _DropWater;
        }
    }


    /// <summary>
    /// True means pitch and roll are zeroed every frame. The jump turns this off while it tilts the
    /// car.
    /// </summary>
    private bool bRotateCommonent = true;
    private Vector3 transformrotation = Vector3.zero;
    /// <summary>
    /// Keeps only yaw: euler (10, 90, 5) becomes (0, 90, 0).
    /// </summary>
    private void UpdateRotationXZ()
    {
        if (bRotateCommonent)
        {
            transformrotation.x = 0;
            transformrotation.y = CarGameObj.transform.eulerAngles.y;
            transformrotation.z = 0;
            CarGameObj.transform.rotation = Quaternion.Euler(transformrotation);

        }
    }
    public void SetRotationXZ(bool bCommon)
    {
        bRotateCommonent = bCommon;
    }



    /// <summary>
    /// Stores the network target position and yaw. The first call enables UpdateMove.
    /// </summary>
    public void SetPosition(Vector3 value, float valueA)
    {
        if(!alreadyMove)
        {
            alreadyMove = true;
        }
        m_ReceivePosition = value;
        m_ReceiveAngle = valueA;

    }

    Vector3 m_ReceivePosition = Vector3.zero;
    float m_ReceiveAngle = 0;

    #region 移动旋转处理
    float AngleCoefficient = 10;
    /// <summary>
    /// Applies to every car except the local player's, AI cars included. It slerps by deltaTime*10
    /// of the remaining angle each frame, about one sixth at 60 fps.
    /// </summary>
    private void UpdateRotation()
    {
        if (playerId == CoreGame.Instance.ClientPlayerInstance.playerID)    //车自身
            return;
        Quaternion receiverotation = Quaternion.Euler(new Vector3(0, m_ReceiveAngle, 0));

        CarGameObj.transform.rotation = Quaternion.Slerp(CarGameObj.transform.rotation, receiverotation, Time.deltaTime * AngleCoefficient);
    }

    public void ReceiveLocalRotation(Quaternion rotation)
    {
        CarGameObj.transform.rotation = rotation;
    }


    Vector3 SmoothDampvelocity = Vector3.zero;

    float _delaytime = 0;
    Vector3 moveposition = Vector3.zero;
    Vector3 TranslateVelocity = Vector3.zero;
    public bool bTornado = false;
    /// <summary>
    /// Skips before the first SetPosition and during a tornado. After an impact ends, smoothing is
    /// held off for two receive intervals plus frames. With an interval of 0.1 s and 0.016 s frames
    /// that is (0.1+0.016)*2 = 0.232 s. The target is reset to the current position so the car does
    /// not snap back.
    /// </summary>
    public void UpdateMove()
    {
        if (!alreadyMove)
            return;
        if (bTornado == true)
            return;
        if (m_CarOperationMgr != null && m_CarOperationMgr.IsImpactEnd == true)
        {
            
            _delaytime = Time.time + (CommonDefines._RecvRate + Time.deltaTime) * 2;
            m_ReceivePosition = CarGameObj.transform.position;

            // During the hold the reported velocity is the post-impact TranslateVelocity.
            CurrVelocity = TranslateVelocity;
            return;
        }
        if (Time.time > _delaytime)
        {

            // The target takes the managed height so smoothing never fights the y set by
            // UpdatePosition.
            m_ReceivePosition.y = _carposition_y;
            moveposition = Vector3.SmoothDamp(transformposition, m_ReceivePosition, ref SmoothDampvelocity, Time.deltaTime * 5);
            CarGameObj.transform.position = moveposition;
        }
        // These update even while smoothing is held, so they keep the last smoothing velocity.
        CurrVelDirection = SmoothDampvelocity.normalized;
        CurrVelocity = SmoothDampvelocity;
        PlayAnimator(SmoothDampvelocity);
        
    }
    #endregion
#endregion


    #region 碰撞操作检测
    private float _CollisionTime = 0;
    /// <summary>
    /// Cooldown length in frames; it turns into seconds at the current frame time.
    /// </summary>
    int _pixtime = 20;
    int _StayCount = 0;
    /// <summary>
    /// Cars without a manager ignore collisions. The owner hook runs first, the wall-stay counter
    /// resets, and stay handling is suppressed for 20 frames of time, about 0.33 s at 60 fps.
    /// </summary>
    public void OnCollisionEnter(Collision collision)
    {
        if (m_CarOperationMgr == null)
            return;

        OnBeforeCollisionEnter(collision);
        _StayCount = 0;
        OnDetectionCollision(collision);
        _CollisionTime = Time.time + _pixtime * Time.deltaTime;
      
    }

    /// <summary>
    /// After each cooldown, a still-touching wall is handled again. The third such repeat since the
    /// last enter sends a death with killer 0, then the counter restarts. Other contacts only
    /// refresh the timer.
    /// </summary>
    public void OnCollisionStay(Collision collision)
    {
        if (m_CarOperationMgr == null)
            return;

        if (Time.time > _CollisionTime)
        {
            if (collision.gameObject.CompareTag("Wall"))
            {
                OnDetectionCollision(collision);
                _StayCount++;
                if (_StayCount >= 3)
                {
                    NetRequest.Send_Cardie_Msg(playerId, 0);
                    _StayCount = 0;
                }
            }
            _CollisionTime = Time.time + _pixtime * Time.deltaTime;

        }
    }
    /// <summary>
    /// Uses the first contact point, or the origin if there is none. The push vector runs from the
    /// contact to the car's centre. The branch depends on whether the other object has a CarEvent.
    /// </summary>
    void OnDetectionCollision(Collision collision)
    {
        if (m_CarAIOperation != null)
            m_CarAIOperation.OnCollisionEnter();

        Vector3 contacts = Vector3.zero;
        if (collision.contacts != null && collision.contacts.Length > 0)
        {
            ContactPoint contact = collision.contacts[0];
            contacts = contact.point;
        }
        // Stores the current speed in the shared vel for the basespeed + 3 effect threshold.
        vel = CurrVelocity.magnitude;

        CarEvent _CarEventListener = collision.transform.GetComponent<CarEvent>();
        Vector3 samevelflick = Getimpactdirection(contacts, CarGameObj.transform);

        if (_CarEventListener != null)
        {
            CarCollisionResult(_CarEventListener, samevelflick, contacts);
        }
        else
        {
            OtherCollisionResult(collision, contacts);
        }

    }

    /// <summary>
    /// Walls pass id -1 to the manager and non-car objects pass -2; water does nothing. In both
    /// active cases the crash effect plays above basespeed + 3: with basespeed 10, only at speeds
    /// over 13.
    /// </summary>
    private void OtherCollisionResult(Collision collision, Vector3 v3)
    {
        if (collision.gameObject.CompareTag("Wall"))
        {
            DealAiReverse();
            m_CarOperationMgr.SetImpactForceMove(-1, SmoothDampvelocity, CurrVelDirection);
            if (playerId == CoreGame.Instance.ClientPlayerInstance.playerID)
                BattleSoundManager.Play_Attack_Level1_Sound();
            Collision_Injured(CarGameObj);
            if (vel > m_CarEventLogic.CarData.basespeed + 3)
            {
                Play_Collision_Car_Effect(v3);
            }
            OnPhoneVibrates();
        }
        else if (collision.gameObject.CompareTag("Water"))
        {         
        }
        else 
        {
            m_CarOperationMgr.SetImpactForceMove(-2, SmoothDampvelocity, CurrVelDirection);
            Collision_Injured(CarGameObj);
            if (vel > m_CarEventLogic.CarData.basespeed + 3)
            {
                Play_Collision_Car_Effect(v3);
            }
            DealAiReverse();
            OnPhoneVibrates();
        }
    }


    /// <summary>
    /// Returns early if the other car has no behaviour registered yet. Location and side classify
    /// the hit, and the location also triggers a body animation. Both cars' velocities and travel
    /// directions (facing flipped when reversing) go to the manager. The hit is recorded as the
    /// latest attack for drowning credit.
    /// </summary>
    private void CarCollisionResult(CarEvent carCtrl, Vector3 samevelflick, Vector3 contacts0)
    {
        if (carCtrl.m_CarBehaviour == null)
            return;
        short impactlocation = ImpactlocationPlay(contacts0, CarGameObj.transform);
        short impactside = ImpactSideFace(contacts0, CarGameObj.transform);
        m_CarOperationMgr.SetImpactForceMove(carCtrl.m_CarBehaviour.playerId,CurrVelocity,GetMovedirection(CarGameObj.transform,bForward),
            carCtrl.m_CarBehaviour.CurrVelocity, GetMovedirection(carCtrl.m_CarBehaviour.CarGameObj.transform,carCtrl.m_CarBehaviour.bForward),samevelflick,impactlocation,impactside);
        // GetCar must find the other player's car here.
        CalculateHurtToEnemy(carCtrl.m_CarBehaviour.playerId, CoreGame.Instance.GameLogicInstance.GetCar(carCtrl.m_CarBehaviour.playerId).CarData.team);
        m_CarEventLogic.SetLastAttackInfo(carCtrl.m_CarBehaviour.playerId, Time.realtimeSinceStartup);                            //记录最近攻击
        if (vel > m_CarEventLogic.CarData.basespeed + 3)
        {
            Play_Collision_Car_Effect(contacts0);
        }
        if (playerId == CoreGame.Instance.ClientPlayerInstance.playerID)
            BattleSoundManager.Play_Attack_Level2_Sound();
        OnPhoneVibrates();
    }

    #endregion

    #region 碰撞之后的移动
    /// <summary>
    /// Moves the car in world space by value per second. The velocity kept for UpdateMove's hold is
    /// at least basespeed. With basespeed 10 and |value| = 4, TranslateVelocity becomes
    /// impactdirection scaled by 10.
    /// </summary>
    public void SetTranslateMove(Vector3 value, Vector3 impactdirection)
    {
        CarGameObj.transform.Translate(Time.deltaTime * value, Space.World);
        CurrVelDirection = impactdirection;
        if (Vector3.Distance(value, Vector3.zero) >= m_CarEventLogic.CarData.basespeed)
            TranslateVelocity = value;
        else
        {

            TranslateVelocity = impactdirection * m_CarEventLogic.CarData.basespeed;
        }
    }
    #endregion
    #region 手机震动
    /// <summary>
    /// Only the local player's car, and only when shocksetup is 1.
    /// </summary>
    public void OnPhoneVibrates()
    {
        if (playerId == CoreGame.Instance.ClientPlayerInstance.playerID)
        {
            if (CoreGame.Instance.ClientPlayerInstance.shocksetup == 1)
                Handheld.Vibrate();
        }
    }
    #endregion
    #region 撞车车轮动画
    bool TyrePrintingissevere = false;
    /// <summary>
    /// Below 0.01 speed the car stays neutral. Moving against its facing (over 90°), it leans right
    /// when the velocity is within 80° of right, left beyond 100°, and neutral between. Skid sound:
    /// reversing needs an angle under 135°, forward needs one over 45°, and both need speed + 1
    /// &gt; basespeed. Speed 10 at 60° from forward with basespeed 10 starts it.
    /// </summary>
    private void PlayAnimator(Vector3 currvelocity)
    {
        float _angle = Vector3.Angle(currvelocity, CarGameObj.transform.forward);
        float movevelmag = currvelocity.magnitude;

        if (movevelmag <= 0.01f)
        {
            m_CarEventLogic.ToInitial();
            return;
        }
            
        if (_angle > 90)//汽车倒退
        {
            
            float _rightAngle = Vector3.Angle(currvelocity, CarGameObj.transform.right);

            if (_rightAngle < 80)               //右
            {
                m_CarEventLogic.ToRight();
            }
            else if (_rightAngle > 100)         //左
            {
                m_CarEventLogic.ToLeft();
            }
            else
                m_CarEventLogic.ToInitial();
            TyrePrintingissevere = (_angle < 135) && ((movevelmag + 1) > m_CarEventLogic.CarData.basespeed);
            OnPlaySound(TyrePrintingissevere);
        }
        else
        {
            //回归原样
            m_CarEventLogic.ToInitial();
            TyrePrintingissevere = (_angle > 45) && ((movevelmag + 1) > m_CarEventLogic.CarData.basespeed);
            OnPlaySound(TyrePrintingissevere);

        }

    }


    /// <summary>
    /// Only the local player's car plays or stops the turn sound.
    /// </summary>
    void OnPlaySound(bool bTurn)
    {
        if (playerId!= CoreGame.Instance.ClientPlayerInstance.playerID)
            return;
        if(bTurn)
        {
   
          
            BattleSoundManager.Play_Turn_Sound();
        }
        else
        {
            BattleSoundManager.Stop_Turn_Sound();
        }
    }


    /// <summary>
    /// The item id is the second '_'-separated part of the object's name: "item_12" gives 12. A
    /// name without '_' or with a non-number there throws. The message is sent only when
    /// UIGuidanceMgr.StopGuidance is true.
    /// </summary>
    private void Play_CollisionDestruction(Collision collision)
    {
        string[] itemnames = collision.gameObject.name.Split('_');
        int itemid = int.Parse(itemnames[1]);

        if (playerId == CoreGame.Instance.ClientPlayerInstance.playerID)
        {
            if (UIGuidanceMgr.StopGuidance)
            {
                NetRequest.Send_CollisionDestruction_Msg(itemid, CarGameObj.transform.position.x, CarGameObj.transform.position.y, CarGameObj.transform.position.z);
            }
            BattleSoundManager.Play_CollisionItem_Sound();
        }                                             //碰撞到道具
    }


    private void Play_Collision_Car_Effect(Vector3 v3)
    {
        EffectData _Effectdata = SingletonTable<EffectDataManager>.Instance.GetItem(309);                  //碰撞撞车特效
        EffectMgr.Instance().PlayBattleEffect(_Effectdata.ResourceName, v3, 2f);
    }






    /// <summary>
    /// bNormalAttack decides whether this car deals damage (attacker sound and damage call) or only
    /// plays the being-hit sound.
    /// </summary>
    private void CalculateHurtToEnemy(int _playerid, int _teamId)
    {
        if (m_CarOperationMgr.bNormalAttack)
        {
            BattleSoundManager.Play_AttackRole_Sound(playerId);
            m_CarEventLogic.CalculateHurtToEnemy(_playerid);
        }
        else
            BattleSoundManager.Play_BeAttackRole_Sound(playerId);
    }



    /// <summary>
    /// For the local player, sends item id -1 with the car's position, unlike real item ids from
    /// Play_CollisionDestruction.
    /// </summary>
    private void Collision_Injured(GameObject obj)
    {
        if (playerId == CoreGame.Instance.ClientPlayerInstance.playerID)
        {
            BattleSoundManager.Play_Attack_Level1_Sound();
            NetRequest.Send_CollisionDestruction_Msg(-1, obj.transform.position.x, obj.transform.position.y, obj.transform.position.z);
        }

    }

    private void DealAiReverse()
    {
        if (m_CarAIOperation == null)
            return;

        m_CarAIOperation.AIReverse(null);
    }


    /// <summary>
    /// 1 when the contact lies on the right half (under 90° from right), otherwise -1; exactly 90°
    /// gives -1.
    /// </summary>
    private short ImpactSideFace(Vector3 point, Transform transf)
    {
        short _impactface = 0;
        Vector3 hitpositon = point - transf.position;         //接触点方向
        float angleface = Vector3.Angle(hitpositon, transf.right);
        if (angleface < 90)
        {
            _impactface = 1;
        }
        else
        {
            _impactface = -1;
        }
        return _impactface;
    }


    /// <summary>
    /// Angle from forward: inside (0, 60) is front with a forward tilt, 60 to 120 is middle with
    /// sloshing, anything else is back with a backward tilt.
    /// </summary>
    private short ImpactlocationPlay(Vector3 point, Transform transf)
    {
        short _impact = 0;   //撞击点
        Vector3 hitpositon = point - transf.position;         //接触点方向
        float anglepoint = Vector3.Angle(hitpositon, transf.forward);
        if (anglepoint > 0 && anglepoint < 60)
        {
            _impact = (int)EmImpactlocation.EM_IMPACTLOCATION_FRONT;
            m_CarEventLogic.ToForerake();
        }
        else if (anglepoint >= 60 && anglepoint <= 120)
        {
            _impact = (int)EmImpactlocation.EM_IMPACTLOCATION_MIDDLE;
            m_CarEventLogic.ToSloshing();
        }

        else
        {
            _impact = (int)EmImpactlocation.EM_IMPACTLOCATION_BACK;
            m_CarEventLogic.ToHypsokinesis();

        }
        return _impact;
    }

    /// <summary>
    /// Not normalised; its length is the distance from the contact to the car's centre.
    /// </summary>
    private Vector3 Getimpactdirection(Vector3 point, Transform transf)
    {
        return transf.position - point;
    }
    #endregion

    public void OnSprintStart()
    {
        m_CarEventLogic.OnSprintStart();
    }

    public void OnSprintFinish()
    {
        m_CarEventLogic.OnSprintFinish();
    }

    public void OnBeforeCollisionEnter(Collision collision)
    {
        if (m_CarOwner != null)
            m_CarOwner.OnBeforeCollisionEnter(collision);
    }


    /// <summary>
    /// 更新碰撞后的力与位移
    /// </summary>
    public void UpdateReceiveImpact(Vector3 selfVelocity, Vector3 selfDirection)
    {
        if (m_CarOwner != null)
            m_CarOwner.UpdateReceiveImpact(selfVelocity,selfDirection);
    }

    /// <summary>
    /// Only AI cars react.
    /// </summary>
    public void OnTriggerEnterGemstone(Collider col)
    {
        if (m_CarAIOperation != null)
            m_CarAIOperation.OnTriggerEnterGemstone();
    }

    private Vector3 _Birthposition = Vector3.zero;
    private Vector3 _Birthrotation = Vector3.zero;
    private bool bResurgence = false;
    /// <summary>
    /// Respawn: snaps the real and virtual car to the spawn at ground height, clears sync history,
    /// and blocks drowning for 1 s. Movement stays frozen until the next SetPosition. bOutside is
    /// set again, so the new life's first exit from the arena bounds is a death too.
    /// </summary>
    public void OnResurgence(float pos_x, float pos_y, float pos_z, float angle)
    {
        _resurgenceTime = Time.time + 1;
        bResurgence = true;
        alreadyMove = false;
        _Birthposition.x = pos_x;
        // pos_y is ignored; the spawn uses the common height.
        _Birthposition.y = CommonDefines._carposition_y;
        _Birthposition.z = pos_z;
        // Setting both the smoothing start and the target to the spawn keeps UpdateMove from
        // gliding the car back toward its old position.
        transformposition = _Birthposition;
        m_ReceivePosition = _Birthposition;
        CarGameObj.transform.position = _Birthposition;
        _Birthrotation.x = 0;
        _Birthrotation.y = angle;
        _Birthrotation.z = 0;
        _carposition_y = CommonDefines._carposition_y;
        lastsyndata = null;
       
        CarGameObj.transform.rotation = Quaternion.Euler(_Birthrotation);

        CarGameObj.SetActive(true);
        if(m_VirtualCarMove != null)
        {
            m_VirtualCarMove.SetPosition_Y(0);
            m_VirtualCarMove.sendlastsyndata = null;
            m_VirtualCarMove.transform.position = _Birthposition;
            m_VirtualCarMove.transform.rotation = CarGameObj.transform.rotation;
            m_VirtualCarMove.gameObject.SetActive(true);
        }
        if(m_CarOperationMgr != null)
        {
            // Re-enables control that may have been disabled at death.
            m_CarOperationMgr.SetCanOperation(true);
        }
        _DropWater = false;
        bOutside = true;

    }
    /// <summary>
    /// Hides both cars and clears height and sync history. alreadyMove is left as it is;
    /// OnResurgence clears it.
    /// </summary>
    public void OnBeforeHide()
    {
        CarGameObj.SetActive(false);
        _carposition_y = CommonDefines._carposition_y;
        lastsyndata = null;
        if (m_VirtualCarMove != null)
        {
            m_VirtualCarMove.gameObject.SetActive(false);           
            m_VirtualCarMove.SetPosition_Y(0);
            m_VirtualCarMove.sendlastsyndata = null;
        }
            
        if (m_CarOperationMgr != null)
        {
            m_CarOperationMgr.ResetData();
        }
    }

    public void GetRotationParma(int _targetdir, float _targetrate)
    {
        UpdateRotationParma(_targetdir,_targetrate);
    }

    /// <summary>
    /// targetdir 0 sets target speed 1. A rate strictly inside ±45 uses OnSpeedRate. Anything else
    /// sets 0.8, so a rate of 30 uses OnSpeedRate and exactly 45 gives 0.8.
    /// </summary>
    protected virtual void UpdateRotationParma(int _targetdir, float _targetrate)
    {
        if (m_CarOperationMgr == null)
            return;
        if(_targetdir == 0)
        {
            m_CarOperationMgr.SetVelocityToTarget(1f);
            return;
        }
        if(_targetrate > -45f && _targetrate < 45f)
        {
            m_CarOperationMgr.OnSpeedRate();
            return;
        }
        m_CarOperationMgr.SetVelocityToTarget(0.8f);
    }






    /// <summary>
    /// Sentinels: _map_min_x equal to float.MaxValue means the bounds are not computed yet. If
    /// m_WallObjs is empty they stay this way and every position counts as outside.
    /// </summary>
    private float _map_min_x = float.MaxValue;
    private float _map_max_x = float.MinValue;
    private float _map_min_z = float.MaxValue;
    private float _map_max_z = float.MinValue;
    private float _resurgenceTime = 0f;
    private bool bOutside = false;
    /// <summary>
    /// Arena bounds are the min/max x and z of the wall objects, worked out once, the first time
    /// walls exist. Leaving the box reports a death once a life; the respawn sets bOutside again.
    /// </summary>
    private void OnDetectionOutside()
    {
        if (CoreGame.Instance.GameLogicInstance.m_WallObjs != null)
        {
            // Computed once; later wall changes are not picked up.
            if(_map_min_x == float.MaxValue)
            {
                for (int i = 0; i < CoreGame.Instance.GameLogicInstance.m_WallObjs.Length; i++)
                {
                    if (CoreGame.Instance.GameLogicInstance.m_WallObjs[i].transform.position.x < _map_min_x)
                    {
                        _map_min_x = CoreGame.Instance.GameLogicInstance.m_WallObjs[i].transform.position.x;
                    }
                    if (CoreGame.Instance.GameLogicInstance.m_WallObjs[i].transform.position.x > _map_max_x)
                    {
                        _map_max_x = CoreGame.Instance.GameLogicInstance.m_WallObjs[i].transform.position.x;
                    }
                    if (CoreGame.Instance.GameLogicInstance.m_WallObjs[i].transform.position.z < _map_min_z)
                    {
                        _map_min_z = CoreGame.Instance.GameLogicInstance.m_WallObjs[i].transform.position.z;
                    }
                    if (CoreGame.Instance.GameLogicInstance.m_WallObjs[i].transform.position.z > _map_max_z)
                    {
                        _map_max_z = CoreGame.Instance.GameLogicInstance.m_WallObjs[i].transform.position.z;
                    }
                }
            }
        }

        // killer 0; bOutside stays false until the constructor or a respawn arms it again.
        if (GetOutside()==true && bOutside == true)
        {
            m_CarEventLogic.OnSendCarDie(0);
            bOutside = false;
        }
           
    }


    /// <summary>
    /// Bounds come from wall centres and use strict comparisons, so a car exactly on a boundary is
    /// inside.
    /// </summary>
    private bool GetOutside()
    {
        if (CoreGame.Instance.GameLogicInstance.m_WallObjs == null)
            return false;
        if((CarGameObj.transform.position.x<_map_min_x) || (CarGameObj.transform.position.x > _map_max_x) || (CarGameObj.transform.position.z < _map_min_z) || (CarGameObj.transform.position.z > _map_max_z))
        {
            return true;
        }
        return false;
    }




    /// <summary>
    /// The direction of travel: facing when moving forward, reversed otherwise.
    /// </summary>
    private Vector3 GetMovedirection(Transform transf,bool bforward)
    {
        return bforward ? transf.forward : (-transf.forward);
    }

    /// <summary>
    /// Teleports the real and virtual car together and resets the smoothing start, target and
    /// velocity so UpdateMove does not drift. Sync history is cleared here and in ClientNetWork.
    /// There is no null check, so the car must have a virtual car.
    /// </summary>
    public void SetGuideObjPosition(Vector3 position,float angle)
    {
        Quaternion rotation = Quaternion.Euler(0,angle,0);
        CarGameObj.transform.rotation = rotation;
        CarGameObj.transform.position = position;

        m_VirtualCarMove.transform.position = position;
        m_VirtualCarMove.transform.rotation = rotation;
        
        m_ReceivePosition = position;
        transformposition = position;
        SmoothDampvelocity = Vector3.zero;
        m_VirtualCarMove.sendlastsyndata = null;
        ClientNetWork.Instance().OnClearSyndata();
    }


}
