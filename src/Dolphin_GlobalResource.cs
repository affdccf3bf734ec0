/*
 * Keeps a static Instance that points to itself and holds the inspector-assigned bars, reel
 * controller, result, YouWin, info and sound managers. The fever controller reaches them through
 * Instance. Awake sets Instance and logs an error for each of four required references left empty.
 * Start disables the component, caches the button manager singleton and clears the result, YouWin
 * and info displays.
 */
using UnityEngine;

public class Dolphin_GlobalResource : MonoBehaviour
{
    private static Dolphin_GlobalResource m_Instance = null;
    public IG_TopBar TopBar = null;
    public IG_SlotBar SlotBar = null;
    public Dolphin_ShowResultMgr ShowResultMgr = null;
    public DolphinSpinReelGroupCtrl SpinReelCtrl = null;
    public Dolphin_YouWinHnd YouWinHnd = null;
    public iG_ShowInfoHnd InfoHnd = null;
    public Dolphin_MainSoundMgr SndMgr = null;
    public Dolphin_SlotBtnMgr SlotBtnMgr;

    public static Dolphin_GlobalResource Instance
    {
        get
        {
            return m_Instance;
        }
    }

    void Awake()
    {        
        // Instance stays null until this Awake runs, and a later instance's Awake replaces it.
        m_Instance = this;

        if (ShowResultMgr == null)
        {
            Debug.LogError("請先把控制報獎顯示的Dolphin_ShowResultMgr拉進來");
        }

        if (SpinReelCtrl == null)
        {
            Debug.LogError("請先把控制轉輪元件的DolphinSpinReelGroupCtrl拉進來");
        }

        if (YouWinHnd == null)
        {
            Debug.LogError("請先把控制YouWin顯示的Dolphin_YouWinHnd拉進來");
        }

        if (InfoHnd == null)
        {
            Debug.LogError("請先把控制info頁顯示的iG_ShowInfoHnd拉進來");
        }
    }
    // Use this for initialization
    void Start()
    {
        // Disabling stops Unity from calling this component's Update, and its fields can still be
        // reached through Instance.
        enabled = false;
        SlotBtnMgr = Dolphin_SlotBtnMgr.Instance;
        clear();
    }

    public void clear()
    {
        ShowResultMgr.clear();
        YouWinHnd.clear();
        InfoHnd.clear();
    }
}
