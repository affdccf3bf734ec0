// 等 m_SetTime 秒
public class State_WaitTime : State_Base
{
    public float m_SetTime;

    /// <summary>
    /// The time is counted directly, so an m_SetTime of 0 or less finishes on the first Run.
    /// </summary>
    public override bool Run(float deltaTime)
    {
        m_fTime += deltaTime;
        return m_fTime >= m_SetTime;
    }
}
