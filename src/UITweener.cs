using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NGUI-style tween base: each Update moves a 0..1 factor by the unscaled frame time over
/// duration (after delay), passes it through animationCurve to OnUpdate, and on reaching the end
/// disables itself and runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool mStarted = false;
    private float mStartTime = 0f;
    private float mFactor = 0f;
    private int mDirection = 1;

    private void Update()
    {
        float delta = RealTime.deltaTime;
        float time = RealTime.time;
        // The first update only fixes the start time, so the delay counts from here.
        if (!mStarted)
        {
            delta = 0f;
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime)
        {
            return;
        }

        mFactor += duration > 0f ? mDirection * delta / duration : mDirection;
        bool finished = duration <= 0f || (mDirection > 0 ? mFactor >= 1f : mFactor <= 0f);
        if (finished)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (animationCurve != null)
        {
            val = animationCurve.Evaluate(val);
        }
        OnUpdate(val, isFinished);
    }

    /// <summary>
    /// Applies the curved factor; the base applies nothing.
    /// </summary>
    protected virtual void OnUpdate(float factor, bool isFinished)
    {
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    private void Play(bool forward)
    {
        mDirection = forward ? 1 : -1;
        enabled = true;
        Update();
    }

    /// <summary>
    /// Back to the start of the current direction (factor 0 forward, 1 in reverse), delay again.
    /// </summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0 ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>
    /// Replaces the finish callbacks with this one.
    /// </summary>
    public void SetOnFinished(EventDelegate.Callback del)
    {
        onFinished.Clear();
        onFinished.Add(new EventDelegate(del));
    }

    /// <summary>
    /// Restarts the tween of type T on go (added when missing) forward from 0, keeping its
    /// duration, delay and curve and dropping its finish callbacks.
    /// </summary>
    static public T Begin<T>(GameObject go) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1;
        comp.onFinished.Clear();
        comp.enabled = true;
        return comp;
    }

    static public T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = Begin<T>(go);
        comp.duration = duration;
        return comp;
    }

    static public T Begin<T>(GameObject go, float delay, float duration) where T : UITweener
    {
        T comp = Begin<T>(go, duration);
        comp.delay = delay;
        return comp;
    }
}
