/*
 * Moves a chase camera through a rig of nested transforms. CarCamera holds the height and pitch
 * preset, a forward-move transform holds a thrust offset, an up/down transform stretches during
 * acceleration, and a left/right transform carries the spawn spin, impact forerake, impact swing
 * and shake. The owner calls OnUpdate each frame. Until Init leaves its pending state nothing else
 * runs; afterwards each frame runs shake, then forerake, then the event state that goes
 * RotateAround → InitVelocity → Accelerate. OnPrognosisImpact arms either a swing handled inside
 * Accelerate or a short shake. Most motion uses SmoothDamp, whose velocity fields persist across
 * frames so easing continues smoothly.
 */
using UnityEngine;
using DG.Tweening;

public class CameraEventMgr
{
    /// <summary>
    /// Places the camera immediately and marks Init as pending, so the first OnUpdate runs Init
    /// with the stored resurrection flag.
    /// </summary>
    public CameraEventMgr(CarBehaviour _CarBehaviour, Transform carCamera, Transform carCameraMove, Transform carCameraFowardMove, Transform carCameraUpDownRotate, Transform carCameraLeftRightRotate, bool resurrection)
    {
        m_CarBehaviour = _CarBehaviour;
        CarCameraMove = carCameraMove;
        CarCameraFowardMove = carCameraFowardMove;
        CarCameraLeftRightRotate = carCameraLeftRightRotate;
        CarCameraUpDownRotate = carCameraUpDownRotate;
        CarCamera = carCamera;
        SetCameraAngle();
        bCameraEventMgr = true;
        m_resurrection = resurrection;
    }
    //摄像机角度调整
    private Vector3 posit1 = new Vector3(0,5, -11);
    /// <summary>
    /// Low preset: local position (0,5,-11) with 20° pitch. The high preset below is (0,15,-10)
    /// with 45°.
    /// </summary>
    private float angle1 = 20f;

    private Vector3 posit2 = new Vector3(0, 15, -10);
    private float angle2 = 45f;

    /// <summary>
    /// Any angle setting other than low or high leaves CarCamera where it is.
    /// </summary>
    public void SetCameraAngle()
    {
     
        if (CoreGame.Instance.ClientPlayerInstance.gCameraAngle == CameraAngle.low)
        {

            CarCamera.localPosition = posit1;
            CarCamera.localEulerAngles = new Vector3(angle1, 0,0);
        }
        else if (CoreGame.Instance.ClientPlayerInstance.gCameraAngle == CameraAngle.high)
        {
            CarCamera.localPosition = posit2;
            CarCamera.localEulerAngles = new Vector3(angle2, 0, 0);
        }


    }

    /// <summary>
    /// With no resurrection and guidance stopped, the spawn spin starts only if the owner's
    /// bStartCamera is set, and that flag is cleared so the spin plays once. Otherwise
    /// bCameraEventMgr stays true and Init is retried on the next frame. A resurrection, or
    /// guidance still running, skips the spin and goes straight to InitVelocity.
    /// </summary>
    public void Init(bool resurrection)
    {
        targetposition = Vector3.zero;

        if (!resurrection && UIGuidanceMgr.StopGuidance)
        {

            if (m_CarBehaviour != null && m_CarBehaviour.m_CarOwner.bStartCamera)
            {
                // Starts the spin at yaw 210 so OnRotateAround can turn it back to 0.
                CarCameraLeftRightRotate.localEulerAngles = initangles;

                cameraEvent = CameraEvent.RotateAround;

                bCameraEventMgr = false;

                m_CarBehaviour.m_CarOwner.bStartCamera = false;
            }
        }
        else
        {
            cameraEvent = CameraEvent.InitVelocity;

            bCameraEventMgr = false;

        }
    }
    //运动速度变化的时间,zerorate越大速度越慢
    private Vector3 initangles = new Vector3(0, 210, 0);
    private CarBehaviour m_CarBehaviour;
    public float zerorate = 2;                     //运动速度变化的时间                 
    private Vector3 zerotargetpoint = new Vector3(0, 0, -3);    //静止位置，运动到运动位置的偏移值
    private Vector3 zerotoinit;                                 //静止状态到速度转为正常状态的过程

    /// <summary>
    /// Smooth time toward the (0,0,-6) offset while thrust is non-zero.
    /// </summary>
    public float maxrate = 1;
    private Vector3 maxtargetpoint = new Vector3(0, 0, -6);
    private Vector3 zerotomax;

    public float recoverrate = 2;                                  //0速度恢复时间
    private Vector3 recover;                                    //运动速度恢复时间

    public float forerake = 10;                                    //减速时的前倾位置
    /// <summary>
    /// Local offset the left/right transform eases to on impact: 1 down and 4 forward.
    /// </summary>
    private Vector3 forerakePoint = new Vector3(0, -1, 4);
    private Vector3 forerakevel;
    private Vector3 Recoverforerakevel;
    private bool bStartforerake = false;
    private bool bRecoverforerake = false;

    /// <summary>
    /// Smooth time of the spawn spin. It starts at 5 s and shrinks by deltaTime each frame until it
    /// reaches about ten frames' worth, so the spin speeds up.
    /// </summary>
    private float _rotatepixaltime = 5;
    /// <summary>
    /// SmoothDamp velocity for the spin, kept across frames; starting at 1 rather than 0 gives an
    /// initial push.
    /// </summary>
    private float startvelocityAngle = 1;

    /// <summary>
    /// Goal of the InitVelocity step; Init resets it to zero.
    /// </summary>
    private Vector3 targetposition;
    private Vector3 SmoothDampvelocity;

    private float initstretchAngle;

    private Vector3 stretchposition = new Vector3(0, 2, -3);                  //伸展时的偏移值
    private Vector3 stretchvelocity;                                         //伸展变换速度
    private float stretchAngle;
    /// <summary>
    /// Pitch target in degrees while stretching during acceleration.
    /// </summary>
    private float stretchAngles = 5;

    /// <summary>
    /// Smooth time for the stretch. OnAccelerate lowers it each frame and OnDecelerate raises it
    /// back toward 2, so a longer acceleration pulls the camera out faster.
    /// </summary>
    public float acceleratetime = 2;
    public float deceleratetime = 1;

    private Transform CarCamera;
    private Transform CarCameraMove;                                                                //控制摄像机移动的对象
    private Transform CarCameraFowardMove;                        //控制摄像机前后移动的对象 
    private Transform CarCameraUpDownRotate;                        //控制摄像机上下偏移的对象 
    private Transform CarCameraLeftRightRotate;                        //控制摄像机左右偏移的对象

    private CameraEvent cameraEvent;                                //当前摄像机事件
    /// <summary>
    /// True while Init is still pending; OnUpdate does nothing else while it is set.
    /// </summary>
    private bool bCameraEventMgr;

    /// <summary>
    /// Set by a strong impact and cleared once the swing has returned to zero. While set, the
    /// Accelerate state also runs the swing.
    /// </summary>
    private bool bprognosis = false;
    /// <summary>
    /// bprognosisRotateStart marks the active swing phase; bprognosisRotate marks that its deadline
    /// has been set.
    /// </summary>
    private bool bprognosisRotateStart = false;
    private float _ownVelocity = 0;                                  //自身默认值
    /// <summary>
    /// Frame factor: the swing uses a smooth time of 10 frames and ends after about 11.
    /// </summary>
    private int _daley = 10;
    private bool bprognosisRotate;
    private float _prognosistime;
    private float impactvelocityAngle;

    /// <summary>
    /// Time.time at which the shake stops, set 0.4 s after the first impact of a shake.
    /// </summary>
    private float _ScreenShakeTime;
    private bool bStartShake = false;
    /// <summary>
    /// Shake targets alternate between these two rotations, ±35° on x and y.
    /// </summary>
    private Vector3 fromangle = new Vector3(-35, -35, 0);
    private Vector3 toangle = new Vector3(35, 35, 0);
    /// <summary>
    /// Return speed after a shake: with deltaTime 0.02, t = 1, so the rotation reaches zero in one
    /// frame.
    /// </summary>
    public float smooth = 50.0f;
    private bool bStopShake = true;
    /// <summary>
    /// Counts 0 to 3 and back while bfrequency picks the direction, which alternates the shake
    /// target every few frames.
    /// </summary>
    private int Shakefrequency;
    private bool bfrequency = false;

    private bool m_resurrection = false;
    /// <summary>
    /// Shake and forerake run before the state switch. The switch's rotation writes to the
    /// left/right transform come last in the frame, so they take effect over the shake's.
    /// </summary>
    public void OnUpdate()
    {
        if (bCameraEventMgr)
        {
           
                Init(m_resurrection);
           
            return;
        }

        OnImpactScreenShake();

        UpdateFowardForerake();

        switch (cameraEvent)
        {
            case CameraEvent.RotateAround:
                OnRotateAround();
                break;
            case CameraEvent.InitVelocity:
                OnInitVelocity();
                break;
            case CameraEvent.Accelerate:
                // During Accelerate a pending impact swing is advanced first. Then m_StartReverse
                // chooses between stretching and relaxing the rig.
                if (bprognosis)
                {
                    OnRotateAround(_ownVelocity);
                }

                if (m_CarBehaviour.m_CarOperationMgr.m_StartReverse)
                {
                    OnAccelerate();

                }
                else
                {
                    OnDecelerate();
                }

                break;
            default:
                break;
        }
    }

    #region 摄像机操作
    /// <summary>
    /// Not called from OnUpdate, so the owner must call it. Zero thrust with a non-zero
    /// _InitVelocity eases the offset to (0,0,-3); any thrust eases it to (0,0,-6); otherwise it
    /// returns to the origin.
    /// </summary>
    public void UpdateCarCameraMove()
    {
        if (m_CarBehaviour.m_CarOperationMgr == null)
        {
            return;
        }
        if (m_CarBehaviour.m_CarOperationMgr.thrust == 0 && m_CarBehaviour.m_CarOperationMgr._InitVelocity != 0)
        {
            UpdateZeroToInitVelocity();
        }
        else if (m_CarBehaviour.m_CarOperationMgr.thrust != 0)
        {
            UpdateZeroToMaxVelocity();
        }
        else
        {
            RecoverZeroVelPoint();
        }
    }
	
	/// 从当前速度矢量到初始速度
    private void UpdateZeroToInitVelocity()
    {
        CarCameraFowardMove.localPosition = Vector3.SmoothDamp(CarCameraFowardMove.localPosition, zerotargetpoint, ref zerotoinit, zerorate);
    }
	
	 //前后转为正常值矢量，恢复的过程
    private void UpdateZeroToMaxVelocity()
    {
        CarCameraFowardMove.localPosition = Vector3.SmoothDamp(CarCameraFowardMove.localPosition, maxtargetpoint, ref zerotomax, maxrate);

    }
	
	
	//正常值转为0速度（目标点为根节点轴心）
    public void RecoverZeroVelPoint()
    {
        // Smooth time recoverrate (2 s) eases the offset back. The snap below stops SmoothDamp
        // from creeping forever near zero.
        CarCameraFowardMove.localPosition = Vector3.SmoothDamp(CarCameraFowardMove.localPosition, Vector3.zero, ref recover, recoverrate);
        if (Vector3.Distance(CarCameraFowardMove.localPosition, Vector3.zero) < 0.01f)
        {
            CarCameraFowardMove.localPosition = Vector3.zero;
        }
    }

    //减速时，向前倾
    private void UpdateFowardForerake()
    {
        if (bStartforerake)
        {
            if (m_CarBehaviour.m_CarOperationMgr != null && m_CarBehaviour.m_CarOperationMgr.m_StartReverse)
            {
                bStartforerake = false;
                bRecoverforerake = true;
                return;
            }
            CarCameraLeftRightRotate.localPosition = Vector3.SmoothDamp(CarCameraLeftRightRotate.localPosition, forerakePoint, ref forerakevel, zerorate * Time.deltaTime);
            if (Vector3.Distance(CarCameraLeftRightRotate.localPosition, forerakePoint) < 0.01f)
            {
                bStartforerake = false;
                bRecoverforerake = true;
            }
        }
        if (bRecoverforerake)
        {
            CarCameraLeftRightRotate.localPosition = Vector3.SmoothDamp(CarCameraLeftRightRotate.localPosition, Vector3.zero, ref Recoverforerakevel, zerorate * Time.deltaTime);
            if (Vector3.Distance(CarCameraLeftRightRotate.localPosition, Vector3.zero) < 0.01f)
            {
                bRecoverforerake = false;
                CarCameraLeftRightRotate.localPosition = Vector3.zero;
            }
        }
    }
    #region 出生时的摄像机效果
    //出生效果，摄像机反回
    private void OnRotateAround()
    {

        if (UISingleton<BattleCtrl>.Instance.m_UIBattleView == null)
            return;//下面方法会报错.临时解决

        if (CarCameraLeftRightRotate.localEulerAngles.y < 0.1f)
            {
                CarCameraLeftRightRotate.localEulerAngles = new Vector3(0, 0, 0);
                cameraEvent = CameraEvent.InitVelocity;
            }
            else
            {
                CarCameraLeftRightRotate.localEulerAngles = new Vector3(0, Mathf.SmoothDamp(CarCameraLeftRightRotate.localEulerAngles.y, 0, ref startvelocityAngle, _rotatepixaltime), 0);
                // The floor is ten frames' worth: at deltaTime 0.02 the smooth time stops
                // shrinking at 0.2 s.
                if (_rotatepixaltime > Time.deltaTime * 10)
                {
                    _rotatepixaltime -= Time.deltaTime;
                }
            }
        }

    //给一个倾斜角度
    private void OnInitVelocity()
    {
        if (!CoreGame.Instance.GameLogicInstance.bGameBegin)
            return;
        if (!m_CarBehaviour.alreadyMove)
        {
            return;
        }

        if (Vector3.Distance(CarCameraUpDownRotate.localPosition, targetposition) > 0.1f)
        {
            CarCameraUpDownRotate.localPosition = Vector3.SmoothDamp(CarCameraUpDownRotate.localPosition, targetposition, ref SmoothDampvelocity, 1, 50);
            CarCameraUpDownRotate.localEulerAngles = new Vector3(Mathf.SmoothDampAngle(CarCameraUpDownRotate.localEulerAngles.x, 0, ref initstretchAngle, 1), 0, 0);
        }
        else
        {
            CarCameraUpDownRotate.localPosition = Vector3.zero;
            CarCameraUpDownRotate.localEulerAngles = Vector3.zero;
            cameraEvent = CameraEvent.Accelerate;
        }
    }

    /// <summary>
    /// Eases toward the stretch offset (0,2,-3) and 5° pitch. The position SmoothDamp is capped at
    /// 50 units per second.
    /// </summary>
    private void OnAccelerate()
    {
        CarCameraUpDownRotate.localPosition = Vector3.SmoothDamp(CarCameraUpDownRotate.localPosition, stretchposition, ref stretchvelocity, acceleratetime, 50);
        CarCameraUpDownRotate.localEulerAngles = new Vector3(Mathf.SmoothDampAngle(CarCameraUpDownRotate.localEulerAngles.x, stretchAngles, ref stretchAngle, acceleratetime), 0, 0);

        if (acceleratetime > Time.deltaTime * 10)
        {
            acceleratetime -= Time.deltaTime;
        }

    }

    /// <summary>
    /// Shares stretchvelocity and stretchAngle with OnAccelerate, so switching between them keeps
    /// momentum instead of jumping. Within 0.2 units it snaps to zero.
    /// </summary>
    private void OnDecelerate()
    {

        // Adds deltaTime while below 2, so the value can end slightly above 2.
        if (acceleratetime < 2)
        {
            acceleratetime += Time.deltaTime;
        }
        if (Vector3.Distance(CarCameraUpDownRotate.localPosition, Vector3.zero) > 0.2f)
        {
            CarCameraUpDownRotate.localPosition = Vector3.SmoothDamp(CarCameraUpDownRotate.localPosition, Vector3.zero, ref stretchvelocity, deceleratetime, 50);
            CarCameraUpDownRotate.localEulerAngles = new Vector3(Mathf.SmoothDampAngle(CarCameraUpDownRotate.localEulerAngles.x, 0, ref stretchAngle, (deceleratetime - Time.deltaTime)), 0, 0);
        }
        else
        {
            CarCameraUpDownRotate.localPosition = Vector3.zero;
            CarCameraUpDownRotate.localEulerAngles = Vector3.zero;
        }
    }
    #endregion

    #endregion
    #region 撞击顶撞的效果

    /// <summary>
    /// Every impact starts the forerake. The value speed + 10 − maxspeed above 100 arms the swing;
    /// otherwise a shake runs. Example: maxspeed 40, speed 135 gives 105, a swing; speed 60 gives
    /// 30, a shake. The shake deadline is set only when no shake is running, so repeated hits don't
    /// extend it.
    /// </summary>
    public void OnPrognosisImpact(Vector3 selfVelocity, Vector3 selfDirection)
    {
        bStartforerake = true;
        _ownVelocity = selfVelocity.magnitude;
        float _ownvelocitychange = _ownVelocity + 10 - m_CarBehaviour.m_CarOperationMgr.maxspeed;
     
        if (_ownvelocitychange > 100)
        {
            bprognosisRotateStart = true;
            bprognosisRotate = false;
            bprognosis = true;
        }
        else
        {
            if (!bStartShake)
            {
                _ScreenShakeTime = Time.time + 0.4f;
            }
            bStartShake = true;
            bStopShake = false;
        }
    }
    private void OnImpactScreenShake()
    {
        // bStopShake gates both the shake and its return, and is cleared only by
        // OnPrognosisImpact.
        if (bStopShake)
            return;

        if (Time.time > _ScreenShakeTime)
        {
            bStartShake = false;
        }
        if (bStartShake)
        {
            Quaternion from = Quaternion.identity;

            // Trace from counter 0 with bfrequency false: frames 1–3 count up toward toangle.
            // Frame 4 flips the direction with the identity target. Frames 5–7 count down toward
            // fromangle. Frame 8 flips back and counts up in the same frame.
            if (bfrequency)
            {
                if (Shakefrequency > 0)
                {
                    Shakefrequency--;
                    from = Quaternion.Euler(fromangle);
                }
                else
                {
                    bfrequency = false;
                }
            }
            if (!bfrequency)
            {
                if (Shakefrequency < 3)
                {
                    Shakefrequency++;
                    from = Quaternion.Euler(toangle);
                }
                else
                {
                    bfrequency = true;
                }
            }
            // t = deltaTime moves only a small fraction toward each target, so the shake stays
            // subtle.
            CarCameraLeftRightRotate.localRotation = Quaternion.Slerp(CarCameraLeftRightRotate.localRotation, from, Time.deltaTime);
            return;
        }
        else
        {
            Quaternion toquaternion = Quaternion.Euler(Vector3.zero);
            CarCameraLeftRightRotate.localRotation = Quaternion.Slerp(CarCameraLeftRightRotate.localRotation, toquaternion, Time.deltaTime * smooth);
            if (CarCameraLeftRightRotate.localEulerAngles.y > -0.1f && CarCameraLeftRightRotate.localEulerAngles.y < 0.1f)
            {
                bStopShake = true;
                CarCameraLeftRightRotate.localRotation = Quaternion.Euler(Vector3.zero);
            }
        }

    }


    /// <summary>
    /// On its first frame the swing targets the current yaw ±30°; on later frames rotateAngle is 0,
    /// so the target is ±30°. OnPrognosisleft picks −30°. After about 11 frames the yaw eases back
    /// with smooth time 1 until it reads within 1°, then bprognosis clears and Accelerate
    /// continues.
    /// </summary>
    private void OnRotateAround(float ownVelocity)  //任意速度，比如撞击时的速度
    {
        if (bprognosisRotateStart)
        {
            float velocitychange = ownVelocity + 1 - m_CarBehaviour.m_CarOperationMgr.speed;  //由于动态改变
            float rotateAngle = 0;
            if (!bprognosisRotate)
            {
                rotateAngle = CarCameraLeftRightRotate.localEulerAngles.y;      //根据撞击时的世界空间欧拉角计算x轴与z轴的夹角反正弦函数   
                _prognosistime = Time.time + Time.deltaTime * (_daley + 1);
                bprognosisRotate = true;
            }
            float maxvelocitychange = m_CarBehaviour.m_CarOperationMgr.maxspeed - m_CarBehaviour.m_CarOperationMgr.speed;   //最大速度有变化，对应的角度因子实际也是变化的
            float velocityrate = velocitychange / maxvelocitychange;
            float toimpactAngle = rotateAngle + 30;
            if (OnPrognosisleft())
            {
                toimpactAngle = rotateAngle - 30;
            }
            CarCameraLeftRightRotate.localEulerAngles = new Vector3(0, Mathf.SmoothDampAngle(CarCameraLeftRightRotate.localEulerAngles.y, toimpactAngle, ref impactvelocityAngle, Time.deltaTime * _daley), 0);
            if (Time.time > _prognosistime && bprognosisRotate)
            {
                bprognosisRotateStart = false;
                bprognosisRotate = false;
            }

        }
        else if (CarCameraLeftRightRotate.localEulerAngles.y > 1 || CarCameraLeftRightRotate.localEulerAngles.y < -1)
        {
            CarCameraLeftRightRotate.localEulerAngles = new Vector3(0, Mathf.SmoothDampAngle(CarCameraLeftRightRotate.localEulerAngles.y, 0, ref impactvelocityAngle, 1), 0);

        }
        else
        {
            bprognosis = false;
            cameraEvent = CameraEvent.Accelerate;
            CarCameraLeftRightRotate.localEulerAngles = Vector3.zero;
        }
    }
	
	 /// <summary>
	 /// Both branches return true when the velocity leans toward the car's right side. For example,
	 /// a velocity straight along transform.right gives true, so the swing turns −30°.
	 /// </summary>
	 private bool OnPrognosisleft()
    {
        //先求出人物向量与车方向向量的夹角，大于90度则证明车角度小于90度,则车的右方向为人物运动方向，那么如果车的角度小于90度则撞击到车的右边，只需判断与右边方向的夹角度数
        //如果大于90度则车的角度大于90度方向则为人物运动反方向，与自己朝向一个方向，车右视图方向肯定大于90度  
        float velocityangle = Vector3.Angle(m_CarBehaviour.CurrVelDirection, m_CarBehaviour.CarGameObj.transform.forward);
        if (velocityangle > 90)
        {
            float velocityselfrightangle = Vector3.Angle(m_CarBehaviour.CurrVelDirection, m_CarBehaviour.CarGameObj.transform.right);
            if (velocityselfrightangle <= 90)
                return true;
            else if (velocityselfrightangle > 90)
                return false;
        }
        else
        {
            float velocityselfleftangle = Vector3.Angle(m_CarBehaviour.CurrVelDirection, -m_CarBehaviour.CarGameObj.transform.right);
            if (velocityselfleftangle <= 90)
                return false;
            else if (velocityselfleftangle > 90)
                return true;
        }
        return false;

    }
    #endregion
}
