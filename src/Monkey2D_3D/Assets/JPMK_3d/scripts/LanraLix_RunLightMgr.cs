/*
 * Moves a lit head with a fading tail around a ring of lights, as a plain class whose owner must
 * call update every frame. The status runs NONE, START, LOOP, STOPPING, END and back to NONE. Each
 * step happens once the wall-clock time since the last step reaches that step's interval: first
 * from the start table, then m_fRunSpeed repeatedly, then the end table. StopSpin arms the stop so
 * that the stopping steps end with the head on endIndex. END records that index, and recorded
 * lights stay at level 0 until clear. The Pre callbacks fire on each step, the others on phase
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanraLix_RunLightMgr
{
    public enum Status
    {
        NONE = 0,
        START,      // 開始階段, 如果StartSpeed沒有設定, 則略過
        LOOP,       // 不斷循環階段, 呼叫StopSpin(),等到最後一顆燈

        STOPPING,   // 停止階段, 如果EndSpeed沒有設定, 則立即停止
        END,        // 停止後
    }
    public delegate void cbFunc();

    public Status m_sStu;
    public List<float> m_vecfStartSpeed;
    public float m_fRunSpeed;
    public List<float> m_vecfEndSpeed;

    private List<LanraLix_LightHnd> m_vecLight;
    private List<float> m_vecTail;
    private int m_iCurrTailLen;
    private int m_iLightIndex;
    private int m_iEndIndex;
    private int m_iEndStartIndex;
    private bool m_bDoStop;
    
    private long m_lBefTime;
    private int m_iSpeedIndex;
    private List<int> m_vecRes;

    #region Control Callback
    public cbFunc m_cbStart;
    public cbFunc m_cbLoop;
    public cbFunc m_cbStop;
    public cbFunc m_cbFinish;

    #region For Merry MoveSpeed True Light Control
    public cbFunc m_cbPreStart; // 這些cbFunc是給瑪莉用來轉換背光用的
    public cbFunc m_cbPreLoop;
    public cbFunc m_cbPreStop;
    public cbFunc m_cbPreMove;
    #endregion
    #endregion
    
    #region public function
    public LanraLix_RunLightMgr(List<LanraLix_LightHnd> vecLight, int tailLen = 10, int minRound = 1)
    {
        m_vecLight = vecLight;
        m_vecTail = new List<float>();
        // Tail levels start at 1.0; _setTail overwrites only the first m_iCurrTailLen entries on
        // each step.
        for (int i = 0; i < tailLen; i++)
        {
            m_vecTail.Add(1.0f);
        }
        m_vecRes = new List<int>();
    }
    
    public void update()
    {
        switch (m_sStu)
        {
            case Status.START:      _onStart();     break;
            case Status.LOOP:       _onLoop();      break;
            case Status.STOPPING:   _onStopping();  break;
            case Status.END:        _onEnd();       break;
            default: break;
        }
    }
    
    public void clear()
    {
        m_vecRes.Clear();
    }
    #endregion

    #region Status callback
    void _onStart()
    {
        // There is one step per start-table entry; an empty table moves to LOOP on the first
        // update.
        if (m_iSpeedIndex < m_vecfStartSpeed.Count)
        {
            long lCurrTime = System.DateTime.Now.Ticks;
            if (_chkMoveTime(m_vecfStartSpeed[m_iSpeedIndex]))
            {
                _setTail();
                _showLight();

                int iMax = m_vecTail.Count;
                // The tail grows by one light per step, capped at the table size (10 by default).
                m_iCurrTailLen = (m_iCurrTailLen + 1 < iMax) ? m_iCurrTailLen + 1 : iMax;
                m_iSpeedIndex++;

                if (m_cbPreStart != null) m_cbPreStart();
                if (m_cbPreMove != null) m_cbPreMove();
            }
        }
        else
        {
            m_sStu = Status.LOOP;
            // Reset here so the stopping phase reads the end table from its first entry.
            m_iSpeedIndex = 0;
            
            if (m_cbLoop != null) m_cbLoop();
        }
    }
    void _onLoop()
    {
        // m_iLightIndex is the light the next step will light, so stopping begins when that next
        // light is the precomputed start of the stopping run.
        if (m_bDoStop && m_iLightIndex == m_iEndStartIndex)
        {
            int iMax = m_vecTail.Count;
            // The tail length for the stop is 60% of the end table, at least 1. For example, 5
            // entries gives 3, which then shrinks by one per step.
            m_iCurrTailLen = (int)(m_vecfEndSpeed.Count * 0.6f);
            if (m_iCurrTailLen < 1) m_iCurrTailLen = 1;
            
            m_sStu = Status.STOPPING;
            if (m_cbStop != null) m_cbStop();
        }
        else
        {
            long lCurrTime = System.DateTime.Now.Ticks;
            if (_chkMoveTime(m_fRunSpeed))
            {
                _setTail();
                _showLight();

                int iMax = m_vecTail.Count;
                m_iCurrTailLen = (m_iCurrTailLen + 1 < iMax) ? m_iCurrTailLen + 1 : iMax;
                
                if (m_cbPreLoop != null) m_cbPreLoop();
                if (m_cbPreMove != null) m_cbPreMove();
            }
        }
    }
    void _onStopping()
    {
        if (m_iSpeedIndex < m_vecfEndSpeed.Count)
        {
            long lCurrTime = System.DateTime.Now.Ticks;
            if (_chkMoveTime(m_vecfEndSpeed[m_iSpeedIndex]))
            {
                _setTail();
                _showLight();

                if (m_iCurrTailLen > 1)
                    m_iCurrTailLen--;

                m_iSpeedIndex++;

                if (m_cbPreStop != null) m_cbPreStop();
                if (m_cbPreMove != null) m_cbPreMove();
            }
        }
        else
        {
            // END is handled on the next update.
            m_sStu = Status.END;
            m_iSpeedIndex = 0;

        }
    }
    void _onEnd()
    {
        m_sStu = Status.NONE;
        m_vecRes.Add(m_iEndIndex);

        if (m_cbFinish != null)
            m_cbFinish();
    }
    #endregion
    
    // public --------------------------------------------
    public void StartSpin(int startIndex)
    {
        int iMax = m_vecLight.Count;

        if (startIndex < iMax && m_sStu == Status.NONE)
        {
            m_iLightIndex = startIndex;
            // The start light is set to level 0 at once, and m_lBefTime is reset so the first step
            // waits the first interval.
            m_vecLight[startIndex].setLightLv(0.0f);

            m_lBefTime = System.DateTime.Now.Ticks;

            m_iSpeedIndex = 0;
            m_iCurrTailLen = 1;

            m_bDoStop = false;

            m_sStu = Status.START;
            if (m_cbStart != null) m_cbStart();
        }
    }
    public void StopSpin(int endIndex)
    {
        if (m_sStu == Status.NONE) return;

        int iMax = m_vecLight.Count;

        if (endIndex < iMax)
        {
            m_iEndIndex = endIndex;
            // The stopping run lights as many lights as the end table has entries, ending on
            // endIndex. For example, 24 lights, 5 entries and endIndex 2 give 2 − 5 + 1 = −2,
            // wrapped to 22, so the steps light 22, 23, 0, 1, 2.
            m_iEndStartIndex = endIndex - m_vecfEndSpeed.Count + 1;
            if (m_iEndStartIndex < 0) m_iEndStartIndex += iMax;

            m_bDoStop = true;
        }
        else
        {
            Debug.LogError("stopIndex Err!");
        }
    }
    
    #region Private function
    private bool _chkMoveTime(float time)
    {
        long lCurrTime = System.DateTime.Now.Ticks;
        // Ticks are 100 ns, so multiplying by 1e-7 turns them into seconds. This clock ignores
        // Time.timeScale, and at most one step runs per update call.
        if ((lCurrTime - m_lBefTime) * 1e-7 >= (double)time)
        {
            m_lBefTime = lCurrTime;
            return true;
        }
        return false;
    }
    private void _setTail()
    {
        float fLight = 0.0f;

        // Writes 0.0 at the newest slot and 0.1 more for each older slot. For example, length 3
        // gives tail[2] = 0, tail[1] = 0.1, tail[0] = 0.2.
        for (int i = m_iCurrTailLen - 1; i >= 0; i--)
        {
            m_vecTail[i] = fLight;
            fLight += 0.1f;
        }
    }
    private void _showLight()
    {
        int iMax = m_vecLight.Count;
        int iMax2 = m_vecLight.Count;
        // The first tail light, wrapped around the ring. For example, head 1, length 4 and 24
        // lights give −2 → 22, so lights 22, 23, 0, 1 take tail[0..3] and the head gets 0.
        int iTail = m_iLightIndex - m_iCurrTailLen + 1;
        iTail = (iTail < 0) ? iTail + iMax2 : iTail;
        float fLight = 1.0f;
        
        for (int i = 0; i < iMax; i++)
        {
            if (!m_vecRes.Contains(i))
            {
                fLight = 1.0f;
                if (m_iLightIndex > iTail)
                {
                    if (i <= m_iLightIndex && i >= iTail)
                    {
                        fLight = m_vecTail[i - iTail];
                    }
                }
                if (m_iLightIndex < iTail)
                {
                    if ((i <= m_iLightIndex && i < iTail) || (i > m_iLightIndex && i >= iTail))
                    {
                        if (i <= m_iLightIndex && i < iTail)
                        {
                            fLight = m_vecTail[i + iMax2 - iTail];
                        }
                        if (i > m_iLightIndex && i >= iTail)
                        {
                            fLight = m_vecTail[i - iTail];
                        }
                    }
                }
                // With tail length 1, only the head changes, to level 0; every other light gets
                // 1.0.
                if (m_iLightIndex == iTail)
                {
                    if (i == m_iLightIndex)
                    {
                        fLight = 0.0f;
                    }
                }
            }
            else
            {
                // Recorded stop positions are held at level 0 whatever the tail does.
                fLight = 0.0f;
            }

            m_vecLight[i].setLightLv(fLight);
        }
            
        m_iLightIndex++;
        if (m_iLightIndex >= iMax2)
        {
            m_iLightIndex -= iMax2;
        }
    }
    #endregion
    
}
