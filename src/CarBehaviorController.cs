/*
 * Holds the car's XZ-rotation mode in one flag, which starts true and is overwritten by
 * SetRotationXZ.
 */
using UnityEngine;

public class CarBehaviorController
{
    private bool bRotateCommonent = true;

    public void UpdateMove()
    {
    }

    private void UpdateAngle()
    {
    }

    private void UpdatePosition_Y()
    {
    }

    public void SetPosition_Y(bool bCommon, float value = 0)
    {

    }

    private void UpdateRotationXZ()
    {
    }

    /// <summary>
    ///设置XZ 朝向
    /// </summary>
    /// <param name="bCommon"></param>
    public void SetRotationXZ(bool bCommon)
    {
        // The value is stored as given, and no other state changes, so true keeps the common mode
        // and false leaves it.
        bRotateCommonent = bCommon;
    }


    public void OnSprintStart()
    {
    }

    public void OnSprintFinish()
    {
    }

    public void SetTranslateMove(Vector3 value, Vector3 impactdirection)
    {

    }

    private void OnDetectionCollision(Collision collision)
    {
    }

    private void CalculateHurtToEnemy(int targetuserId)
    {
    }
}
