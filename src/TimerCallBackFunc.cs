/*
 * Schedules delayed callbacks. Each TimerCallBack overload wraps a delegate, an optional argument
 * and a delay into a TimerCallBackStruct and appends it to a list. FixedUpdate lowers every delay,
 * calls the entries that reach zero through their type tag and removes them, so each callback
 * fires once.
 */
using UnityEngine;
using System.Collections.Generic;
using  SicBo3D;

public class TimerCallBackFunc : MonoBehaviour {
    /// <summary>
    /// One delegate type per argument kind, each paired with a TimerCallBackType value.
    /// </summary>
    public delegate void CallBackFunc();
    public delegate void CallBackFuncInt(int integer);
    public delegate void CallBackFuncFloat(float floatNum);
    public delegate void CallBackFuncBool(bool signal);
    public delegate void CallBackFuncString(string str);
    public delegate void CallBackFuncSoundName(SoundsController.soundsName soundName);

    /// <summary>
    /// Pending entries in the order added. Entries due in the same step fire in that order.
    /// </summary>
    List<TimerCallBackStruct> TimerCallBackList = new List<TimerCallBackStruct>();

    void FixedUpdate()
    {
        // Inside FixedUpdate this gives the fixed timestep, so a 1-second delay with a 0.02 step
        // fires after about 50 steps.
        float deltaTime = Time.deltaTime;
        for (int i = 0; i < TimerCallBackList.Count; i++)
        {
            TimerCallBackList[i].time -= deltaTime;
            // A delay of zero or less fires on the next FixedUpdate.
            if (TimerCallBackList[i].time <= 0)
            {
                switch (TimerCallBackList[i].type)
                {
                    case TimerCallBackStruct.TimerCallBackType.Void:
                        // A null delegate is skipped, but its entry is still removed.
                        if (TimerCallBackList[i].callBackFunc != null)
                            TimerCallBackList[i].callBackFunc();
                        break;
                    case TimerCallBackStruct.TimerCallBackType.Int:
                        if (TimerCallBackList[i].callBackFuncInt != null)
                            TimerCallBackList[i].callBackFuncInt(TimerCallBackList[i].integer);
                        break;
                    case TimerCallBackStruct.TimerCallBackType.Float:
                        if (TimerCallBackList[i].callBackFuncFloat != null)
                            TimerCallBackList[i].callBackFuncFloat(TimerCallBackList[i].floatNum);
                        break;
                    case TimerCallBackStruct.TimerCallBackType.Bool:
                        if (TimerCallBackList[i].callBackFuncBool != null)
                            TimerCallBackList[i].callBackFuncBool(TimerCallBackList[i].signal);
                        break;
                    case TimerCallBackStruct.TimerCallBackType.String:
                        if (TimerCallBackList[i].callBackFuncString != null)
                            TimerCallBackList[i].callBackFuncString(TimerCallBackList[i].str);
                        break;
                    case TimerCallBackStruct.TimerCallBackType.SoundName:
                        if (TimerCallBackList[i].callBackFuncSoundName != null)
                            TimerCallBackList[i].callBackFuncSoundName(TimerCallBackList[i].soundName);
                        break;
                }
                // Stepping i back re-checks the entry shifted into slot i. Count is read again
                // each pass, so an entry added by a callback with delay 0 fires in the same step.
                // If a callback throws, its entry is not removed and runs again next step.
                TimerCallBackList.RemoveAt(i--);
            }
        }
    }

    public void TimerCallBack(float time, CallBackFunc func) {
        TimerCallBackList.Add(new TimerCallBackStruct(time, func));
    }

    public void TimerCallBack(float time, CallBackFuncInt func, int integer)
    {
        TimerCallBackList.Add(new TimerCallBackStruct(time, func, integer));
    }

    public void TimerCallBack(float time, CallBackFuncFloat func, float floatNum)
    {
        TimerCallBackList.Add(new TimerCallBackStruct(time, func, floatNum));
    }

    public void TimerCallBack(float time, CallBackFuncBool func, bool signal)
    {
        TimerCallBackList.Add(new TimerCallBackStruct(time, func, signal));
    }

    public void TimerCallBack(float time, CallBackFuncString func, string str)
    {
        TimerCallBackList.Add(new TimerCallBackStruct(time, func, str));
    }

    public void TimerCallBack(float time, CallBackFuncSoundName func, SoundsController.soundsName soundName)
    {
        TimerCallBackList.Add(new TimerCallBackStruct(time, func, soundName));
    }
}

/// <summary>
/// A class rather than a struct, so changing time through the list indexer changes the stored
/// entry.
/// </summary>
public class TimerCallBackStruct
{
    public float time;
    public TimerCallBackFunc.CallBackFunc callBackFunc;
    public TimerCallBackFunc.CallBackFuncInt callBackFuncInt;
    public TimerCallBackFunc.CallBackFuncFloat callBackFuncFloat;
    public TimerCallBackFunc.CallBackFuncBool callBackFuncBool;
    public TimerCallBackFunc.CallBackFuncString callBackFuncString;
    public TimerCallBackFunc.CallBackFuncSoundName callBackFuncSoundName;
    public int integer;
    public float floatNum;
    public bool signal;
    public string str;
    public SoundsController.soundsName soundName;
    public enum TimerCallBackType { Void, Int, Float, Bool, String, SoundName }
    /// <summary>
    /// Chooses which delegate field and argument FixedUpdate uses. The other fields keep their
    /// defaults.
    /// </summary>
    public TimerCallBackType type;

    public TimerCallBackStruct(float time, TimerCallBackFunc.CallBackFunc func) {
        type = TimerCallBackType.Void;
        this.time = time;
        this.callBackFunc = func;
    }

    public TimerCallBackStruct(float time, TimerCallBackFunc.CallBackFuncInt func, int integer)
    {
        type = TimerCallBackType.Int;
        this.integer = integer;
        this.time = time;
        this.callBackFuncInt = func;
    }

    public TimerCallBackStruct(float time, TimerCallBackFunc.CallBackFuncFloat func, float floatNum)
    {
        type = TimerCallBackType.Float;
        this.floatNum = floatNum;
        this.time = time;
        this.callBackFuncFloat = func;
    }

    public TimerCallBackStruct(float time, TimerCallBackFunc.CallBackFuncBool func, bool signal)
    {
        type = TimerCallBackType.Bool;
        this.signal = signal;
        this.time = time;
        this.callBackFuncBool = func;
    }

    public TimerCallBackStruct(float time, TimerCallBackFunc.CallBackFuncString func, string str)
    {
        type = TimerCallBackType.String;
        this.str = str;
        this.time = time;
        this.callBackFuncString = func;
    }

    public TimerCallBackStruct(float time, TimerCallBackFunc.CallBackFuncSoundName func, SoundsController.soundsName soundName)
    {
        type = TimerCallBackType.SoundName;
        this.soundName = soundName;
        this.time = time;
        this.callBackFuncSoundName = func;
    }
}
