/*
 * Steers an AI car by sending target positions to CarOperationMgr. It has three modes: accelerate
 * toward a transform with a 5-second timeout, keep aiming at a forward target, and reverse. Update
 * must run each frame: it counts down the timeout, AILookAt re-aims and checks arrival within 1
 * unit, then the forward target is re-sent. Completion callbacks are cleared after they fire, so
 * each fires once; collisions and gemstone triggers end the accelerate mode the same way.
 */
using UnityEngine;
using System;

public class CarAIOperation
{
    public CarAIOperation(CarOperationMgr carOperationMgr, VirtualCarMove virtualCarMove)
    {
        m_CarOperationMgr = carOperationMgr;
        m_CarTransform = virtualCarMove.transform;
    }

    public void Update()
    {
        // On timeout the car slows and the target clears, but only if a callback is set; without
        // one the countdown keeps running below zero.
        if (_bDealAIAccelerate)
        {
            _fDealAIAccelerateTime -= Time.deltaTime;
            if (_fDealAIAccelerateTime < 0)
            {
                if (AccessTargetCallBack != null)
                {
                    AccessTargetCallBack();
                    _bDealAIAccelerate = false;
                    m_CarOperationMgr.SetDecelerate();
                    AIAccelerateTarget = null;
                    AccessTargetCallBack = null;
                }
            }
        }

        AILookAt();

        UpdateForwardTarget();
    }
    public void AIAccelerateToTarget(Transform target, Action CallBack)
    {
        // Passing the current target again is ignored, so repeated calls don't restart the
        // 5-second timer.
        if (AIAccelerateTarget == target)
            return;
        _fDealAIAccelerateTime = 5f;
        _bDealAIAccelerate = true;
        AccessTargetCallBack = CallBack;
        AIAccelerateTarget = target;
    }

    public void AITowardTarget(Transform target)
    {
        aITowardTarget = true;
        AITarget = target;
        float angle = GetToTargetAngle(target);
        m_CarOperationMgr.SetForwardTarget(target.position, null);
    }
    /// <summary>
    /// Yaw of the direction to the target, clockwise from world +Z in 0–360. A target along +X
    /// gives 90; along −X gives 360 − 90 = 270.
    /// </summary>
    private float GetToTargetAngle(Transform target)
    {
        Vector3 xaxis = target.position - m_CarTransform.position;
        xaxis.Normalize();
        float tantarget = (xaxis.x >= 0 ? Vector3.Angle(xaxis, Vector3.forward) : 360 - Vector3.Angle(xaxis, Vector3.forward));
        return tantarget;
    }
    public void OnAIForwardTarget(Transform target, Action CallBack)
    {
        m_CarOperationMgr.SetDecelerate();
        m_ForwardTarget = target;
        OnForwardTargetFinish = CallBack;
    }
    public void UpdateForwardTarget()
    {
        if (m_ForwardTarget != null)
        {
            // Sent every frame so a moving target is followed. OnUpdateForwardTarget is passed as
            // the completion callback.
            m_CarOperationMgr.SetForwardTarget(m_ForwardTarget.position, OnUpdateForwardTarget);
        }
    }
    /// <summary>
    /// The forward target is cleared only when a finish callback exists; otherwise it keeps being
    /// re-sent.
    /// </summary>
    private void OnUpdateForwardTarget()
    {
        if (OnForwardTargetFinish != null)
        {
            OnForwardTargetFinish();
            m_ForwardTarget = null;
        }
    }

    public void AIReverse(Action CallBack)
    {
        m_CarOperationMgr.SetDecelerate();
        m_CarOperationMgr.SetRotateToReverse(CallBack);
    }
    private void OnForwardTargetCallBack()
    {
        m_CarOperationMgr.SetAccelerate();
    }

	private void AILookAt()
    {
        if (AIAccelerateTarget != null)
        {
            // OnForwardTargetCallBack, passed as completion callback, switches the car to
            // accelerating.
            m_CarOperationMgr.SetForwardTarget(AIAccelerateTarget.position, OnForwardTargetCallBack);
            if (Vector3.Distance(m_CarTransform.position, AIAccelerateTarget.position) < 1.0f)
            {
                if (AccessTargetCallBack != null && AIAccelerateTarget != null)
                {
                    AccessTargetCallBack();
                    m_CarOperationMgr.SetDecelerate();
                    AIAccelerateTarget = null;
                    AccessTargetCallBack = null;
                }
            }
        }
        else
        {
            // With no target but a pending callback, the callback fires on the next Update and the
            // car slows.
            if (AccessTargetCallBack != null)
            {
                AccessTargetCallBack();
                m_CarOperationMgr.SetDecelerate();
                AccessTargetCallBack = null;
            }
        }
    }

    public void OnCollisionEnter()
    {
        // Ends the accelerate mode early, the same way arrival does: callback, slow down, clear
        // both fields.
        if (AccessTargetCallBack != null && AIAccelerateTarget != null)
        {
            AccessTargetCallBack();
            m_CarOperationMgr.SetDecelerate();
            AIAccelerateTarget = null;
            AccessTargetCallBack = null;
        }
    }

    public void OnTriggerEnterGemstone()
    {
        if (AccessTargetCallBack != null && AIAccelerateTarget != null)
        {
            AccessTargetCallBack();
            m_CarOperationMgr.SetDecelerate();
            AIAccelerateTarget = null;
            AccessTargetCallBack = null;
        }
    }

   
    private CarOperationMgr m_CarOperationMgr;
    private Transform m_CarTransform;

    //追逐的目标点
    private Transform AITarget;
    private Transform AIAccelerateTarget;
    private Action AccessTargetCallBack;
    public bool aITowardTarget = false;

    private float _fDealAIAccelerateTime = 0;
    private bool _bDealAIAccelerate = false;

    private Transform m_ForwardTarget;
    private Action OnForwardTargetFinish;


}
