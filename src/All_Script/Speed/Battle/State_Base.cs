using UnityEngine;

// 打鬥演出的一個步驟: State_Manager 先呼叫 Begin, 之後每個 frame 呼叫 Run, 回傳 true 表示做完
public class State_Base : MonoBehaviour
{
    protected float m_fTime;

    public virtual void Begin()
    {
        m_fTime = 0.0f;
    }

    public virtual bool Run(float deltaTime)
    {
        return true;
    }

    // 曲線的長度(最後一個key的時間)
    protected static float CurveTime(AnimationCurve curve)
    {
        return (curve == null || curve.length == 0) ? 0.0f : curve.keys[curve.length - 1].time;
    }

    // 時間往前走, 回傳曲線現在的值; 走到曲線尾端時 done = true
    protected float Step(AnimationCurve curve, float deltaTime, out bool done)
    {
        m_fTime += deltaTime;
        done = m_fTime >= CurveTime(curve);
        return (curve == null) ? 0.0f : curve.Evaluate(m_fTime);
    }
}
