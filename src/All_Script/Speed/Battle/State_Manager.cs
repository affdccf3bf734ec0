/*
 * AddState queues steps, and NewGame begins the first and starts playing; an empty list leaves it
 * stopped. Each Update runs the current step with the frame time, and every finished step is
 * followed in the same frame by the next, begun and run with zero time. After the last step
 * ClearAllGameFlow empties the list and stops, so IsPlay turns false and a new flow must be added
 * before NewGame.
 */
using UnityEngine;
using System.Collections.Generic;

// 依序執行加入的 State, 全部做完後清空
public class State_Manager : MonoBehaviour
{
    public List<State_Base> Game_Flow = new List<State_Base>();
    int m_iIndex;
    bool m_bPlay;

    public void AddState(State_Base state)
    {
        Game_Flow.Add(state);
    }

    public void NewGame()
    {
        m_iIndex = 0;
        m_bPlay = Game_Flow.Count > 0;
        if (m_bPlay)
        {
            Game_Flow[0].Begin();
        }
    }

    public bool IsPlay()
    {
        return m_bPlay;
    }

    public void ClearAllGameFlow()
    {
        Game_Flow.Clear();
        m_bPlay = false;
    }

    void Update()
    {
        float deltaTime = Time.deltaTime;
        while (m_bPlay && Game_Flow[m_iIndex].Run(deltaTime))
        {
            deltaTime = 0.0f;
            if (++m_iIndex < Game_Flow.Count)
            {
                Game_Flow[m_iIndex].Begin();
            }
            else
            {
                ClearAllGameFlow();
            }
        }
    }
}
