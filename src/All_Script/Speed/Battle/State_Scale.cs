/*
 * Each Run sets a uniform x and y scale of the base plus the curve value at the accumulated time,
 * with z fixed at 1; a base of 1 and a value of 0.2 give 1.2, and the step ends at the curve's
 * last key.
 */
using UnityEngine;

// 大小 = base + 曲線值
public class State_Scale : State_Base
{
    GameObject m_Target;
    AnimationCurve m_Curve;
    float m_fBase;

    public void SetInitialData(GameObject target, AnimationCurve curve, float baseScale)
    {
        m_Target = target;
        m_Curve = curve;
        m_fBase = baseScale;
    }

    public override bool Run(float deltaTime)
    {
        bool done;
        float scale = m_fBase + Step(m_Curve, deltaTime, out done);
        m_Target.transform.localScale = new Vector3(scale, scale, 1.0f);
        return done;
    }
}
