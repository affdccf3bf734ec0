/*
 * The UIRect is looked up once in SetInitialData; each Run sets its alpha to the curve value at
 * the accumulated time, and the step still ends at the curve's last key when the target has no
 * UIRect.
 */
using UnityEngine;

// 透明度 = 曲線值(淡入或淡出看曲線)
public class State_FadeIn : State_Base
{
    UIRect m_Rect;
    AnimationCurve m_Curve;

    public void SetInitialData(GameObject target, AnimationCurve curve)
    {
        m_Rect = target.GetComponent<UIRect>();
        m_Curve = curve;
    }

    public override bool Run(float deltaTime)
    {
        bool done;
        float alpha = Step(m_Curve, deltaTime, out done);
        if (m_Rect != null)
        {
            m_Rect.alpha = alpha;
        }
        return done;
    }
}
