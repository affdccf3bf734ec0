/*
 * Fades out an award frame panel and then hides it. Awake finds or adds a TweenAlpha on the panel
 * and sets it to run alpha from 1 to 0 once over 0.5 seconds, then call onUnShowOK on this object.
 * init and clear pass the call to the normal and special handlers and rewind the tween. unShow
 * stores an optional callback and starts the fade. onUnShowOK hides both handlers, restores the
 * panel alpha and runs the callback.
 */
using UnityEngine;
using lannelio;

public class LanraLix_AwardFrameHnd : MonoBehaviour
{
    public delegate void cbFunc();
#region 變數宣告
    /// <summary>
    /// 包含報獎框的那個UIPanel
    /// </summary>
    public UIPanel m_panel;
    public LanraLix_AwardNorHnd m_norHnd;
    public LanraLix_AwardSplHnd m_splHnd;
    TweenAlpha m_twAlpha;
    public cbFunc m_callback;
    /// <summary>
    /// unshow 花花費的時間
    /// </summary>
    readonly float DEF_UNSHOW_TIME = 0.5f;
#endregion
#region Function
    void Awake()
    {
        if (m_panel == null)
        {
            Debug.LogError("請把包函報獎框的那個UIPanel拖進來");
        }
        if(m_norHnd == null)
        {
            Debug.LogError("LanraLix_AwardNorHnd拖進來");
        }
        if(m_splHnd == null)
        {
            Debug.LogError("LanraLix_AwardSplHnd拖進來");
        }
        m_twAlpha = m_panel.gameObject.GetComponent<TweenAlpha>();
        if (m_twAlpha == null)
        {
            m_twAlpha = m_panel.gameObject.AddComponent<TweenAlpha>();
        }
        m_twAlpha.enabled = false;
        m_twAlpha.duration  = DEF_UNSHOW_TIME;
        m_twAlpha.style = UITweener.Style.Once;
        m_twAlpha.from = 1;
        m_twAlpha.to = 0;
        m_twAlpha.eventReceiver = gameObject;
        // The tween calls this method by its name, so renaming onUnShowOK stops the finish step
        // from running.
        m_twAlpha.callWhenFinished = "onUnShowOK";
    }
    void Start ()
    {
        enabled = false;
    }
    public void init()
    {
        m_norHnd.init();
        m_splHnd.init();
        m_twAlpha.enabled = false;
        m_twAlpha.ResetToBeginning();
    }
    public void clear()
    {
        m_norHnd.clear();
        m_splHnd.clear();
        m_twAlpha.enabled = false;
        m_twAlpha.ResetToBeginning();
    }
    public void unShow(LanraLix_AwardFrameHnd.cbFunc callback = null)
    {
        m_callback = callback;
        // The tween is rewound before it is enabled, so each call fades from alpha 1 again, even
        // if an earlier fade stopped partway.
        m_twAlpha.ResetToBeginning();
        m_twAlpha.enabled = true;
    }
    public void onUnShowOK()
    {
        m_norHnd.gameObject.SetActive(false);
        m_splHnd.gameObject.SetActive(false);
        // Alpha goes back to 1 after the fade reached 0, so the panel is visible again when its
        // handlers are next activated. Each unShow call replaces the stored callback, and a null
        // callback skips this step.
        m_panel.alpha = 1;
        if(m_callback != null)
        {
            m_callback();
        }
    }

#endregion
}
