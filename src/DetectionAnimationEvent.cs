/*
 * Plays the light_01 state and lets a caller ask it to stop. The stop waits for the next
 * OnDetectionEnd call, which stops the Animator and runs the callback; Start must have run first.
 */
using System;
using UnityEngine;

public class DetectionAnimationEvent : MonoBehaviour
{

    private Animator m_Animator;

    private bool bStopAnimator;//是否停止动画
    private Action m_CallBack;//停止动画的回调
    void Start()
    {
        m_Animator = GetComponent<Animator>();

    }


    public void OnPlayAnimator()
    {
        bStopAnimator = false;
        m_Animator.Play("light_01");
    }

    public void OnStopAnimator(Action _CallBack)
    {
        bStopAnimator = true;
        m_CallBack = _CallBack;
    }

    public void OnDetectionEnd()
    {
        if (bStopAnimator)
        {
            m_Animator.Stop();
            if (m_CallBack != null)
            {
                m_CallBack();
            }
        }
    }
}
