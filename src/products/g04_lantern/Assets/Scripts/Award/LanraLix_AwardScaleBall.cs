/*
 * Pulses this object between scales 0.7 and 1 a given number of times, then hides it and invokes
 * the caller's callback. Each pulse is two tween stages chained by finish callbacks sent to this
 * object by name: grow, then shrink, then count.
 */
using UnityEngine;

public class LanraLix_AwardScaleBall : MonoBehaviour
{
    public delegate   void  cbFunc();
    
    private readonly float  DEF_SCALE_TIME      = 0.15f;

    private TweenScale      m_twScale;

    
    private Vector3         m_v3Big;
    private Vector3         m_v3Small;

    /// <summary>
    /// The pulses requested by play and the pulses completed. play does not reset m_iCount, so it
    /// depends on init, or on the clear at the end of the last run, having set it to 0.
    /// </summary>
    private int             m_iTimes;
    private int             m_iCount;

    public cbFunc           m_callback              = null;


    

    private void Awake()
    {
        m_v3Big     = new Vector3(1,1,1);
        m_v3Small   = new Vector3(0.7f,0.7f,1);

        m_twScale   = gameObject.GetComponent<TweenScale>();
        if (m_twScale == null)
        {
            m_twScale   = gameObject.AddComponent<TweenScale>();
        }
        m_twScale.enabled           = false;
        m_twScale.duration          = DEF_SCALE_TIME;
        m_twScale.style             = UITweener.Style.Once;
        m_twScale.eventReceiver     = gameObject;
    }

    private void Start()
    {
        base.enabled    = false;
    }


    public void init()
    {
        m_iCount            = 0;

        gameObject.SetActive( false);
        m_twScale.enabled   = false;
    }
    public void clear()
    {
        init();
    }

    /// <summary>
    /// The default three pulses, at 0.15 seconds per stage, take 3 × 0.3 = 0.9 seconds. A times of
    /// 0 or less still runs one pulse, because the check comes after the first pulse.
    /// </summary>
    public void play( cbFunc            callback    = null, 
                      int               times       = 3)
    {
        m_callback          = callback;
        m_iTimes            = times;
        gameObject.SetActive( true);

        _toBig();
    }


    private void _toBig()
    {
        m_twScale.from              = m_v3Small;
        m_twScale.value             = m_v3Small;
        m_twScale.ResetToBeginning();

        m_twScale.to                = m_v3Big;

        m_twScale.callWhenFinished  = "_toSmall";

        m_twScale.enabled           = true;
    }

    private void _toSmall()
    {
        m_twScale.from              = m_v3Big;
        m_twScale.value             = m_v3Big;
        m_twScale.ResetToBeginning();

        m_twScale.to                = m_v3Small;
        m_twScale.callWhenFinished  = "_onScaleTurnOK";

        m_twScale.enabled           = true;
    }

    private void _onScaleTurnOK()
    {
        m_iCount++;

        if (m_iTimes <= m_iCount)
        {
            // Resets before the callback runs, so the callback sees the ball hidden and may start
            // another run.
            clear();

            if (null != m_callback)
            {
                m_callback.Invoke();
            }
        }
        else
        {
            _toBig();
        }
    }

    
}
