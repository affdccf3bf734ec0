/*
 * Begin resets the clock and records the start x; Run advances the time itself and evaluates all
 * three curves at that time, setting x to the start plus the move value, a uniform x and y scale,
 * and the alpha of a UIRect looked up each frame. The step ends at the longest curve's last key:
 * with curves of 1 s, 0.6 s and 0.8 s it ends after 1 s, and the shorter curves keep being
 * evaluated past their own end.
 */
using UnityEngine;

// 毒擴散: 依三條曲線同時移動(x)、放大、淡出, 最長的曲線走完才算做完
public class State_Growing : State_Base
{
    GameObject m_Target;
    AnimationCurve m_Move;
    AnimationCurve m_Scale;
    AnimationCurve m_Fade;
    float m_fStartX;

    public void SetInitialData(GameObject target, AnimationCurve move, AnimationCurve scale, AnimationCurve fade)
    {
        m_Target = target;
        m_Move = move;
        m_Scale = scale;
        m_Fade = fade;
    }

    public override void Begin()
    {
        base.Begin();
        m_fStartX = m_Target.transform.localPosition.x;
    }

    public override bool Run(float deltaTime)
    {
        m_fTime += deltaTime;
        Vector3 pos = m_Target.transform.localPosition;
        pos.x = m_fStartX + m_Move.Evaluate(m_fTime);
        m_Target.transform.localPosition = pos;
        float scale = m_Scale.Evaluate(m_fTime);
        m_Target.transform.localScale = new Vector3(scale, scale, 1.0f);
        UIRect rect = m_Target.GetComponent<UIRect>();
        if (rect != null)
        {
            rect.alpha = m_Fade.Evaluate(m_fTime);
        }
        return m_fTime >= Mathf.Max(CurveTime(m_Move), Mathf.Max(CurveTime(m_Scale), CurveTime(m_Fade)));
    }
}
