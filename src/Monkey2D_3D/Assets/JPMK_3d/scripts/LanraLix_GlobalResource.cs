/*
 * Holds scene-wide references to every game handler behind a static Instance, and runs setup and
 * teardown across all of them. Awake publishes Instance and logs an error for each unassigned
 * inspector field. Start disables the component, which has no per-frame work, and calls init;
 * OnDestroy calls clear. Other handlers read Instance in their own Start, which works because
 * Awake runs for the scene's active objects before any Start.
 */
using UnityEngine;

public class LanraLix_GlobalResource : MonoBehaviour {

    private static LanraLix_GlobalResource m_Instance;
    public IG_TopBar    TopBar;
    public IG_SlotBar   SlotBar;
    public iG_ShowInfoHnd InfoHnd;
    public GameObject   m_goWaitNextRound;
    public LanraLix_MerryLightHnd   MerryLightHnd;
    public LanraLix_BaccaratHnd     BaccaratHnd;
    public LanraLix_BetPanelMgr     BetPanelMgr;
    public LanraLix_WheelHnd        WheelHnd;
    public LanraLix_MonkeyFlyHnd    MonkeyFlyHnd;
    public LanraLix_AwardFrameHnd   AwardFrameHnd;
    public LanraLix_AwardShootMgr   AwardShootMgr;
    public LanraLix_AwardFullScrHnd AwardFullScrHnd;
    public LanraLix_BackgroundHnd   BackgroundHnd;
    public LanraLix_FightMgr        FightMgr;
    public LanraLix_BonusNumHnd BonusNumHnd;
    public LanraLix_ChgStageAniHnd  ChgStgAniHnd;
    public Monkey3D_SoundMgr    SndMgr;
    public Monkey3D_TimeOutChk  TimeOutChk;

    /// <summary>
    /// This is null until this component's Awake runs; if several copies exist, the last one to
    /// wake wins.
    /// </summary>
    public static LanraLix_GlobalResource Instance { get { return m_Instance; } }
    void Awake()
    {
        m_Instance = this;

        if (TopBar == null) Debug.LogError("請將 IG_TopBar 拖進來");
        if (SlotBar == null) Debug.LogError("請將 IG_SlotBar 拖進來");
        if (InfoHnd == null) Debug.LogError("請將 iG_ShowInfoHnd 拖進來");
        if (m_goWaitNextRound == null) Debug.LogError("請把負責顯示WaitForNextRound的GameObject拖進來");
        if (MerryLightHnd == null) Debug.LogError("請把 LanraLix_MerryLightHnd 拖進來");
        if (BaccaratHnd == null) Debug.LogError("請把 LanraLix_BaccaratHnd 拖進來");
        if (BetPanelMgr == null) Debug.LogError("請把 LanraLix_BetPanelMgr 拖進來");
        if (WheelHnd == null) Debug.LogError("請把 LanraLix_WheelHnd 拖進來");
        if (MonkeyFlyHnd == null) Debug.LogError("請把 LanraLix_MonkeyFlyHnd 拖進來");
        if (AwardFrameHnd == null) Debug.LogError("請把 LanraLix_AwardFrameHnd 拖進來");
        if (AwardShootMgr == null) Debug.LogError("請把 LanraLix_AwardShootMgr 拖進來");
        if (AwardFullScrHnd == null) Debug.LogError("請把 LanraLix_AwardFullScrHnd 拖進來");
        if (BackgroundHnd == null) Debug.LogError("請把 LanraLix_BackgroundHnd 拖進來");
        if (FightMgr == null) Debug.LogError("請把 LanraLix_FightMgr 拖進來");
        if (BonusNumHnd == null) Debug.LogError("請把 LanraLix_BonusNumHnd 拖進來");
        if (ChgStgAniHnd == null) Debug.LogError("請把 LanraLix_ChgStageAniHnd 拖進來");
        if (SndMgr == null) Debug.LogError("請把 Monkey3D_SoundMgr 拖進來");
        if (TimeOutChk == null) Debug.LogError("請把 Monkey3D_TimeOutChk 拖進來");
    }
	void Start () {
        this.enabled = false;

        // This runs in Start rather than Awake so that each handler's own Awake setup has finished
        // before init uses it, for example MerryLightHnd building its light manager.
        init();
	}
    void OnDestroy()
    {
        clear();
    }

    public void init()
    {
        // The info panel is cleared in both init and clear; it has no separate init call here.
        InfoHnd.clear();
        m_goWaitNextRound.SetActive(false);
        MerryLightHnd.init();
        BaccaratHnd.init();
        BetPanelMgr.init();
        WheelHnd.init();
        MonkeyFlyHnd.init();
        AwardFrameHnd.init();
        AwardShootMgr.init();
        AwardFullScrHnd.init();
        BackgroundHnd.init();
        FightMgr.init();
        BonusNumHnd.init();
        ChgStgAniHnd.init();
    }
    /// <summary>
    /// The teardown counterpart of init, calling clear on each handler in the same order; it also
    /// runs from OnDestroy.
    /// </summary>
    public void clear()
    {
        InfoHnd.clear();

        // Only this reference is null-checked; every handler call below assumes its field was
        // assigned.
        if (m_goWaitNextRound != null) { m_goWaitNextRound.SetActive(false); }

        MerryLightHnd.clear();
        BaccaratHnd.clear();
        BetPanelMgr.clear();
        WheelHnd.clear();
        MonkeyFlyHnd.clear();
        AwardFrameHnd.clear();
        AwardShootMgr.clear();
        AwardFullScrHnd.clear();
        BackgroundHnd.clear();
        FightMgr.clear();
        BonusNumHnd.clear();
        ChgStgAniHnd.clear();
    }
}
