// Stand-in for the NGUI plug-in: EventDelegate, a callback, or a target's method called by name.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlike NGUI's EventDelegate, Execute returns nothing rather than whether a call was made, and
/// there is no one-shot option.
/// </summary>
public class EventDelegate
{
    public delegate void Callback();

    MonoBehaviour mTarget;
    string mMethodName;
    Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

    public void Execute()
    {
        if (mCallback == null && mTarget != null)
            mCallback = (Callback)System.Delegate.CreateDelegate(typeof(Callback), mTarget, mMethodName);
        if (mCallback != null) mCallback();
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
            if (d != null) d.Execute();
    }
}
