/*
 * Keeps one scene's references to the slot bar, reels, result display, sounds and bonus objects
 * behind a static Instance set in Awake, so other scripts can reach them. Start turns off this
 * component's Update, takes the button manager from its own singleton, hides the win number,
 * feature titles and info panel, and deactivates the bonus game object.
 */
using UnityEngine;

public class ThreeKingdom_GlobalResource : MonoBehaviour {
	public static ThreeKingdom_GlobalResource Instance {
		get { return m_Instance; }
	}
	static ThreeKingdom_GlobalResource m_Instance;

	public IG_TopBar TopBar;
	public IG_SlotBar SlotBar;
	public ThreeKingdom_ShowResultMgr ShowResultMgr;
	public TKSpinReelGroupCtrl SpinReelCtrl;
	public TKBigWinNumberCtrl BigWinHnd;
	public TKFeatureEntryTitleCtrl FeatureEntryHnd;
	
	public ThreeKingdom_SlotBtnMgr SlotBtnMgr;

	public ThreeKingdom_SoundMgr SndMgr;
	public TKInfoCtrl InfoHnd;
	public ThreeKingdom_CheatKeyHnd CheatKeyHnd;
	public GameObject m_goBonusGame;
	// Use this for initialization
	void Awake() {
		// Set in Awake so that scripts reading Instance in their Start find it already assigned.
		m_Instance = this;
		
		if (SpinReelCtrl == null) {
			Debug.LogError("請先把控制轉輪元件的DolphinSpinReelGroupCtrl拉進來");
		}
		if (BigWinHnd == null) {
			Debug.LogError("請先把控制YouWin顯示的Dolphin_YouWinHnd拉進來");
		}
	}
	void Start () {
		enabled = false;
		SlotBtnMgr = ThreeKingdom_SlotBtnMgr.Instance;
		clear();
		DisableBonusGame();
	}
	
	public void clear(){
		BigWinHnd.setBigNumActive(false, 0, null);
		FeatureEntryHnd.HideAllFeatureEntry();
		InfoHnd.HideInfo();
	}

	public void EnableBonusGame() {
		m_goBonusGame.SetActive(true);
	}

	public void DisableBonusGame() {
		m_goBonusGame.SetActive(false);
	}
}
