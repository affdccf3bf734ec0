/*
 * Shows a special prize banner. showResult picks the background and word sprites from the prize
 * id, then drops the banner in from three times its size while a glow sprite grows and fades in. A
 * coroutine fades the glow out once the fade-in ends.
 */
using System.Collections;
using UnityEngine;

public class LanraLix_AwardSplHnd : MonoBehaviour
{
    private readonly float  DEF_SHOW_TIME       = 0.2f;
    private readonly float  DEF_SHOW_EFFT_TIME  = 0.8f;

    /// <summary>
    /// Sprite name prefixes, so prize id 7 gives the word sprite awardWord7.
    /// </summary>
    private readonly string m_szBgName          = "awardBg";
    private readonly string m_szWordName        = "awardWord";


    public UISprite                     m_sptBg;
    public UISprite                     m_sptWord;
    public UISprite                     m_sptEfft;


    private TweenScale                  m_twScale;
    private Vector3                     m_v3;


    private void Awake()
    {
        if (m_sptBg == null)
        {
            Debug.LogError( "UISprite m_sptBg");
        }
        if (m_sptWord == null)
        {
            Debug.LogError( "UISprite m_sptWord");
        }
        if (m_sptEfft == null)
        {
            Debug.LogError( "UISprite m_sptEfft");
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
        m_twScale.from      = m_v3;

        m_v3.x  = 1f;
        m_v3.y  = 1f;
        // The banner always tweens from 3 to 1 in 0.2 seconds, so from and to are set once here.
        m_twScale.to        = m_v3;
    }

    private void Start()
    {
        base.enabled    = false;
    }

    /// <summary>
    /// Hides the banner, rewinds its tween and hides the glow.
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

    public void showResult(int prizeID)
    {
        // Ids below 1 show nothing.
        if (1 > prizeID)
        {
            return;
        }

        // Ids 13, 14, 15 and 17 have their own background, such as awardBg13. Every other id uses
        // plain awardBg.
        if ((13 == prizeID) ||
            (14 == prizeID) ||
            (15 == prizeID) ||
            (17 == prizeID) )
        {
            m_sptBg.spriteName      = m_szBgName + prizeID;
        }
        else
        {
            m_sptBg.spriteName      = m_szBgName;
        }

        m_sptWord.spriteName    = m_szWordName + prizeID;

        gameObject.SetActive( true);

        m_twScale.ResetToBeginning();
        m_twScale.enabled       = true;

        // Efft
        var     go  = m_sptEfft.gameObject;

        m_v3.x      = 0.3f;
        m_v3.y      = 0.3f;
        m_v3.z      = 1;
        m_sptEfft.transform.localScale      = m_v3;

        m_v3.x      = 1.2f;
        m_v3.y      = 1.2f;
        // The glow grows from 0.3 to 1.2 over 1.0 second, the same span as the 0.2-second fade-in
        // plus the 0.8-second fade-out.
        TweenScale.Begin( go, (DEF_SHOW_TIME + DEF_SHOW_EFFT_TIME), m_v3);

        m_sptEfft.alpha     = 0;
        TweenAlpha.Begin( go, DEF_SHOW_TIME, 1f);

        StartCoroutine(_delayToDoEfft());
    }

    private IEnumerator _delayToDoEfft()
    {
        // Starts the fade-out once the fade-in has had its 0.2 seconds.
        yield return new WaitForSeconds(DEF_SHOW_TIME);

        TweenAlpha.Begin( m_sptEfft.gameObject, DEF_SHOW_EFFT_TIME, 0f);

        StopCoroutine(_delayToDoEfft());
    }
}
