/*
 * Scrolls a UITexture's horizontal UV offset by a fixed amount on every physics step, wrapping it
 * so it stays above zero, to make the background move. Enabling or disabling the component starts
 * or stops the scroll, and chgSpeed switches between the normal and fast per-second rates.
 */
using UnityEngine;

public class LanraLix_BackgroundHnd : MonoBehaviour {

    public UITexture    m_textureBg;

    private float   m_fSpeed;
    private float   m_fDX;
    private Rect    m_rect;

    public float m_fNormalSpeed = 0.02f;
    public float m_fFastSpeed = 0.12f;
    private readonly float m_fRectW = 0.577f;

    void Awake()
    {
        m_fDX = 1.0f - m_fRectW;
        m_rect = m_textureBg.uvRect;

        // The per-second rate times the physics step gives the shift per step. For example, 0.02 ×
        // a 0.02 s step = 0.0004 UV units on each FixedUpdate.
        m_fSpeed = m_fNormalSpeed * Time.fixedDeltaTime;
    }
    void Update()
    {

    }

    void FixedUpdate()
    {
        m_fDX -= m_fSpeed;
        if (m_fDX <= 0)
        {
            m_fDX += 1.0f;
        }
        m_rect.x = m_fDX;
        m_textureBg.uvRect = m_rect;
    }
    
    public void init()
    {
        this.enabled = false;
        m_fSpeed = m_fNormalSpeed * Time.fixedDeltaTime;
    }
    public void clear()
    {
        init();
    }
    public void chgSpeed(bool bFast)
    {
        m_fSpeed = (bFast ? m_fFastSpeed : m_fNormalSpeed) * Time.fixedDeltaTime;
    }
    public void play()
    {
        this.enabled = true;
    }
    public void play(bool bFast)
    {
        chgSpeed(bFast);
        this.enabled = true;
    }
    public void Stop()
    {
        this.enabled = false;
    }
}
