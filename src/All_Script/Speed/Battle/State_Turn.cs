/*
 * Run sets the rotation around y for Up, or z otherwise, to the given start angle plus 360 times
 * speed times the curve value: start 0, speed 2 and value 0.25 give 180. The inherited Begin
 * resets the clock. With looping on, reaching the curve's end restarts the clock and returns
 * false, so the step never reports done on its own.
 */
using UnityEngine;

// 旋轉: 角度 = 起始角度 + 360 × speed × 曲線值, Forward 轉 z 軸, Up 轉 y 軸
public class State_Turn : State_Base
{
    public enum RotateKind
    {
        Forward,
        Up,
    }

    GameObject m_Target;
    AnimationCurve m_Curve;
    float m_fSpeed;
    float m_fStartAngle;
    RotateKind m_RotateKind;
    bool m_bLoop;

    public void SetInitialData(GameObject target, AnimationCurve curve, float speed, float startAngle, RotateKind kind)
    {
        m_Target = target;
        m_Curve = curve;
        m_fSpeed = speed;
        m_fStartAngle = startAngle;
        m_RotateKind = kind;
    }

    public void SetLoop(bool loop)
    {
        m_bLoop = loop;
    }

    public override bool Run(float deltaTime)
    {
        bool done;
        float angle = m_fStartAngle + 360.0f * m_fSpeed * Step(m_Curve, deltaTime, out done);
        m_Target.transform.localRotation = Quaternion.Euler((m_RotateKind == RotateKind.Up) ? new Vector3(0.0f, angle, 0.0f) : new Vector3(0.0f, 0.0f, angle));
        if (done && m_bLoop)
        {
            m_fTime = 0.0f;
            return false;
        }
        return done;
    }
}
