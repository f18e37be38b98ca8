/*
 * Keeps a car's camera rig following the car and connects the battle UI's joystick and keys to the
 * car's controls. The constructor takes the car object, the CarBehaviour and its CarOperationMgr.
 * SetCameraInfo must run before any camera work, because it builds the CameraEventMgr and
 * OnCameraLateUpdate returns early while that is null. Each late update moves CarCameraMove onto
 * the car and eases its yaw toward the car's yaw. CameraEventMgr then either recovers or updates
 * the camera, depending on whether the car is reversing. OnDestroy clears the manager, so later
 * camera calls do nothing.
 */
using UnityEngine;

public class CarBehaviourOwner
{
    private UpdateMoveJoystick _UpdateMoveJoystick;
    private Transform CarParentRoot;
    private Camera CarCamera;
    private Transform CarCameraMove;
    private Transform CarCameraFowardMove;
    private Transform CarCameraUpDownRotate;
    private Transform CarCameraLeftRightRotate;
    private CameraEventMgr m_CameraEventMgr;

    private CarOperationMgr _CarOperationMgr;
    public bool bStartCamera;
    /// <summary>
    /// Scales Time.deltaTime into the Slerp factor; at 1.8 and 60 fps t ≈ 0.03, so the rig closes
    /// about 3% of the remaining yaw gap each frame.
    /// </summary>
    public float smooth = 1.8f;
    /// <summary>
    /// Set by the constructor and cleared by OnStartRotateCamera, so bStartCamera is raised on the
    /// first ready frame only, not every frame.
    /// </summary>
    private bool bAllPlayerReady = false;

    private GameObject CarGameObj;

    private CarBehaviour m_CarBehaviour;

    public CarBehaviourOwner(CarBehaviour _CarBehaviour)
    {
        // _CarOperationMgr is copied here once; if the behaviour's manager is null now, the
        // joystick and camera-move branches stay off for this owner.
        CarGameObj = _CarBehaviour.CarGameObj;
        m_CarBehaviour = _CarBehaviour;
        _CarOperationMgr = _CarBehaviour.m_CarOperationMgr;
        bAllPlayerReady = true;
    }

    public UpdateMoveJoystick m_UpdateMoveJoystick
    {
        get
        {
            return _UpdateMoveJoystick;
        }
    }

    public CarOperationMgr m_CarOperationMgr
    {
        get
        {
            return _CarOperationMgr;
        }
    }
	public void OnUpdate()
    {
        // Looked up lazily and retried each frame until BattleCtrl exposes a joystick.
        if (_UpdateMoveJoystick == null)
        {
            _UpdateMoveJoystick = UISingleton<BattleCtrl>.Instance.updateMoveJoystick;
        }
        if (_UpdateMoveJoystick != null)
        {
            // Init is called on any frame where bStartJoystick is false; OnDestroy resets that
            // flag, so a later owner initialises the joystick again.
            if (_CarOperationMgr != null && !_UpdateMoveJoystick.bStartJoystick)
            {
                _UpdateMoveJoystick.Init(_CarOperationMgr);
            }
        }

       // Client测试：移动和氮气使用键盘

        if (Input.GetKeyDown(KeyCode.W))
        {
            // W press and release call OnMomentMove with true and false, and E does the same for
            // OnSpecialSkill; both pass Vector3.zero as the vector.
            UISingleton<BattleCtrl>.Instance.OnMomentMove(Vector3.zero, true);
        }
        if (Input.GetKeyUp(KeyCode.W))
        {
            UISingleton<BattleCtrl>.Instance.OnMomentMove(Vector3.zero, false);
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            UISingleton<BattleCtrl>.Instance.OnSpecialSkill(Vector3.zero, true);
        }
        if (Input.GetKeyUp(KeyCode.E))
        {
            UISingleton<BattleCtrl>.Instance.OnSpecialSkill(Vector3.zero, false);
        }
    }

    public void OnCameraLateUpdate()
    {
        // These guards run in order: no camera work after settlement, outside battle, or before
        // SetCameraInfo / after OnDestroy.
        if (CoreGame.Instance.GameLogicInstance.bGameSettlement)
        {
            return;
        }

        if (!CoreGame.Instance.InBattle())
        {
            return;
        }

        if (m_CameraEventMgr == null)
        {
            return;
        }

        // Fires once: OnStartRotateCamera clears bAllPlayerReady, so this branch is skipped on
        // later frames.
        if (CoreGame.Instance.GameLogicInstance.bReady && bAllPlayerReady)
        {
            OnStartRotateCamera();
        }

        if (CarCameraMove != null)
        {
            if (m_CarBehaviour != null)
            {
                // The rig follows position and yaw only while bDropWater is false and the car is
                // active; otherwise it stays where it last was.
                if (!m_CarBehaviour.bDropWater)
                {
                    if (CarGameObj.activeInHierarchy)
                    {
                        CarCameraMove.position = CarGameObj.transform.position;

                        OnRotateEulerAngles();
                    }//end if
                }
            }
            // Reversing calls RecoverZeroVelPoint instead of UpdateCarCameraMove; with no
            // operation manager neither runs, but OnUpdate below still does.
            if (_CarOperationMgr != null && _CarOperationMgr.m_IsReverse)
            {
                m_CameraEventMgr.RecoverZeroVelPoint();
            }
            else if (_CarOperationMgr != null)
            {
                m_CameraEventMgr.UpdateCarCameraMove();
            }
        }

        m_CameraEventMgr.OnUpdate();
    }

    public void SetCameraAngle()
    {
        if (m_CameraEventMgr != null)
        {
            m_CameraEventMgr.SetCameraAngle();
        }
    }

    /// <summary>
    /// 车的朝向变化时，相机的朝向慢慢靠近.
    /// </summary>
    void OnRotateEulerAngles()
    {
        // While bTornado is set, the yaw follow is skipped and the rig keeps its rotation.
        if (m_CarBehaviour.bTornado)
            return;

        // Pitch and roll are dropped: car angles (10, 90, 5) give a target of (0, 90, 0).
        Quaternion _TargetQuaternion = Quaternion.Euler(0, CarGameObj.transform.eulerAngles.y, 0);
        CarCameraMove.rotation = Quaternion.Slerp(CarCameraMove.rotation, _TargetQuaternion, Time.deltaTime * smooth);
    }

    /// <summary>
    /// 指引使用物品，车的朝向直接改变，相机直接跟随.
    /// </summary>
    public void OnGuideUse(Vector3 position, float angle)
    {
        // Snaps car and rig to the same yaw and moves the rig at once, with no Slerp;
        // CarCameraMove must already be set by SetCameraInfo.
        Quaternion _TargetQuaternion = Quaternion.Euler(0, angle, 0);
        CarGameObj.transform.rotation = _TargetQuaternion;
        CarCameraMove.rotation = _TargetQuaternion;
        CarCameraMove.position = position;
    }

    public void UpdateReceiveImpact(Vector3 selfVelocity, Vector3 selfDirection)
    {
        if (m_CameraEventMgr != null)
        {
            // Ignored before SetCameraInfo or after OnDestroy.
            m_CameraEventMgr.OnPrognosisImpact(selfVelocity, selfDirection);
        }
    }

    public void OnStartRotateCamera()
    {
        bStartCamera = true;
        bAllPlayerReady = false;
    }

    public void OnDestroy()
    {
        if (_UpdateMoveJoystick != null)
        {
            _UpdateMoveJoystick.bStartJoystick = false;
        }

        // With this null, OnCameraLateUpdate returns before touching the rig.
        m_CameraEventMgr = null;
    }
    public void ResetRoation(Quaternion r)
    {
        // Requires SetCameraInfo first, since CarCameraMove is only assigned there.
        CarCameraMove.rotation = r;
    }

    public void SetCameraInfo(Transform carParentRoot, Camera carCamera, Transform carCameraMove, Transform carCameraFowardMove, Transform carCameraUpDownRotate, Transform carCameraLeftRightRotate, bool resurrection)
    {
        CarParentRoot = carParentRoot;
        CarCamera = carCamera;
        CarCameraMove = carCameraMove;
        // Starts the rig aligned with the car so the first Slerp has no gap to close.
        CarCameraMove.rotation = CarGameObj.transform.rotation;
        CarCameraFowardMove = carCameraFowardMove;
        CarCameraUpDownRotate = carCameraUpDownRotate;
        CarCameraLeftRightRotate = carCameraLeftRightRotate;
        // Each call builds a new CameraEventMgr, replacing any earlier one along with its state.
        m_CameraEventMgr = new CameraEventMgr(m_CarBehaviour, carCamera.transform, CarCameraMove, carCameraFowardMove, carCameraUpDownRotate, carCameraLeftRightRotate, resurrection);
    }

    public void OnBeforeCollisionEnter(Collision collision)
    {
        // Only forwards the collision to the guidance manager; no car state changes here.
        UIGuidanceMgr.Instance.OnBeforeCollisionEnter(collision);
    }
}
