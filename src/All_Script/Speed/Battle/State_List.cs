/*
 * Begin restarts at the first state. Run gives the frame's time only to the current state; when
 * that state finishes, the next one is begun and run in the same frame with zero time, so a chain
 * of instant steps completes in one frame. An empty list finishes on its first Run.
 */
using System.Collections.Generic;

// 依序執行加入的 State
public class State_List : State_Base
{
    List<State_Base> m_States = new List<State_Base>();
    int m_iIndex;

    public void AddState(State_Base state)
    {
        m_States.Add(state);
    }

    public override void Begin()
    {
        m_iIndex = 0;
        if (m_States.Count > 0)
        {
            m_States[0].Begin();
        }
    }

    public override bool Run(float deltaTime)
    {
        while (m_iIndex < m_States.Count && m_States[m_iIndex].Run(deltaTime))
        {
            deltaTime = 0.0f;
            if (++m_iIndex < m_States.Count)
            {
                m_States[m_iIndex].Begin();
            }
        }
        return m_iIndex >= m_States.Count;
    }
}
