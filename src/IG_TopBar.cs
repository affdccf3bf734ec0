/*
 * Runs a top bar with a credit display, a speaker toggle, and optional info and home buttons. The
 * button scripts' OnClick handlers only raise static clicked flags. Update consumes each flag
 * once, runs the handler unless that button is disabled, and then makes each UIButton's look and
 * clickability match the disable flags. Money calls are passed to an IG_NumberAnimation found
 * under "Credit/Number". A home click runs the optional callback and then
 * ClientNetwork.Instance.OnReturnSelectGame, while an info click only runs its callback.
 */
using UnityEngine;

public class IG_TopBar : MonoBehaviour {

	public int m_iMode = 1;  // 0:因為瀏海待機畫面而隱藏info與home input
							 // 1:正常上下所有button顯示與隱藏!
	private GameObject m_Number = null;
	/// <summary>
	/// Static, so every IG_TopBar instance shares it, and a newly started top bar shows the last
	/// mute choice instead of resetting to unmuted.
	/// </summary>
	private static bool m_bMusicMute = false; // init unmute

	/// <summary>
	/// Set by the OnClick handlers of IG_TopBarSpeakerBtn, IG_TopBarHomeBtn and IG_TopBarInfoBtn.
	/// Because the flags are static, the first IG_TopBar whose Update runs in a frame consumes and
	/// clears them.
	/// </summary>
	public static bool m_bSpeakerClicked = false;
	public static bool m_bHomeClicked = false;
	public static bool m_bInfoClicked = false;

	private UIButton m_HomeUIButton = null;
	private UIButton m_InfoUIButton = null;
	private UIButton m_SpeakerOnUIButton = null;
	private UIButton m_SpeakerOffUIButton = null;

	/// <summary>
	/// Read both when a click is dispatched and every frame to restyle the matching UIButton.
	/// </summary>
	private bool m_bHomeBtnDisable = false;
	private bool m_bInfoBtnDisable = false;
	private bool m_bSpeakerBtnDisable = false;
	
	private InfoBtnClickedCB _infoBtnClickedCB = null;
	private HomeBtnClickedCB _homeBtnClickedCB = null;

	// Use this for initialization
	void Start () 
	{
		// Runs first so the sound mute matches the shared flag and the speaker UIButton references
		// that Update reads are cached.
		SetSpeakerState();

		Transform creditTr = this.gameObject.transform.Find("Credit");
		if (creditTr != null)
		{
			creditTr.gameObject.SetActive(true);
		}

		// Mode 0 hides info and home, and any other value shows them. In both branches the
		// UIButton is still cached for Update.
		if (m_iMode == 0) {
			Transform tr = this.gameObject.transform.Find ("InfoBtn");
			if (tr != null) {
				GameObject go = tr.gameObject;
				go.SetActive (false);
				
				if (m_InfoUIButton == null) {
					m_InfoUIButton = go.GetComponent<UIButton>();
				}
			}
			
			tr = this.gameObject.transform.Find ("HomeBtn");
			if (tr != null) {
				GameObject go = tr.gameObject;
				go.SetActive (false);

				if (m_HomeUIButton == null) {
					m_HomeUIButton = go.GetComponent<UIButton>();
				}
			}
		} else {
			Transform tr = this.gameObject.transform.Find ("InfoBtn");
			if (tr != null) {
				GameObject go = tr.gameObject;
				go.SetActive (true);
				
				if (m_InfoUIButton == null) {
					m_InfoUIButton = go.GetComponent<UIButton>();
				}
			}
			
			tr = this.gameObject.transform.Find ("HomeBtn");
			if (tr != null) {
				GameObject go = tr.gameObject;
				go.SetActive (true);
				
				if (m_HomeUIButton == null) {
					m_HomeUIButton = go.GetComponent<UIButton>();
				}
			}			
		}

	}
	
	// Update is called once per frame
	void Update () 
	{
		// click event
		if (m_bSpeakerClicked) {
			// The flag is cleared before the disable check, so a click made while the button is
			// disabled is dropped, not held until it is re-enabled.
			m_bSpeakerClicked = false;

			if (!m_bSpeakerBtnDisable)
			{
				OnSpeakerClicked();
			}
		}
		if (m_bHomeClicked) {
			m_bHomeClicked = false;

			if (!m_bHomeBtnDisable)
			{
				OnHomeBtnClicked();
			}
		}
		if (m_bInfoClicked) {
			m_bInfoClicked = false;

			if (!m_bInfoBtnDisable)
			{
				OnInfoBtnClicked();
			}
		}

		// Runs every frame, so the Disabled state is reapplied each frame while the flag stays
		// set.
		if (m_bHomeBtnDisable) {
			m_HomeUIButton.SetState(UIButtonColor.State.Disabled, true); // 設定成disable狀態
			m_HomeUIButton.enabled = false;		// 禁止該按鈕讓滑鼠可以點下去
		} else {
			// Returning here also skips the info and speaker sync for this frame.
			if (m_HomeUIButton == null) {
				return;
			}
			// isEnabled being false is used as the sign that the button was left disabled, so the
			// restore to Normal happens once and not every frame.
			if (m_HomeUIButton.isEnabled == false) {
				m_HomeUIButton.SetState(UIButtonColor.State.Normal, true);	// 設定回普通狀態
				m_HomeUIButton.enabled = true;	// 回復滑鼠滑鼠可以點下去
			}
		}
		
		if (m_bInfoBtnDisable) {
			m_InfoUIButton.SetState(UIButtonColor.State.Disabled, true); // 設定成disable狀態
			m_InfoUIButton.enabled = false;		// 禁止該按鈕讓滑鼠可以點下去
		} else {
			if (m_InfoUIButton.isEnabled == false) {
				m_InfoUIButton.SetState(UIButtonColor.State.Normal, true);	// 設定回普通狀態
				m_InfoUIButton.enabled = true;	// 回復滑鼠滑鼠可以點下去
			}
		}

		if (m_bSpeakerBtnDisable) {
			m_SpeakerOnUIButton.SetState(UIButtonColor.State.Disabled, true); // 設定成disable狀態
			m_SpeakerOffUIButton.SetState(UIButtonColor.State.Disabled, true); // 設定成disable狀態
			m_SpeakerOnUIButton.enabled = false;		// 禁止該按鈕讓滑鼠可以點下去
			m_SpeakerOffUIButton.enabled = false;		// 禁止該按鈕讓滑鼠可以點下去
		} else {
			// Only the On button is checked, because the On and Off buttons are always disabled
			// and restored as a pair.
			if (m_SpeakerOnUIButton.isEnabled == false) {
				m_SpeakerOnUIButton.SetState(UIButtonColor.State.Normal, true);	// 設定回普通狀態
				m_SpeakerOffUIButton.SetState(UIButtonColor.State.Normal, true);	// 設定回普通狀態
				m_SpeakerOnUIButton.enabled = true;	// 回復滑鼠滑鼠可以點下去
				m_SpeakerOffUIButton.enabled = true;	// 回復滑鼠滑鼠可以點下去
			}
		}
	}
	
	// ------------------------------------
	// 玩家搓積分展示
	// ------------------------------------
	public void SetMoneyNow(int iMoney)
	{
		// The Set calls skip silently when no number animation is found.
		IG_NumberAnimation numberAni = GetMoneyAnimation ();
		if (numberAni != null) {
			numberAni.SetTargetNumberNow (iMoney);
		}
	}
	public void SetMoney(int iMoney) {
		IG_NumberAnimation numberAni = GetMoneyAnimation ();
		if (numberAni != null) {
			numberAni.SetTargetNumber(iMoney);
		}
	}
	
	public void SetMoneyRollingTime(double dRollingTime) {
		IG_NumberAnimation numberAni = GetMoneyAnimation ();
		if (numberAni != null) {
			numberAni.SetRollingTime(dRollingTime);
		}
	}

	public void AddMoneyNow(int iAddMoney) {
		
		IG_NumberAnimation numberAni = GetMoneyAnimation ();
		numberAni.AddTargetNumberNow (iAddMoney);
	}

	public void AddMoney(int iAddMoney) {
		
		IG_NumberAnimation numberAni = GetMoneyAnimation ();
		numberAni.AddTargetNumber (iAddMoney);
	}

	public void SetFinishRollingCB(FinishRollingCB cb)
	{
		IG_NumberAnimation numberAni = GetMoneyAnimation ();
		numberAni.SetFinishRollingCB (cb);
	}

	/// <summary>
	/// The Number object is cached after the first successful find, and the search is retried on
	/// later calls until it succeeds. The component is fetched again on every call, and null is
	/// returned when the object or the component is missing.
	/// </summary>
	private IG_NumberAnimation GetMoneyAnimation ()
	{
		IG_NumberAnimation numberAni = null;

		if (m_Number == null) {

			Transform trNumberTr = gameObject.transform.Find("Credit/Number");
			if (trNumberTr != null) {
				m_Number = trNumberTr.gameObject;
			}
		}

		if (m_Number != null) {
			
			numberAni = m_Number.GetComponent<IG_NumberAnimation>();
		}

		return numberAni;
	}

	private void OnSpeakerClicked() {

		// Toggling the shared static flag also sets the starting state of any later top bar.
		m_bMusicMute = !m_bMusicMute;

		SetSpeakerState ();
	}
	
	private void SetSpeakerState() {
	
		// SoundManager is only touched while a ClientNetwork instance exists. Otherwise only the
		// speaker sprites change.
		if (ClientNetwork.IsInstanceExist ()) {
			
			lannelio.SoundManager.Instance().SetSoundMute(m_bMusicMute);
			lannelio.SoundManager.Instance().SetMusicMute(m_bMusicMute);
		}
		
		Transform sprTr = this.gameObject.transform.Find ("Speaker");
		if (sprTr != null) {
			GameObject go = sprTr.gameObject;
			go.SetActive(true);

			// OnBtn and OffBtn are shown exclusively: OnBtn while unmuted, OffBtn while muted.
			// Each UIButton is cached before its object is toggled.
			Transform onTr = go.transform.Find("OnBtn");
			if (onTr != null)
			{
				if (m_SpeakerOnUIButton == null) {
					m_SpeakerOnUIButton = onTr.gameObject.GetComponent<UIButton>();
				}
				if (m_bMusicMute == true) {
					onTr.gameObject.SetActive(false);
				} else {
					onTr.gameObject.SetActive(true);
				}
			}

			Transform offTr = go.transform.Find("OffBtn");
			if (offTr != null)
			{
				if (m_SpeakerOffUIButton == null) {
					m_SpeakerOffUIButton = offTr.gameObject.GetComponent<UIButton>();
				}
				if (m_bMusicMute == true) {
					offTr.gameObject.SetActive(true);
				} else {
					offTr.gameObject.SetActive(false);
				}
			}
		}
	}

	public void SetAllBtnsDisable(bool bDisable)
	{
		SetHomeBtnDisable(bDisable);
		SetInfoBtnDisable(bDisable);
		SetSpeakBtnDisable(bDisable);
	}

	public void SetHomeBtnDisable(bool bDisable)
	{
		// The global GameApp flag is written only when the value actually changes, unlike the info
		// and speaker setters, which assign unconditionally.
		if (m_bHomeBtnDisable != bDisable)
		{
			m_bHomeBtnDisable = bDisable;
			GameApp.m_bGameInProcessingByHomeBtn = bDisable;
		}
	}
	public void SetInfoBtnDisable(bool bDisable)
	{
		m_bInfoBtnDisable = bDisable;
	}
	public void SetSpeakBtnDisable(bool bDisable)
	{
		m_bSpeakerBtnDisable = bDisable;
	}
	

	private void OnHomeBtnClicked() 
	{
		if (_homeBtnClickedCB != null)
		{
			_homeBtnClickedCB();
		}
		// The callback, if set, runs before the return to game selection.
		ClientNetwork.Instance.OnReturnSelectGame();
	}

	/// <summary>
	/// Replaces any earlier callback, and passing null removes it.
	/// </summary>
	public void SetHomeBtnClickedCB (HomeBtnClickedCB cb)
	{
		_homeBtnClickedCB = cb;
	}

	private void OnInfoBtnClicked() 
	{
		if (_infoBtnClickedCB != null)
		{
			_infoBtnClickedCB();
		}
	}

	public void SetInfoBtnClickedCB (InfoBtnClickedCB cb)
	{
		_infoBtnClickedCB = cb;
	}
}
