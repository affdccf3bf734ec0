/*
 * Plays a full-screen award banner. showAward picks the word sprite and voice clip for a prize id,
 * then runs a chain of tween stages on the word sprite while a background sprite animation plays.
 * Each stage is started by the previous stage's finish callback, which is named by string and sent
 * to this object, so the order is grow, pulse up, pulse down, then two full turns. After the last
 * turn the background is hidden, and a coroutine waits before invoking the stored callback and
 * resetting everything through clear. The scratch vector m_v3 is a struct, so each assignment to a
 * tween's from or to copies it, and later edits do not leak into that tween.
 */
using System.Collections;
using UnityEngine;

public class LanraLix_AwardFullScrHnd : MonoBehaviour
{
    public delegate   void  cbFunc();
    
    /// <summary>
    /// Stage lengths in seconds. A full run lasts 1 + 0.2 + 0.2 + 2 × 1.8 + 0.5 = 5.5 seconds
    /// before the callback fires.
    /// </summary>
    private readonly float  DEF_WORD_BIG_TIME       = 1f;
    private readonly float  DEF_WORD_SCALE_TIME     = 0.2f;
    private readonly float  DEF_WORD_ROTATE_TIME    = 1.8f;
    private readonly float  DEF_DELAY_TO_FINISH     = 0.5f;

    /// <summary>
    /// Number of full turns before finishing; _onRotateOK counts against it.
    /// </summary>
    private readonly int    m_iRotateTimes          = 2;
    /// <summary>
    /// Prefix of the word sprite name, so prize id 9 gives "AwardWord_9".
    /// </summary>
    private readonly string m_szWordName            = "AwardWord_";


    public UISprite                     m_sptWord;
    public iG_UISpriteAnimation         m_aniBg;
    
    private TweenScale                  m_twScale;
    private TweenRotation               m_twRotation;

    private Vector3                     m_v3;

    /// <summary>
    /// Turns completed in the current run. _onScaleOK resets it to 0 before the first turn.
    /// </summary>
    private int                         m_iCount;
    /// <summary>
    /// The pending closing coroutine, kept so that init and showAward can stop it before it invokes
    /// a stale callback.
    /// </summary>
    private IEnumerator                 m_delay = null;

    public cbFunc                       m_callback = null;



    private void Awake()
    {
        if (m_sptWord == null)
        {
            Debug.LogError( "UISprite m_sptWord null" );
        }

        if (m_aniBg == null)
        {
            Debug.LogError( "iG_UISpriteAnimation m_aniBg null" );
        }

        m_v3 = new Vector3();

        var go  = m_sptWord.gameObject;

        m_twScale   = go.GetComponent<TweenScale>();
        if (m_twScale == null)
        {
            m_twScale               = go.AddComponent<TweenScale>(); 
        }
        m_twScale.enabled           = false;
        m_twScale.style             = UITweener.Style.Once;
        // The finish callbacks are looked up by name on this object. Renaming _onToBigOK,
        // _onScaleBigOK, _onScaleOK or _onRotateOK breaks the chain with no compile error.
        m_twScale.eventReceiver     = gameObject;

        m_twRotation    = go.GetComponent<TweenRotation>();
        if (m_twRotation == null)
        {
            m_twRotation            = go.AddComponent<TweenRotation>();
        }
        m_twRotation.enabled        = false;
        m_twRotation.style          = UITweener.Style.Once;
        m_twRotation.duration       = DEF_WORD_ROTATE_TIME;


        m_v3.x  = 0;
        m_v3.y  = 0;
        m_v3.z  = 0;
        m_twRotation.from       = m_v3;

        // One full turn from 0 to -360 degrees around z. The same from and to are reused for every
        // turn.
        m_v3.z  = -360;
        m_twRotation.to         = m_v3;
        m_twRotation.eventReceiver  = gameObject;
        m_twRotation.callWhenFinished   = "_onRotateOK";
    }

    private void Start()
    {
        base.enabled            = false;
    }

    /// <summary>
    /// Hides both sprites and stops both tweens, the background animation and any pending closing
    /// delay, so the handler is ready for showAward.
    /// </summary>
    public void init()
    {
        m_sptWord.gameObject.SetActive(false);
        m_aniBg.gameObject.SetActive(false);

        m_aniBg.enabled             = false;
        m_twScale.enabled           = false;
        m_twRotation.enabled        = false;

        if (m_delay != null)
        {
            StopCoroutine(m_delay);
            m_delay = null;
        }
    }

    public void clear()
    {
        init();
    }

    public void showAward(int prizeID,
                          cbFunc callback = null)
    {
        // Calls are ignored while either tween is running, so a second award cannot restart a
        // sequence in progress, and the running sequence keeps its callback.
        if ((true == m_twScale.enabled) ||
            (true == m_twRotation.enabled))
        {
            return;
        }

        m_callback      = callback;

        // A call made during the closing delay reaches this point. Stopping the coroutine here
        // means the previous callback is never invoked.
        if (m_delay != null)
        {
            StopCoroutine(m_delay);
            m_delay = null;
        }

        m_sptWord.spriteName    = m_szWordName + prizeID;

        m_v3.x  = 0.3f;
        m_v3.y  = 0.3f;
        m_v3.z  = 1;
        m_twScale.from          = m_v3;
        // Setting value as well as from puts the sprite at 0.3 at once, so the first frame does
        // not show the scale left over from the last run.
        m_twScale.value         = m_v3;
        m_twScale.ResetToBeginning();

        m_v3.x  = 1;
        m_v3.y  = 1;
        m_twScale.to            = m_v3;

        m_twScale.duration          = DEF_WORD_BIG_TIME;
        // The sprite grows from 0.3 to 1 over one second, then _onToBigOK continues the chain.
        m_twScale.callWhenFinished  = "_onToBigOK";

        m_twScale.enabled       = true;

        m_sptWord.gameObject.SetActive(true);

        m_aniBg.ResetToBeginning();
        m_aniBg.enabled         = true;
        m_aniBg.gameObject.SetActive(true);

        // Plays the prize's voice clip and the shared award sound together. _getVoiceClip returns
        // null for ids outside 1 to 17.
        LanraLix_GlobalResource.Instance.SndMgr.Play( _getVoiceClip(prizeID),
                                                  false, -1f);
        LanraLix_GlobalResource.Instance.SndMgr.Play( LanraLix_GlobalResource.Instance.SndMgr.NOR_SE_AWARD_BIG, 
                                                  false, -1f);
    }

    /// <summary>
    /// Second stage: pulse from 1 to 1.2 in 0.2 seconds.
    /// </summary>
    private void _onToBigOK()
    {
        m_v3.x  = 1;
        m_v3.y  = 1;
        m_v3.z  = 1;
        m_twScale.from          = m_v3;
        m_twScale.value         = m_v3;
        m_twScale.ResetToBeginning();

        m_v3.x  = 1.2f;
        m_v3.y  = 1.2f;
        m_twScale.to            = m_v3;

        m_twScale.duration          = DEF_WORD_SCALE_TIME;
        m_twScale.callWhenFinished  = "_onScaleBigOK";

        m_twScale.enabled       = true;
    }

    /// <summary>
    /// Third stage: return from 1.2 to 1 in 0.2 seconds, ending at resting size before the turns
    /// start.
    /// </summary>
    private void _onScaleBigOK()
    {
        m_v3.x  = 1.2f;
        m_v3.y  = 1.2f;
        m_v3.z  = 1f;
        m_twScale.from          = m_v3;
        m_twScale.value         = m_v3;
        m_twScale.ResetToBeginning();

        m_v3.x  = 1;
        m_v3.y  = 1;
        m_twScale.to            = m_v3;

        m_twScale.duration          = DEF_WORD_SCALE_TIME;
        m_twScale.callWhenFinished  = "_onScaleOK";

        m_twScale.enabled       = true;
    }

    private void _onScaleOK()
    {
        m_iCount    = 0;
        _doRotate();
    }

    /// <summary>
    /// Restarts the rotation tween from 0 degrees; when it finishes it calls _onRotateOK.
    /// </summary>
    private void _doRotate()
    {
        m_twRotation.ResetToBeginning();
        m_twRotation.enabled    = true;
    }

    private void _onRotateOK()
    {
        m_iCount++;

        // With m_iRotateTimes at 2, the first finish makes the count 1 and turns again. The second
        // finish makes it 2 and ends the run.
        if (m_iRotateTimes <= m_iCount)
        {
            m_aniBg.gameObject.SetActive(false);

            m_aniBg.enabled     = false;

            m_delay             = _delayToFinish();
            StartCoroutine(m_delay);
        }
        else
        {
            _doRotate();
        }
    }

    /// <summary>
    /// Waits 0.5 seconds after the last turn, then invokes the stored callback and resets the
    /// handler through clear.
    /// </summary>
    private IEnumerator _delayToFinish()
    {
        yield return new WaitForSeconds(DEF_DELAY_TO_FINISH);

        if (null != m_callback)
        {
            m_callback.Invoke();
        }
        clear();
    }

    /// <summary>
    /// Maps prize ids 1 to 17 to voice clips from the global sound manager. Any other id returns
    /// null.
    /// </summary>
    public AudioClip _getVoiceClip(int prizeID)
    {
        AudioClip   clip    = null;

        switch (prizeID)
        {
            case 1:
                clip    = LanraLix_GlobalResource.Instance.SndMgr.NOR_VOICE_HIGH_ODDS;
                break;

            case 2:
                clip    = LanraLix_GlobalResource.Instance.SndMgr.NOR_VOICE_SAME_PEOPLE;
                break;

            case 3:
                clip    = LanraLix_GlobalResource.Instance.SndMgr.NOR_VOICE_LAST_1;
                break;

            case 4:
                clip    = LanraLix_GlobalResource.Instance.SndMgr.NOR_VOICE_LAST_2;
                break;

            case 5:
                clip    = LanraLix_GlobalResource.Instance.SndMgr.NOR_VOICE_LAST_3;
                break;

            case 6:
                clip    = LanraLix_GlobalResource.Instance.SndMgr.NOR_VOICE_RANDOM;
                break;

            case 7:
                clip    = LanraLix_GlobalResource.Instance.SndMgr.NOR_VOICE_FOUR_SIDE;
                break;

            case 8:
                clip    = LanraLix_GlobalResource.Instance.SndMgr.NOR_VOICE_FOUR_PEOPLE;
                break;

            case 9:
                clip    = LanraLix_GlobalResource.Instance.SndMgr.NOR_VOICE_ALL_BULL;
                break;

            case 10:
                clip    = LanraLix_GlobalResource.Instance.SndMgr.NOR_VOICE_ALL_MONK;
                break;

            case 11:
                clip    = LanraLix_GlobalResource.Instance.SndMgr.NOR_VOICE_ALL_BOY;
                break;

            case 12:
                clip    = LanraLix_GlobalResource.Instance.SndMgr.NOR_VOICE_ALL_MONKEY;
                break;

            case 13:
                clip    = LanraLix_GlobalResource.Instance.SndMgr.NOR_VOICE_ALL_RED;
                break;

            case 14:
                clip    = LanraLix_GlobalResource.Instance.SndMgr.NOR_VOICE_ALL_GREEN;
                break;

            case 15:
                clip    = LanraLix_GlobalResource.Instance.SndMgr.NOR_VOICE_ALL_YELLOW;
                break;

            case 16:
                clip    = LanraLix_GlobalResource.Instance.SndMgr.NOR_VOICE_ALL_LIGHT;
                break;

            case 17:
                clip    = LanraLix_GlobalResource.Instance.SndMgr.NOR_VOICE_BONUS;
                break;
        }

        return  clip;
    }
}
