/*
 * Shows and hides the betting screen, made of a black backdrop panel and the bet panel, with alpha
 * fades, and resets the history, bet-button, bet-bar and countdown controllers together. init and
 * clear forward to each of these controllers and then hide both panels through _panelInit. fadeIn
 * tweens the bet panel from 0 to 1 over DEF_SHOW_TIME and makes the backdrop opaque. fadeOut
 * tweens both to 0 over DEF_FADE_OUT_TIME, then runs the callback, hides and resets the panels,
 * and clears the button effects. The finish notice comes from the bet panel's tween calling
 * _onFadeInOK or _onFadeOutOK by name.
 */
using UnityEngine;

/// <summary>
/// [押注畫面的整合控制] LanraLix_BetPanelMgr
/// </summary>
public class LanraLix_BetPanelMgr : MonoBehaviour
{
	#region 變數(Variables)
	// 黑色背景
	public UIPanel m_panelBlackScr;
	// 押注面板
	public UIPanel m_panelBetPanel;
	// 歷史紀錄控制
	public LanraLix_HistoryAllHnd m_historyHnd;
	// 按鈕管理
	public LanraLix_BetBtnMgr m_betBtnMgr;
	// 下方押注bar管理
	public LanraLix_BetBarBtnMgr m_betBarMgr;
	// 倒數控制
	public LanraLix_CountDownHnd m_cdHnd;
	// 房間的ID
	public UILabel m_txtRoomID;
	// 機台的ID
	public UILabel m_txtMachineID;
	// 結果的title顯示
	public GameObject m_goResultTitle;

	// 面板的透明度控制
	private TweenAlpha m_twAlphaPanel;
	// 黑色顯示的時間
	private readonly float DEF_SHOW_TIME = 1f;
	// 黑色淡化消失的時間
	private readonly float DEF_FADE_OUT_TIME = 0.5f;

	// 回呼callback
	public delegate void cbFunc();

	/// <summary>
	/// One slot shared by fadeIn and fadeOut; each call overwrites it, so a fade started before an
	/// earlier one finishes replaces that earlier callback.
	/// </summary>
	public cbFunc m_callback;
	#endregion 變數(Variables) ---

	void Awake()
	{
		if(m_panelBlackScr == null){
			Debug.LogError("請把押黑畫面用的UIPanel拖進來");
		}
		if(m_panelBetPanel == null){
			Debug.LogError("請把整個押注面板的UIPanel拖進來");
		}
		if(m_historyHnd == null){
			Debug.LogError("請把歷史紀錄控制拖進來");
		}
		if(m_betBtnMgr == null){
			Debug.LogError("請把15個押注按鈕總控制Mk3D_BetBtnMgr拖進來");
		}
		if(m_betBarMgr == null){
			Debug.LogError("請把下方押注bar按鈕控制Mk3D_BetBarBtnMgr拖進來");
		}
		if(m_cdHnd == null){
			Debug.LogError("請把倒數計時控制Mk3D_CountDownHnd拖進來");
		}
		if(m_goResultTitle == null){
			Debug.LogError("請把顯示結算Title的GameObject拖進來");
		}

		// 初始化
 		this.m_twAlphaPanel = m_panelBetPanel.gameObject.GetComponent<TweenAlpha>();
		// Reuses a TweenAlpha already on the bet panel, or adds one when none exists.
		if(this.m_twAlphaPanel == null){
			this.m_twAlphaPanel = m_panelBetPanel.gameObject.AddComponent<TweenAlpha>();
		}
		this.m_twAlphaPanel.enabled = false;
		this.m_twAlphaPanel.style = UITweener.Style.Once;
		// The tween sends callWhenFinished to this object by method name, which is how the private
		// _onFadeInOK and _onFadeOutOK get called.
		this.m_twAlphaPanel.eventReceiver = gameObject;
	}

	void Start()
	{
		// This class has no Update; everything is driven by calls and tween callbacks.
		this.enabled = false;
	}

	#region public的function(pulic functions)
	public void init()
	{
		// historyHnd
		this.m_historyHnd.init();
		// 按鈕管理
		this.m_betBtnMgr.init();
		// betBar
		this.m_betBarMgr.init();
		// CountDown
		this.m_cdHnd.init();

		// Runs after the controllers so both panels end hidden at alpha 1 with the panel tween
		// stopped.
		this._panelInit();
	} // init() ---

	public void clear()
	{
		// historyHnd
		this.m_historyHnd.clear();
		// 按鈕管理
		this.m_betBtnMgr.clear();
		// betBar
		this.m_betBarMgr.clear();
		// CountDown
		this.m_cdHnd.clear();

		this._panelInit();
	} // clear() ---

	public void fadeIn(cbFunc callback)
	{
		this.m_callback = callback;

		// 背板的透明度Tween()
		if(m_panelBlackScr.alpha != 1f){
			// After _panelInit the backdrop alpha is already 1, so in that case it shows at once
			// with no fade.
			TweenAlpha.Begin(m_panelBlackScr.gameObject, DEF_SHOW_TIME, 1f);
		}

		// 透明度Tween()
		this.m_twAlphaPanel.from = 0f;
		// from, value and the rewind are all set so a panel that has faded before plays the fade
		// again from 0.
		this.m_twAlphaPanel.value = 0f;
		this.m_twAlphaPanel.ResetToBeginning();
		this.m_twAlphaPanel.to = 1f;
		this.m_twAlphaPanel.duration = DEF_SHOW_TIME;
		this.m_twAlphaPanel.callWhenFinished = "_onFadeInOK";

		this.m_twAlphaPanel.enabled = true;

		// 顯示面板
		m_panelBlackScr.gameObject.SetActive(true);
		// The panels are activated last, after the tween is set up and enabled, so the first
		// visible frame already starts at alpha 0.
		m_panelBetPanel.gameObject.SetActive(true);

		// 把倒數計時隱藏
		this.m_cdHnd.clear();
	} // fadeIn() ---

	public void fadeOut(cbFunc callback)
	{
		this.m_callback = callback;

		// 背板的透明度Tween()
		m_panelBlackScr.alpha = 1f;
		// The backdrop is forced to 1 first, so it always fades over the full 1→0 range whatever
		// its alpha was.
		TweenAlpha.Begin(m_panelBlackScr.gameObject, DEF_FADE_OUT_TIME, 0);

		// 透明度Tween()
		this.m_twAlphaPanel.from = 1f;
		this.m_twAlphaPanel.value = 1f;
		this.m_twAlphaPanel.ResetToBeginning();
		this.m_twAlphaPanel.to = 0f;
		this.m_twAlphaPanel.duration = DEF_FADE_OUT_TIME;
		this.m_twAlphaPanel.callWhenFinished = "_onFadeOutOK";

		this.m_twAlphaPanel.enabled = true;
	} // fadeOut() ---
	#endregion public的function(pulic functions) ---

	#region 內部用的function(Inner functions)
	///Tween動態奕結束後執行的function
	void _onFadeInOK()
	{
		if(this.m_callback != null)
			this.m_callback();
	} // _onFadeInOK() ---

	///Tween動態奕結束後執行的function
	void _onFadeOutOK()
	{
		// The callback runs before _panelInit, so it still sees both panels active, at alpha 0.
		if(this.m_callback != null)
			this.m_callback();
		
		this._panelInit();

		// Button effects are cleared only after a fade-out completes, not in init or clear.
		this.m_betBtnMgr.clearEfft();
	} // _onFadeOutOK() ---

	///初始顯示或配置本類別的值
	void _panelInit()
	{
		// 隱藏結果的title
		this.m_goResultTitle.SetActive(false);

		// 背景面板
		m_panelBlackScr.gameObject.SetActive(false);
		// 押注面板
		m_panelBetPanel.gameObject.SetActive(false);

		// 背景面板的透明度
		m_panelBlackScr.alpha = 1f;
		// 押注面板的透明度
		m_panelBetPanel.alpha = 1f;
		// Stops the panel tween so it cannot overwrite the alpha of 1 set just above.
		m_twAlphaPanel.enabled = false;
	} // _panelInit() ---
	#endregion 內部用的function(Inner functions) ---
} // class LanraLix_BetPanelMgr : MonoBehaviour ---
