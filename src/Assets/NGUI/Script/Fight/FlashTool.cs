/*
 * Fades the UISprite's alpha along m_Curve while playing and starts over each time the curve drops
 * to zero or below. SetStopTime adds an automatic Stop after a set number of playing seconds;
 * without it, m_StopTime stays at -1 and the flash runs until Stop is called.
 */
using UnityEngine;

public class FlashTool : ControlToolBase
{
    private UISprite m_UISprite;
    private float m_CountTime;
    private bool m_bPlay;
    public AnimationCurve m_Curve;
    
    // Use this for initialization
    void Start()
    {
        m_UISprite = this.GetComponent<UISprite>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_bPlay)
        {
            return;
        }

        if (m_UISprite != null)
        {
            m_CountTime = m_CountTime + Time.deltaTime;
            float curve_y = m_Curve.Evaluate(m_CountTime);
            if (curve_y > 0.0f)
            {
                m_UISprite.alpha = curve_y;
            }
            else
            {
                m_UISprite.alpha = 0.0f;
                m_CountTime = 0.0f;
                // m_bLoop is never set to false in this class, so playing continues after each
                // cycle.
                m_bPlay = m_bLoop;
            }
        }
        
        // The stop timer advances only while playing, because the early return above skips it
        // otherwise. Example: SetStopTime(2) stops the flash after 2 s of play.
        if (m_StopTime != -1.0f)
        {
            m_StopCountTime = m_StopCountTime + Time.deltaTime;
            if (m_StopCountTime > m_StopTime)
            {
                Stop();
            }
        }
    }

    public override void Play()
    {
        m_CountTime = 0.0f;
        m_StopCountTime = 0.0f;
        m_bPlay = true;
    }

    public override bool IsPlay()
    {
        return m_bPlay;
    }

    public override void Stop()
    {
        m_CountTime = 0.0f;
        m_StopCountTime = 0.0f;
        if (m_UISprite != null)
        {
            m_UISprite.alpha = 0.0f;
        }
        m_bPlay = false;
    }
    
    
    private bool m_bLoop = true;
    private float m_StopTime = -1.0f;
    private float m_StopCountTime;
    public void SetStopTime(float fTime)
    {
        m_bLoop = true;
        // The stop time survives Stop, so every later Play also ends after the same duration.
        m_StopTime = fTime;
    }
}
