// 播打鬥音效: FightGameFlow.AudioMusic[(int)kind]
public class State_Sound : State_Base
{
    /// <summary>
    /// Members must keep the order of the clip array, since inserting one shifts the clip of every
    /// later kind.
    /// </summary>
    public enum eSoundKind
    {
        FightIn,
        Normal,
        EnemyHit,
        MonkeyHit,
        Stick,
        Fire,
        Ice,
        Wind,
        ThreeWind,
        SpeiderPosison,
        LoseM,
        LoseT,
        LoseD,
        LoseP,
        LoseS,
    }

    eSoundKind m_Kind;

    public void SetInitialData(eSoundKind kind)
    {
        m_Kind = kind;
    }

    /// <summary>
    /// When FightGameFlow.Instance() returns null nothing plays; either way the inherited Run ends
    /// the step at once.
    /// </summary>
    public override void Begin()
    {
        FightGameFlow flow = FightGameFlow.Instance();
        if (flow != null)
        {
            flow.PlaySound(m_Kind);
        }
    }
}
