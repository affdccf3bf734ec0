/*
 * Begin places the target at the given local position and sets a uniform scale of the base plus
 * the curve's value at time 0; a base of 1 with a curve starting at -0.5 gives 0.5, and a null
 * curve gives just the base.
 */
using UnityEngine;

// 一開始就放到指定位置, 大小為 base + 曲線起點的值
public class State_Init : State_Base
{
    GameObject m_Target;
    Vector3 m_Position;
    AnimationCurve m_Curve;
    float m_fBase;

    public void SetInitialData(GameObject target, Vector3 localPosition, AnimationCurve curve, float baseScale)
    {
        m_Target = target;
        m_Position = localPosition;
        m_Curve = curve;
        m_fBase = baseScale;
    }

    public override void Begin()
    {
        float scale = m_fBase + ((m_Curve == null) ? 0.0f : m_Curve.Evaluate(0.0f));
        m_Target.transform.localPosition = m_Position;
        m_Target.transform.localScale = new Vector3(scale, scale, 1.0f);
    }
}
