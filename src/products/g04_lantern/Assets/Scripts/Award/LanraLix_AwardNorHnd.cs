/*
 * Shows a normal prize card. showResult fills the background, figure, frame and both odds labels
 * from a prize item, then drops the card in from three times its size. Meanwhile a glow sprite
 * grows, fades in and fades out, and a short coroutine starts the fade-out so that it follows the
 * fade-in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LanraLix_AwardNorHnd : MonoBehaviour
{
    private readonly float                  DEF_SHOW_TIME       = 0.2f;
    private readonly float                  DEF_SHOW_EFFT_TIME  = 0.8f;

    private readonly List<string>           m_vecBgName;                // R G Y
    private readonly List<string>           m_vecPlName;                // M B M B

    private readonly string                 m_szFrameName       = "awardFrame";

    public UISprite                         m_sptBg;
    public UISprite                         m_sptPeople;
    public UISprite                         m_sptFrame;
    public UILabel                          m_txtUp;
    public UILabel                          m_txtDown;
    public UISprite                         m_sptEfft;


    private TweenScale                      m_twScale;
    private Vector3                         m_v3;


    /// <summary>
    /// Fills the readonly lookup lists once per instance. Colors 1, 2 and 3 map to BgRed, BgGreen
    /// and BgYellow, and people 1 to 4 map to Monkey, Boy, Monk and Bull; entry 0 of each list is
    /// empty.
    /// </summary>
    public LanraLix_AwardNorHnd() : base()
    {
        m_vecBgName     = new List<string>();
        m_vecBgName.Add( string.Empty );
        m_vecBgName.Add( "BgRed" );
        m_vecBgName.Add( "BgGreen" );
        m_vecBgName.Add( "BgYellow" );

        m_vecPlName     = new List<string>();
        m_vecPlName.Add( string.Empty );
        m_vecPlName.Add( "Monkey" );
        m_vecPlName.Add( "Boy" );
        m_vecPlName.Add( "Monk" );
        m_vecPlName.Add( "Bull" );
    }



    private void Awake()
    {
        if (m_sptBg == null)
        {
            Debug.LogError( "UISprite m_sptBg" );
        }

        if (m_sptPeople == null)
        {
            Debug.LogError( "UISprite m_sptPeople" );
        }

        if (m_sptFrame == null)
        {
            Debug.LogError( "UISprite m_sptFrame" );
        }

        if (m_txtUp == null)
        {
            Debug.LogError( "UILabel m_txtUp" );
        }

        if (m_txtDown == null)
        {
            Debug.LogError( "UILabel m_txtDown" );
        }

        if (m_sptEfft == null)
        {
            Debug.LogError( "UISprite m_sptEfft" );
        }

        m_v3            = new Vector3();

        m_twScale       = gameObject.GetComponent<TweenScale>();
        if (m_twScale == null)
        {
            m_twScale   = gameObject.AddComponent<TweenScale>();
        }
        m_twScale.enabled       = false;
        m_twScale.duration      = DEF_SHOW_TIME;
        m_twScale.style         = UITweener.Style.Once;

        m_v3.x  = 3f;
        m_v3.y  = 3f;
        m_v3.z  = 1f;
        // The card always tweens from 3 to 1 in 0.2 seconds, so only Awake sets from and to.
        m_twScale.from      = m_v3;

        m_v3.x  = 1f;
        m_v3.y  = 1f;
        m_twScale.to        = m_v3;
    }


    private void Start()
    {
        base.enabled    = false;
    }

    /// <summary>
    /// Hides the card, rewinds its scale tween and makes the glow transparent, so the next
    /// showResult starts from hidden.
    /// </summary>
    public void init()
    {
        gameObject.SetActive(false);
        m_twScale.enabled   = false;
        m_twScale.ResetToBeginning();
        m_sptEfft.alpha     = 0f;
    }
    public void clear()
    {
        init();
        StopCoroutine(_delayToDoEfft());
    }

    public void showResult(iG04_PrizeItem prizeItem)
    {
        int     colorType   = (int)prizeItem.m_cSymbolColor;
        // The odds as text, shown on both labels.
        string  iOdds       = prizeItem.m_iOdds + string.Empty;

        // A color or people value outside the list range throws ArgumentOutOfRangeException from
        // the list indexer. The frame name appends the raw color, so color 2 gives awardFrame2.
        m_sptBg.spriteName       = m_vecBgName[colorType];
        m_sptPeople.spriteName   = m_vecPlName[(int)prizeItem.m_cSymbolPeople];
        m_sptFrame.spriteName    = m_szFrameName + colorType;
        m_txtUp.text        = iOdds;
        m_txtDown.text      = iOdds;

        gameObject.SetActive(true);

        m_twScale.ResetToBeginning();
        m_twScale.enabled   = true;

        // Efft
        var     go  = m_sptEfft.gameObject;

        m_v3.x      = 0.3f;
        m_v3.y      = 0.3f;
        m_v3.z      = 1;
        m_sptEfft.transform.localScale      = m_v3;

        m_v3.x      = 1.2f;
        m_v3.y      = 1.2f;
        // The glow grows from 0.3 to 1.2 over 0.2 + 0.8 = 1.0 second, which matches the 0.2-second
        // fade-in plus the 0.8-second fade-out, so it is fully faded just as it stops growing.
        TweenScale.Begin( go, (DEF_SHOW_TIME + DEF_SHOW_EFFT_TIME), m_v3);

        m_sptEfft.alpha     = 0;
        TweenAlpha.Begin( go, DEF_SHOW_TIME, 1f);

        StartCoroutine(_delayToDoEfft());
    }

    private IEnumerator _delayToDoEfft()
    {
        // Waits out the 0.2-second fade-in before starting the 0.8-second fade-out.
        yield return new WaitForSeconds(DEF_SHOW_TIME);

        TweenAlpha.Begin( m_sptEfft.gameObject, DEF_SHOW_EFFT_TIME, 0f);

        StopCoroutine(_delayToDoEfft());
    }
}
