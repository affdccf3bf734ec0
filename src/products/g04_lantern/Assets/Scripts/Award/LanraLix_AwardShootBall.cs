/*
 * Flies this object from its local origin to a set destination while it grows, then shrinks it and
 * hides it before invoking the caller's callback. The Destination setter also turns the object to
 * face its path, and it must run after Awake, which creates the position tween. Stages are chained
 * by finish callbacks sent to this object by name.
 */
using System;
using UnityEngine;

public class LanraLix_AwardShootBall : MonoBehaviour
{
    public delegate   void  cbFunc();
    
    private readonly float  DEF_SHOOT_TIME      = 0.3f;
    private readonly float  DEF_SCALE_TIME      = 0.13f;

    private TweenScale      m_twScale;
    private TweenPosition   m_twPosition;

    private Vector3         m_v3;

    public cbFunc           m_callback          = null;



    /// <summary>
    /// Sets the end point of the flight and a z rotation of 90 minus the path angle in degrees,
    /// with y flipped. From (0,0), a destination of (100,0) gives 90, (0,-100) gives 0 and (0,100)
    /// gives 180.
    /// </summary>
    public Vector3          Destination
    {
        set
        {
            if (m_twPosition != null)
            {
                m_twPosition.to = value;

                double  posDy   = m_twPosition.from.y - value.y;
                double  posDx   = value.x - m_twPosition.from.x;

                m_v3.x = 0;
                m_v3.y = 0;
                m_v3.z = 90 - (float)(Math.Atan2(posDy, posDx) * 180d / Math.PI);
                transform.localEulerAngles = m_v3;
            }
            else
            {
                Debug.LogError( "TweenPositoin is null");
            }
        }
    }


    private void Awake()
    {
        m_v3        = new Vector3();

        m_twScale   = gameObject.GetComponent<TweenScale>();
        if (m_twScale == null)
        {
            m_twScale   = gameObject.AddComponent<TweenScale>();
        }
        m_twScale.enabled           = false;
        m_twScale.duration          = DEF_SCALE_TIME;
        m_twScale.style             = UITweener.Style.Once;
        m_twScale.eventReceiver     = gameObject;


        m_twPosition    = gameObject.GetComponent<TweenPosition>();
        if (m_twPosition == null)
        {
            m_twPosition    = gameObject.AddComponent<TweenPosition>();
        }
        m_twPosition.enabled        = false;
        m_twPosition.duration       = DEF_SHOOT_TIME;
        m_twPosition.style          = UITweener.Style.Once;

        m_v3.x  = 0f;
        m_v3.y  = 0f;
        m_v3.z  = 0f;
        // from and to both start at zero, which shootBall treats as no destination set.
        m_twPosition.from           = m_v3;
        m_twPosition.to             = m_v3;
        m_twPosition.eventReceiver  = gameObject;
        m_twPosition.callWhenFinished   = "_onPositionOK";
    }

    private void Start()
    {
        base.enabled    = false;
    }

    public void init()
    {
        gameObject.SetActive( false);

        m_twScale.enabled       = false;
        m_twPosition.enabled    = false;        
    }
    public void clear()
    {
        init();
    }

    public void shootBall( cbFunc callback   = null)
    {
        // Refuses to shoot while the destination equals the start, which holds until Destination
        // sets a different point.
        if (m_twPosition.from == m_twPosition.to)
        {
            Debug.LogError("光球終點位置還沒有設定!!");
            return;
        }
        m_callback      = callback;

        m_v3.x  = 0.5f;
        m_v3.y  = 0.5f;
        m_v3.z  = 0f;
        m_twScale.from              = m_v3;
        m_twScale.value             = m_v3;
        m_twScale.ResetToBeginning();

        m_v3.x  = 0.9f;
        m_v3.y  = 0.9f;
        m_twScale.to                = m_v3;

        // Clears the name left over from the shrink stage, so finishing this grow calls nothing;
        // the end of the flight drives the next stage.
        m_twScale.callWhenFinished  = string.Empty;
        m_twScale.enabled           = true;


        m_twPosition.ResetToBeginning();
        // The 0.13-second grow from 0.5 to 0.9 runs inside the 0.3-second flight.
        m_twPosition.enabled    = true;

        gameObject.SetActive( true);
    }

    /// <summary>
    /// On arrival, the ball shrinks from 0.9 to 0.1 in 0.13 seconds, then _onFinish runs.
    /// </summary>
    private void _onPositionOK()
    {
        m_v3.x  = 0.9f;
        m_v3.y  = 0.9f;
        m_v3.z  = 0f;
        m_twScale.from              = m_v3;
        m_twScale.value             = m_v3;
        m_twScale.ResetToBeginning();

        m_v3.x  = 0.1f;
        m_v3.y  = 0.1f;
        m_twScale.to                = m_v3;

        m_twScale.callWhenFinished  = "_onFinish";
        m_twScale.enabled           = true;
    }

    private void _onFinish()
    {
        // The ball is hidden and reset before the callback runs.
        clear();

        if (null != m_callback)
        {
            m_callback.Invoke();
        }
    }
}
