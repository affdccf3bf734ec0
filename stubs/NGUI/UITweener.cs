// Stand-in for the NGUI plug-in: UITweener, moves a value from `from` to `to` over `duration` (after `delay`) in the frame loop.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;

    bool mStarted;
    float mStartTime, mFactor, mDir = 1f;

    protected abstract void OnUpdate(float factor, bool isFinished);

    void OnDisable() { mStarted = false; }

    /// <summary>A finished Once tween disables itself before its callbacks run, so they can start it again.</summary>
    void Update()
    {
        float time = ignoreTimeScale ? RealTime.time : Time.time;
        if (!mStarted) { mStarted = true; mStartTime = time + delay; }
        if (time < mStartTime) return;
        mFactor += mDir * (duration > 0f ? (ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime) / duration : 1f);
        if (style == Style.Loop && (mFactor > 1f || mFactor < 0f)) mFactor -= Mathf.Floor(mFactor);
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f)) { mFactor = mFactor > 1f ? 2f - mFactor : -mFactor; mDir = -mDir; }
        if (style != Style.Once || (mDir > 0f ? mFactor < 1f : mFactor > 0f)) { Sample(mFactor, false); return; }
        mFactor = Mathf.Clamp01(mFactor);
        Sample(mFactor, true);
        enabled = false;
        UITweener before = current;
        current = this;
        EventDelegate.Execute(onFinished);
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        current = before;
    }

    public void Sample(float factor, bool isFinished) { OnUpdate(Ease(Mathf.Clamp01(factor)), isFinished); }

    /// <summary>
    /// Plain polynomials in this stub; NGUI eases In, Out and InOut with sine curves, then applies
    /// the tween's animation curve.
    /// </summary>
    float Ease(float f)
    {
        switch (method)
        {
            case Method.EaseIn: return f * f;
            case Method.EaseOut: return f * (2f - f);
            case Method.EaseInOut: return f * f * (3f - 2f * f);
            case Method.BounceIn: return 1f - Bounce(1f - f);
            case Method.BounceOut: return Bounce(f);
        }
        return f;
    }

    static float Bounce(float f)
    {
        if (f < 0.3636f) return 7.5625f * f * f;
        if (f < 0.7273f) { f -= 0.5455f; return 7.5625f * f * f + 0.75f; }
        if (f < 0.9091f) { f -= 0.8182f; return 7.5625f * f * f + 0.9375f; }
        f -= 0.9545f;
        return 7.5625f * f * f + 0.984375f;
    }

    public void Play(bool forward) { mDir = forward ? 1f : -1f; enabled = true; }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDir < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>Gets or adds the tween on the object and starts it forward, Once, with no receiver.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDir = 1f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.enabled = true;
        return comp;
    }
}
