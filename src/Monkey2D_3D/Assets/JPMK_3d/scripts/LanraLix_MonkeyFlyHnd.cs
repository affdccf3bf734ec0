/*
 * Runs the monkey's flight animation as a small state machine set up in the inspector. Awake maps
 * each FlyStu to its first FlyStuInfo entry and sets up a two-second slide in from x = 380 to the
 * monkey's placed local position. setShow switches state: leaving NONE starts the slide, and a
 * state whose next state is itself loops. Any other state plays once, and onActionOK then moves on
 * to its next state; the shadow plays or clears according to each entry. Switching to NONE hides
 * the monkey and resets the slide.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanraLix_MonkeyFlyHnd : MonoBehaviour {

    public enum FlyStu
    {
        NONE = -1,
        NORMAL = 0,
        SPEED_UP,
        SPEED_UP_LOOP,
        SPEED_DOWN,
        INTO_BATTLE,
    }
    public delegate void cbFunc();
    [System.Serializable]
    public class FlyStuInfo
    {
        public FlyStu m_fsStu;
        public string m_szName;
        public FlyStu m_fsNextStu;
        public bool m_bShadow;
    }

    public iG_UISpriteAnimation m_aniMonkey;
    public LanraLix_MonkeyFlyShadow m_shadow;
    public List<FlyStuInfo> m_vecFlyStuInfo;

    private GameObject m_goMonkey;
    private Dictionary<int, FlyStuInfo> m_dicStu;
    private FlyStu m_fsStu = FlyStu.NONE;
    private TweenPosition m_twPosition;
    
    public cbFunc m_callback;   // 負責等一次動畫播完的callback

    private readonly float DEF_START_X = 380.0f;
    private readonly float DEF_INTO_TIME = 2.0f;

    void Awake()
    {
        if (m_aniMonkey == null) Debug.LogError("請把悟空iG_UISpriteAnimation拖進來");
        if (m_shadow == null) Debug.LogError("請把悟空加速時的影子Mk3D_MonkeyFlyShadow拖進來");
        if (m_vecFlyStuInfo.Count == 0) Debug.LogError("請設定悟空飛行各個動作的相關資訊");

        m_dicStu = new Dictionary<int, FlyStuInfo>();
        int iMax = m_vecFlyStuInfo.Count;
        for (int i = 0; i < iMax; i++)
        {
            FlyStuInfo fsi = m_vecFlyStuInfo[i];
            if (!m_dicStu.ContainsKey((int)fsi.m_fsStu))
            {
                m_dicStu.Add((int)fsi.m_fsStu, fsi);
            }
        }

        m_goMonkey = m_aniMonkey.gameObject;

        if (m_twPosition == null)
        {
            m_twPosition = m_goMonkey.GetComponent<TweenPosition>();
            if (m_twPosition == null) m_twPosition = m_goMonkey.AddComponent<TweenPosition>();
            m_twPosition.enabled = false;
            m_twPosition.duration = DEF_INTO_TIME;
            m_twPosition.style = TweenPosition.Style.Once;
            
            Vector3 v3 = m_goMonkey.transform.localPosition;
            m_twPosition.to = v3;
            v3.x = DEF_START_X;
            m_twPosition.from = v3;
        }
    }
    void Start () {
        this.enabled = false;
    }

    public void init()
    {
        _monKeyInit();
        m_shadow.init();
    }
    public void clear()
    {
        _monKeyInit();
        m_shadow.clear();
    }
    void _monKeyInit()
    {
        m_goMonkey.SetActive(false);
        m_aniMonkey.enabled = false;
        m_fsStu = FlyStu.NONE;
        m_twPosition.enabled = false;
        m_twPosition.ResetToBeginning();
    }

    public void setShow(FlyStu stu, cbFunc callback = null)
    {
        // Asking for the current state does nothing, so a running animation and its callback are
        // left as they are.
        if (stu == m_fsStu) return;
        if (m_fsStu == FlyStu.NONE)
        {
            _showIntoStage();
        }

        m_fsStu = stu;
        m_callback = callback;

        if (stu == FlyStu.NONE)
        {
            clear();
            return;
        }

        // 播放stu
        FlyStuInfo fsi = m_dicStu[(int)stu];
        // The dictionary lookup just above throws if no inspector entry exists for stu. The
        // animation loops only when the entry's next state is the state itself.
        m_aniMonkey.loop = (fsi.m_fsNextStu == stu) ? true : false;
        // A looping state gets onActionOK only when a callback was passed; a one-shot state always
        // gets it, so it can advance.
        m_aniMonkey.callWhenFinished = (!m_aniMonkey.loop) || (callback != null) ? new iG_UISpriteAnimation.cbFunc(onActionOK) : null;
        m_aniMonkey.namePrefix = fsi.m_szName;
        m_aniMonkey.ResetToBeginning();
        m_aniMonkey.enabled = true;
        
        if (fsi.m_bShadow)  m_shadow.play();
        else                m_shadow.clear();
    }
    void _showIntoStage()
    {
        if (!m_goMonkey.activeInHierarchy)
        {
            m_goMonkey.SetActive(true);
        }
        m_twPosition.ResetToBeginning();
        m_twPosition.enabled = true;
    }

    public void onActionOK()
    {
        Debug.LogWarning("MonkeyFlyHnd: (onActionOK) stu = " + m_fsStu);

        if (m_callback != null)
            m_callback();

        // For example, if SPEED_UP's next state were SPEED_UP_LOOP, a finished SPEED_UP would call
        // the callback and then loop SPEED_UP_LOOP with no callback. If the next state equals the
        // current one, setShow returns without any change.
        setShow(m_dicStu[(int)m_fsStu].m_fsNextStu);
    }
    
}
