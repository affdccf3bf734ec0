/*
 * Shows a one-shot stage-change sprite animation with a half-second alpha fade. fadeIn shows the
 * animation object, tweens its alpha from 0 to 1 and restarts the animation. fadeOut tweens alpha
 * from 1 to 0 and names _onFadeOutOK as the tween's finish message, which hides everything through
 * clear(). Awake must run first, because it wires the animation callback and finds or adds the
 * TweenAlpha with this object as the event receiver.
 */
using UnityEngine;

public class LanraLix_ChgStageAniHnd : MonoBehaviour {

    public iG_UISpriteAnimation m_Ani;

    private GameObject m_go;
    private TweenAlpha m_twAlpha;

    private readonly float DEF_FADE_TIME = 0.5f;

	void Awake () {
        if (m_Ani == null) Debug.LogError("請將顯示過場動畫的iG_UISpriteAnimation拖進來");

        m_go = m_Ani.gameObject;

        m_Ani.loop = false;
        m_Ani.callWhenFinished = _onAniOK;

        m_twAlpha = m_go.GetComponent<TweenAlpha>();
        if (m_twAlpha == null) m_twAlpha = m_go.AddComponent<TweenAlpha>();

        m_twAlpha.enabled = false;
        m_twAlpha.duration = DEF_FADE_TIME;
        m_twAlpha.style = TweenAlpha.Style.Once;
        m_twAlpha.eventReceiver = this.gameObject;
	}
	
	void Start ()
    {
        this.enabled = false;
	}
    
    public void init()
    {
        m_Ani.enabled = false;
        m_go.SetActive(false);
    }
    public void clear()
    {
        init();
        m_twAlpha.enabled = false;
    }

    public void fadeIn()
    {
        m_twAlpha.from = 0;
        m_twAlpha.value = 0;
        m_twAlpha.ResetToBeginning();
        m_twAlpha.to = 1.0f;
        // The empty message name means a finished fade-in sends nothing; fadeOut sets its own
        // name.
        m_twAlpha.callWhenFinished = string.Empty;
        m_twAlpha.enabled = true;

        m_Ani.ResetToBeginning();
        m_Ani.enabled = true;
        m_go.SetActive(true);
    }
    void _onAniOK()
    {
        m_Ani.ResetToBeginning();
    }
    public void fadeOut()
    {
        m_twAlpha.from = 1;
        m_twAlpha.value = 1;
        m_twAlpha.ResetToBeginning();
        m_twAlpha.to = 0;
        m_twAlpha.callWhenFinished = "_onFadeOutOK";
        m_twAlpha.enabled = true;
    }
    void _onFadeOutOK()
    {
        Debug.LogWarning("======== _onFadeOutOK =========");
        clear();
    }
}
