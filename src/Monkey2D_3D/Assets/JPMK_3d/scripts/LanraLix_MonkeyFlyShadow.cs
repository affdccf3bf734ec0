/*
 * Plays the monkey's shadow as a one-shot start animation followed by a looping one. play shows
 * the object and starts the start clip with _onStartOK as its finish callback, which swaps in the
 * loop clip. init and clear hide the object and rewind it to the start clip.
 */
using UnityEngine;

public class LanraLix_MonkeyFlyShadow : MonoBehaviour {

    public iG_UISpriteAnimation m_aniShadow;
    public string m_szStartName;
    public string m_szLoopName;
    private GameObject m_goShadow;
    
    void Awake()
    {
        if (m_aniShadow == null) Debug.LogError("請把顯示悟空影子的iG_UISpriteAnimation拖進來");
        m_goShadow = m_aniShadow.gameObject;
    }
    void Start () {
        this.enabled = false;
    }

    public void init()
    {
        m_goShadow.SetActive(false);
        m_aniShadow.enabled = false;
        m_aniShadow.loop = false;
        m_aniShadow.namePrefix = m_szStartName;
        m_aniShadow.ResetToBeginning();
    }
    public void clear()
    {
        init();
    }

    public void play()
    {
        if (!m_goShadow.activeInHierarchy)      m_goShadow.SetActive(true);

        m_aniShadow.loop = false;
        m_aniShadow.namePrefix = m_szStartName;
        m_aniShadow.ResetToBeginning();
        m_aniShadow.Play(_onStartOK);
        m_aniShadow.enabled = true;
    }
    void _onStartOK()
    {
        // Looping is switched on only here, so the start clip plays just once per play call.
        m_aniShadow.loop = true;
        m_aniShadow.namePrefix = m_szLoopName;
        m_aniShadow.ResetToBeginning();
        m_aniShadow.enabled = true;
    }
}
