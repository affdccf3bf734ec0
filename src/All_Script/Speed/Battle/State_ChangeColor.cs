/*
 * Each Run advances the shared clock through Step and tints every UIWidget under the target,
 * inactive ones included, with white blended toward green by the curve value; a value of 0.5 gives
 * half green, Color.Lerp clamps values outside 0 to 1, and the step ends at the curve's last key.
 */
using UnityEngine;

// 中毒: 顏色由白往綠, 比例為曲線值
public class State_ChangeColor : State_Base
{
    GameObject m_Target;
    AnimationCurve m_Curve;

    public void SetInitialData(GameObject target, AnimationCurve curve)
    {
        m_Target = target;
        m_Curve = curve;
    }

    public override bool Run(float deltaTime)
    {
        bool done;
        Color color = Color.Lerp(Color.white, Color.green, Step(m_Curve, deltaTime, out done));
        foreach (UIWidget widget in m_Target.GetComponentsInChildren<UIWidget>(true))
        {
            widget.color = color;
        }
        return done;
    }
}
