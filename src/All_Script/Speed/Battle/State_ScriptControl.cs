// 啟動或停止一個特效 script
public class State_ScriptControl : State_Base
{
    public enum WorkKind
    {
        Play,
        Stop,
    }

    ControlToolBase m_Script;
    WorkKind m_Kind;

    public void SetInititalData(ControlToolBase script, WorkKind kind)
    {
        m_Script = script;
        m_Kind = kind;
    }

    /// <summary>
    /// Play or Stop is called once, when the step begins, and the inherited Run ends the step in
    /// the same frame without waiting for the effect.
    /// </summary>
    public override void Begin()
    {
        if (m_Kind == WorkKind.Play)
        {
            m_Script.Play();
        }
        else
        {
            m_Script.Stop();
        }
    }
}
