/*
 * Begin resets the clock and picks the start x. Each Run sets x to the start plus the sign times
 * the distance times the curve value, leaving y and z untouched: start 100, distance 300, Left and
 * value 0.5 give -50. The step ends at the curve's last key.
 */
using UnityEngine;

// 沿 x 軸移動 distance × 曲線值, Left 為反方向
public class State_Move : State_Base
{
    public enum MoveKind
    {
        Right,
        Left,
    }
    /// <summary>
    /// A public field set directly rather than through SetInitialData; it defaults to Right.
    /// </summary>
    public MoveKind m_MoveKind = MoveKind.Right;

    GameObject m_Target;
    AnimationCurve m_Curve;
    float m_fDistance;
    bool m_bFromNow;     // true: 從目前位置出發; false: 從 SetPosX 設的位置出發(沒設則從目前位置)
    bool m_bHasPosX;
    float m_fPosX;
    float m_fStartX;

    public void SetInitialData(GameObject target, AnimationCurve curve, float distance, bool fromNow)
    {
        m_Target = target;
        m_Curve = curve;
        m_fDistance = distance;
        m_bFromNow = fromNow;
    }

    public void SetPosX(float x)
    {
        m_bHasPosX = true;
        m_fPosX = x;
    }

    public override void Begin()
    {
        base.Begin();
        m_fStartX = (m_bFromNow || !m_bHasPosX) ? m_Target.transform.localPosition.x : m_fPosX;
    }

    public override bool Run(float deltaTime)
    {
        bool done;
        float value = Step(m_Curve, deltaTime, out done);
        Vector3 pos = m_Target.transform.localPosition;
        pos.x = m_fStartX + ((m_MoveKind == MoveKind.Left) ? -1.0f : 1.0f) * m_fDistance * value;
        m_Target.transform.localPosition = pos;
        return done;
    }
}
