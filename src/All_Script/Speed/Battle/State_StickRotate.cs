/*
 * Begin resets the clock and reads the panel's current z angle. Each Run sets the rotation to that
 * angle plus the curve value around z only, dropping any x or y rotation: a start of 30 and a
 * value of 90 give 120. The step ends at the curve's last key.
 */
using UnityEngine;

// 揮棍: StickPanel 從目前角度再轉曲線值(度)
public class State_StickRotate : State_Base
{
    GameObject m_StickPanel;
    AnimationCurve m_Curve;
    float m_fStartAngle;

    public void SetInitialData(GameObject stickPanel, AnimationCurve curve)
    {
        m_StickPanel = stickPanel;
        m_Curve = curve;
    }

    public override void Begin()
    {
        base.Begin();
        m_fStartAngle = m_StickPanel.transform.localEulerAngles.z;
    }

    public override bool Run(float deltaTime)
    {
        bool done;
        float angle = m_fStartAngle + Step(m_Curve, deltaTime, out done);
        m_StickPanel.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, angle));
        return done;
    }
}
