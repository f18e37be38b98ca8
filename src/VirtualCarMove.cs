/*
 * Moves a car kinematically by translating and rotating its transform. OnUpdate, called from
 * outside each frame after Init has supplied the logic, behaviour and operation manager, pins the
 * height to the value from SetPosition_Y and strips pitch and roll. It then takes the drive sign
 * from the reverse flag and, unless IsImpactEnd is set, advances a pending rotate-to-target and
 * the steering turn. Speed comes in through SetVelocity or SetAccelerateVelocity; during a normal
 * attack the latter steers toward another car within 8 units. Rotation changes are pushed back to
 * CarBehaviour.
 */
using System.Collections.Generic;
using UnityEngine;
public class VirtualCarMove : MonoBehaviour
{

    private Vector3 transformposition = Vector3.zero;
    private Vector3 transformrotation = Vector3.zero;
   
    private float maxsmoothweight = 90; 
    private float smoothweight = 90;
    private int accevalue = 2;

    private float maxAnglesmoothweight = 1;
    [HideInInspector]
    public Vector3 CarVelocity;
    [HideInInspector]
    public short direction = 1;
    [HideInInspector]
    public syndata sendlastsyndata;


    private CarEventLogic _carLogic;
    /// <summary>
    /// The fixed height the car is held at; it stays 0 until SetPosition_Y is called.
    /// </summary>
    private float _carposition_y;

    private int _targetdir;
    private float _targetfix;
    private float _targetrate;
    private float _targetAngleRate;

    private Quaternion m_Target;
    private System.Action OnToTargetCallBack;

    private bool bRotateTo;

    [HideInInspector]
    public CarOperationMgr m_CarOperationMgr { get; private set; }

    [HideInInspector]
    public CarBehaviour m_CarBehaviour { get; private set; }

    [HideInInspector]
    public int playerId { get; private set; }

    public void Init(CarEventLogic carLogic, CarOperationMgr carOperationMgr)
    {
        _carLogic = carLogic;
        m_CarBehaviour = carLogic.m_CarBehaviour;

        m_CarOperationMgr = carOperationMgr;
        playerId = m_CarBehaviour.playerId;
    }

    void Start()
    {
        bRotateTo = false;
    }
    
    public void OnUpdate()
    {
        // The update stops here only when a game logic exists and its game has not begun; with no
        // game logic the update goes on.
        if (CoreGame.Instance.GameLogicInstance != null && !CoreGame.Instance.GameLogicInstance.bGameBegin)
            return;

        transformposition.x = transform.position.x;
        transformposition.y = _carposition_y;
        transformposition.z = transform.position.z;
        transform.position = transformposition;
      
        transformrotation.x = 0;
        transformrotation.y = transform.eulerAngles.y;
        transformrotation.z = 0;
        transform.rotation = Quaternion.Euler(transformrotation);

        if (m_CarOperationMgr == null)
            return;


        if (m_CarOperationMgr.m_StartReverse)               
        {      
            direction = -1;   
        }
        else
        {
            direction = 1;
        }

        if (!m_CarOperationMgr.IsImpactEnd)
        {
            UpdateRotateToTarget();
            UpdateRotateCarOperation();
        }
            
       
    }

    public void SetPosition_Y(float value = 0)
    {
        _carposition_y = value;       
    }

    public void OnLeaveRotateCarOperation()
    {
        // Zeroing all three inputs makes UpdateRotateCarOperation return early, and the zeros are
        // reported to CarBehaviour so it sees that the turn has ended.
        _targetdir = 0;
        _targetfix = 0;
        _targetrate = 0;
        _targetAngleRate = 0;

        m_CarBehaviour.GetRotationParma(_targetdir, _targetAngleRate);
    }

    public void OnUpdateRotateCarOperation(int dir, float fix, float rate)
    {
        _targetdir = dir;
        _targetfix = fix;
        _targetrate = rate;
        _targetAngleRate = rate;
    }

    private void UpdateRotateCarOperation()
    {
        if (m_CarBehaviour.bTornado)
            return;
        // fix takes part only in this idle test; the turn itself uses only dir and rate.
        if (_targetdir == 0 && _targetfix == 0 && _targetrate == 0)
            return;

        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        // The turn per frame is deltaTime × (1 + CarRotateRate) × rate degrees, with its sign
        // taken from dir. At 0.02 s, CarRotateRate 99 and rate 0.5, that is 1 degree.
        transform.Rotate(transform.up * _targetdir, Time.deltaTime * (maxAnglesmoothweight + CoreGame.Instance.ClientPlayerInstance.CarRotateRate) * _targetAngleRate, Space.World);

        m_CarBehaviour.ReceiveLocalRotation(transform.rotation);
        
        m_CarBehaviour.GetRotationParma(_targetdir, _targetAngleRate);

    }

    /// <summary>
    /// Does one Slerp step per call, so it must be called every frame. Once the facing is within 1
    /// degree of the target, the callback fires on every call, not only the first.
    /// </summary>
    public void SetForwardTarget(Vector3 position, System.Action CallBack)
    {
        Vector3 vector = position - transform.position;
        Quaternion to = Quaternion.LookRotation(vector);

        transform.rotation = Quaternion.Slerp(transform.rotation, to, Time.deltaTime * 4.0f);

        float angle = Vector3.Angle(transform.forward, vector);

        if (angle < 1.0f)
        {
            if (CallBack != null)
            {
                CallBack();
            }
        }
    }

    public void SetRotateToTarget(Quaternion target, System.Action CallBack)
    {
        m_Target = target;
        OnToTargetCallBack = CallBack;
        bRotateTo = true;
    }

    private void UpdateRotateToTarget()
    {
        if (!bRotateTo)
            return;

        // Each frame closes deltaTime × 4 of the remaining angle, about 7 percent at 60 fps. Once
        // within 10 degrees, the rest of the turn is done by snapping.
        if (Quaternion.Angle(transform.rotation, m_Target) > 10f)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, m_Target, Time.deltaTime * 4.0f);
        }
        else
        {
            // The callback runs before the snap, so it still sees the last interpolated rotation.
            // Calling SetRotateToTarget again before arrival replaces the callback without running
            // it.
            if (OnToTargetCallBack != null)
            {
                OnToTargetCallBack();
            }

            transform.rotation = m_Target;
            m_Target = Quaternion.identity;
            bRotateTo = false;
        }
        
    }

    public void SetVelocity(float _velocity)
    {
        Vector3 velocity = _velocity * transform.forward * direction;
        SetRigidbodyVelocity(velocity);
    }

    /// <summary>
    /// 控制小车加速度
    /// </summary>
    public void SetAccelerateVelocity(float _accelerateVelocity)
    {
        Vector3 velocity = Vector3.zero;

        if (m_CarOperationMgr.bNormalAttack)
        {
            // Speed is scaled by 1 plus the buff value: 10 with a buff of 0.2 gives 12 units per
            // second.
            velocity = _accelerateVelocity * _getDir(direction) * (1 + m_CarBehaviour.m_CarEventLogic.m_DealBuffLogic.Getbuffvelvalue());

            Vector3 dir = _getDir(direction);
            dir.y = 0;
            // Multiplying by direction makes a reversing car face away from its target, so it
            // backs toward it. With no target, dir is forward × direction and the heading stays
            // unchanged.
            Quaternion targetrotation = Quaternion.LookRotation(dir * direction);

            transform.rotation = Quaternion.Slerp(transform.rotation, targetrotation, Time.deltaTime * 4.0f);
            m_CarBehaviour.ReceiveLocalRotation(transform.rotation);
        }
        else
        {
            velocity = _accelerateVelocity * transform.forward * direction * (1 + m_CarBehaviour.m_CarEventLogic.m_DealBuffLogic.Getbuffvelvalue());
        }
       
        SetRigidbodyVelocity(velocity);
        SetAccelAndRotate(_accelerateVelocity);
    }

    private Vector3 _getDir(short dirrection)
    {
        Vector3 dir = Vector3.zero;

        List<CarEventLogic> carlist = CoreGame.Instance.GameLogicInstance.GetCars();
        for (int i = 0; i < carlist.Count; i++)
        {
            if (carlist[i].CarData.playerid == m_CarBehaviour.playerId)
                continue;

            if ((ushort)CoreGame.Instance.GameMode != 0 && _carLogic.CarData.team == carlist[i].CarData.team)
                continue;

            // The loop only confirms that some other eligible car exists; the target itself comes
            // from FindNearCar, which rescans the whole list.
            Transform target = this.FindNearCar();
            float angle = GlobalFunc._getValidAngle(transform, target);

            if (dirrection > 0)
            {
                // Bearings accepted from GlobalFunc._getValidAngle are 0–50 or 310–360 degrees
                // when driving forward, and 130–230 when reversing.
                if ((angle >= 0f && angle <= 50f)|| (angle >= 310.0f && angle <= 360.0f))
                {
                    dir = target.position - transform.position;
                    return dir.normalized;
                }
            }
            else
            {
                if (angle >= 130f && angle <= 180f ||(angle >= 180.0f && angle < 230.0f))
                {
                    dir = target.position - transform.position;
                    return dir.normalized;
                }
            }

        }

        // When no car lies in the window, the car keeps moving along its facing, reversed when
        // direction is -1.
        return transform.forward * dirrection;
    }

    private Transform FindNearCar()
    {
        List<CarEventLogic> carlist = CoreGame.Instance.GameLogicInstance.GetCars();
        for (int i = 0; i < carlist.Count; i++)
        {
            if (carlist[i].CarData.playerid == this.playerId)
                continue;

            if ((ushort)CoreGame.Instance.GameMode != 0 && _carLogic.CarData.team == carlist[i].CarData.team)
                continue;

            // A car with missing data ends the whole search with null rather than being skipped.
            if (transform == null || carlist[i] == null || carlist[i].CarData == null || 
                carlist[i].CarData.entity == null)
            {
                return null;
            }

            // A dead car stays in the list, hidden, until it revives (in the guide, never): not a target.
            if (carlist[i].m_CarDeath)
                continue;

            float deltaDistance = Vector3.Distance(transform.position, carlist[i].CarData.entity.transform.position);

            // Returns the first car in list order within 8 units, which is not necessarily the
            // closest.
            if (deltaDistance <= 8.0f)
            {
                return carlist[i].CarData.entity.transform;
            }
        }

        return null;
    }

    private void SetRigidbodyVelocity(Vector3 value)
    {
        SetTranslateMove(value);
    }

    /// <summary>
    /// 模拟velocity移动
    /// </summary>
    private void SetTranslateMove(Vector3 velocity)
    {

        transform.Translate(Time.deltaTime * velocity, Space.World);
        CarVelocity = velocity;
    }

    private void SetAccelAndRotate(float _accelerateVelocity)
    {
        // For example, a requested 10 with a current speed of 6 gives a difference of 4; times
        // accevalue 2 that is 8, so smoothweight becomes 90 − 8 = 82.
        float speedRate = _accelerateVelocity - m_CarBehaviour.m_CarOperationMgr.speed;

        float speedbase = Mathf.Abs(speedRate) * accevalue;
        smoothweight = maxsmoothweight - speedbase;
    }

    private void OnDestroy()
    {
    }
}
