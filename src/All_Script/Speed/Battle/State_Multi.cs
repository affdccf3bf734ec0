/*
 * Begin copies the added states into a running list and begins all of them. Each Run gives every
 * running state the same time and drops those that return true, so a finished state is not run
 * again; an empty list finishes on its first Run.
 */
using System.Collections.Generic;

// 同時執行加入的 State, 全部做完才算做完
public class State_Multi : State_Base
{
    List<State_Base> m_States = new List<State_Base>();
    List<State_Base> m_Running = new List<State_Base>();

    public void AddState(State_Base state)
    {
        m_States.Add(state);
    }

    public override void Begin()
    {
        m_Running = new List<State_Base>(m_States);
        m_Running.ForEach(s => s.Begin());
    }

    public override bool Run(float deltaTime)
    {
        m_Running.RemoveAll(s => s.Run(deltaTime));
        return m_Running.Count == 0;
    }
}
