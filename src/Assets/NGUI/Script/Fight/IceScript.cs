/*
 * Play resets the time and shrinks x and y to zero; while playing, each Update sets a uniform
 * scale of the elapsed time divided by 0.5 s, clamped to 1, so 0.25 s gives 0.5. At 1 it clears
 * the flag, so IsPlay turns false and the scale stays at 1; Stop freezes the current scale.
 */
using UnityEngine;

// 冰凍特效: 從無長到原本大小後停住
public class IceScript : ControlToolBase
{
    private readonly float DEF_GROW_TIME = 0.5f;
    private float m_CountTime;
    private bool m_bPlay;

    void Update()
    {
        if (!m_bPlay)
        {
            return;
        }
        m_CountTime = m_CountTime + Time.deltaTime;
        float scale = Mathf.Clamp01(m_CountTime / DEF_GROW_TIME);
        transform.localScale = new Vector3(scale, scale, 1.0f);
        m_bPlay = scale < 1.0f;
    }

    public override void Play()
    {
        m_CountTime = 0.0f;
        transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
        m_bPlay = true;
    }

    public override void Stop()
    {
        m_bPlay = false;
    }

    public override bool IsPlay()
    {
        return m_bPlay;
    }
}
