// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha): each frame moves the value from `from` to `to` over `duration`.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay, duration = 1f;
    /// <summary>Run when a Once tween reaches either end.</summary>
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float mFactor, mWait, mDirection = 1f;
    bool mStarted;

    /// <summary>How far along the tween is, 0 (from) to 1 (to).</summary>
    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

    protected void Start() { Update(); }

    /// <summary>Waits out the delay, then moves the factor by deltaTime/duration in the play direction.</summary>
    protected void Update()
    {
        float dt = Time.deltaTime;
        if (!mStarted) { mStarted = true; mWait = delay; dt = 0f; }
        if (mWait > 0f) { mWait -= dt; return; }
        mFactor += (duration > 0f ? 1f / duration : 1000f) * mDirection * dt;
        if (style == Style.Loop)
        {
            mFactor -= MathF.Floor(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDirection = -mDirection;
        }
        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        float f = Mathf.Clamp01(factor);
        if (method == Method.EaseIn) f = 1f - MathF.Sin(0.5f * MathF.PI * (1f - f));
        else if (method == Method.EaseOut) f = MathF.Sin(0.5f * MathF.PI * f);
        else if (method == Method.EaseInOut) f = f - MathF.Sin(2f * MathF.PI * f) / (2f * MathF.PI);
        OnUpdate(f, isFinished);
    }

    /// <summary>Plays toward `to` (forward) or back toward `from`, from where the factor now is.</summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
        Update();
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    /// <summary>Back to the start of the current direction, delay included.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

/// <summary>Fades the UIWidget or UIPanel on its object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    float mValue = 1f;

    public float value
    {
        get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : mValue; }
        set { mValue = value; UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}
