/*
 * Runs the bet bar's rebet, clear, bet-unit and confirm buttons and its result message. setStatus
 * maps each betting mode to an enabled and visible state for each button through _setBtnStu. Press
 * handlers forward to the m_cbReBet, m_cbClear and m_cbConfirm callbacks, while the unit button
 * cycles the bet unit itself. showBetResultMsg fades a message in and can schedule the fade-out.
 * m_slotBar is fetched in Start, so setStatus and clear need Start to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LanraLix_BetBarBtnMgr : MonoBehaviour {
	// Designer Input -------------
	public UIButton m_btnRebet;
	public UIButton m_btnClear;
	public UIButton m_btnUnitBtn;
	public UIButton m_btnConfirm;
	public UILabel m_txtBetUnit;
	public UILabel m_txtTotalBet;
	///////////////////////////////
	
	private IG_SlotBar m_slotBar;
	
	// 顯示押注結果訊息
	public GameObject m_goMsg;
	public UILabel m_txtMsg;
	
	// 押注模式
	public enum Status {
		UNABLE , // [重新下注]   [清除]   [倍數]       [確定]
		REBET , // [ReBet]      [-----]  [倍數]       [確定]
		UNREBET , // [----]       [清除]   [倍數]       [確定]
		CLEAR , // [重新下注]   [清除]   [倍數]       [確認下注]
		CONFIRM , // [----]       [----]   [----]       [----]
		SPIN , // [----]       [----]   [----]       [----]
	} // end enum Status
	
	// 一顆按鈕只有兩種狀態
	enum BtnStu {
		/// <summary>
		/// An IGNORE half tells _setBtnStu to leave that property as it is.
		/// ENABLE_IGNORE__VISIBLE_IGNORE has no case there, so it changes nothing.
		/// </summary>
		ENABLE_IGNORE__VISIBLE_IGNORE = -3 ,
		ENABLE_IGNORE__VISIBLE_TRUE = -2 ,
		ENABLE_FALSE__VISIBLE_IGNORE = -1 ,
		ENABLE_FALSE__VISIBLE_TRUE = 0 ,
		ENABLE_TRUE__VISIBLE_TRUE = 1 ,
		ENABLE_FALSE__VISIBLE_FALSE = 2 ,
	} // end enum BtnStu
	
	// 押注單位要有哪些
	List<int> m_vecBetUnit;
	// 押注單位的position
	int m_iBetUnitIndex;
	// 總押注值為何
	int m_iTotalBet;
	
	/// <summary>
	/// One 0.2 s length serves the fade-in, the fade-out and both coroutine waits.
	/// </summary>
	readonly float DEF_SHOW_MSG_TIME = 0.2f;
	private IEnumerator m_delay = null;
	readonly string DEF_MSG_SUCCESS = "Bets sent Successfully";
	readonly string DEF_MSG_ERR = "Confirm Failure";
	
	public delegate void cbFunc();
	public cbFunc m_cbConfirm = null;
	public cbFunc m_cbClear = null;
	public cbFunc m_cbReBet = null;
	
	private void Awake() {
		if (m_btnClear == null) {
			Debug.LogError("UIButton m_btnClear 沒拖進來");
		}
		if (m_btnRebet == null) {
			Debug.LogError("UIButton m_btnRebet 沒拖進來");
		}
		if (m_btnUnitBtn == null) {
			Debug.LogError("UIButton m_btnUnitBtn 沒拖進來");
		}
		if (m_btnConfirm == null) {
			Debug.LogError("UIButton m_btnConfirm 沒拖進來");
		}
		if (m_goMsg == null) {
			Debug.LogError("請將包含顯示押注結果的GameObject拖進來");
		}
		if (m_txtMsg == null) {
			Debug.LogError("請將押注結果訊息文字UILabel拖進來");
		}

		// m_iBetUnitIndex starts at 0, so BetUnit reads 1 until it is set or cycled.
		m_vecBetUnit = new List<int>() { 1 , 10 , 100 };
		totalBet = 0;

		// All four buttons react through onPress, and each handler acts only on the press-down
		// event.
		UIEventListener.Get(m_btnRebet.gameObject).onPress = _onReBet;
		UIEventListener.Get(m_btnClear.gameObject).onPress = _onClear;
		UIEventListener.Get(m_btnUnitBtn.gameObject).onPress = _onUnit;
		UIEventListener.Get(m_btnConfirm.gameObject).onPress = _onConfirm;
	}
	
	void Start() {
		enabled = false;
		m_slotBar = LanraLix_GlobalResource.Instance.SlotBar;
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	public void init() {
		setStatus(Status.UNABLE);
		m_goMsg.SetActive(false);
	}
	
	/// <summary>
	/// 清除遊戲資料
	/// </summary>
	public void clear() {
		init();
		totalBet = 0;
		m_slotBar.SetWinMoneyNow(0);
		if (m_delay != null) {
			StopCoroutine(m_delay);
			m_delay = null;
		}
	}
	
	/// <summary>
	/// 設定押注模式
	/// </summary>
	public void setStatus(Status stu) {
		// These defaults equal the UNABLE layout, so a Status value with no case falls back to it.
		BtnStu btnStu_rebet = BtnStu.ENABLE_FALSE__VISIBLE_IGNORE;
		BtnStu btnStu_clear = BtnStu.ENABLE_FALSE__VISIBLE_IGNORE;
		BtnStu btnStu_unit = BtnStu.ENABLE_FALSE__VISIBLE_TRUE;
		BtnStu btnStu_confirm = BtnStu.ENABLE_FALSE__VISIBLE_TRUE;
		
		switch (stu) {
		case Status.UNABLE:
			// VISIBLE_IGNORE keeps the current active state. For example, rebet hidden by CLEAR
			// stays hidden in UNABLE and is also disabled.
			btnStu_rebet = BtnStu.ENABLE_FALSE__VISIBLE_IGNORE;
			btnStu_clear = BtnStu.ENABLE_FALSE__VISIBLE_IGNORE;
			btnStu_unit = BtnStu.ENABLE_FALSE__VISIBLE_TRUE;
			btnStu_confirm = BtnStu.ENABLE_FALSE__VISIBLE_TRUE;
			break;
			
		case Status.REBET:
			btnStu_rebet = BtnStu.ENABLE_TRUE__VISIBLE_TRUE;
			btnStu_clear = BtnStu.ENABLE_FALSE__VISIBLE_FALSE;
			btnStu_unit = BtnStu.ENABLE_TRUE__VISIBLE_TRUE;
			btnStu_confirm = BtnStu.ENABLE_FALSE__VISIBLE_TRUE;
			break;
			
		case Status.UNREBET:
			btnStu_rebet = BtnStu.ENABLE_FALSE__VISIBLE_TRUE;
			btnStu_clear = BtnStu.ENABLE_FALSE__VISIBLE_FALSE;
			btnStu_unit = BtnStu.ENABLE_TRUE__VISIBLE_TRUE;
			btnStu_confirm = BtnStu.ENABLE_FALSE__VISIBLE_TRUE;
			break;
			
		case Status.CLEAR:
			btnStu_rebet = BtnStu.ENABLE_FALSE__VISIBLE_FALSE;
			btnStu_clear = BtnStu.ENABLE_TRUE__VISIBLE_TRUE;
			btnStu_unit = BtnStu.ENABLE_TRUE__VISIBLE_TRUE;
			btnStu_confirm = BtnStu.ENABLE_TRUE__VISIBLE_TRUE;
			
			break;
			
		case Status.CONFIRM:
			btnStu_rebet = BtnStu.ENABLE_FALSE__VISIBLE_IGNORE;
			btnStu_clear = BtnStu.ENABLE_FALSE__VISIBLE_IGNORE;
			btnStu_unit = BtnStu.ENABLE_FALSE__VISIBLE_TRUE;
			btnStu_confirm = BtnStu.ENABLE_FALSE__VISIBLE_TRUE;
			break;
			
		case Status.SPIN:
			btnStu_rebet = BtnStu.ENABLE_FALSE__VISIBLE_IGNORE;
			btnStu_clear = BtnStu.ENABLE_FALSE__VISIBLE_IGNORE;
			btnStu_unit = BtnStu.ENABLE_FALSE__VISIBLE_TRUE;
			btnStu_confirm = BtnStu.ENABLE_FALSE__VISIBLE_TRUE;
			break;
		}
		
		_setBtnStu(m_btnRebet , btnStu_rebet);
		_setBtnStu(m_btnClear , btnStu_clear);
		_setBtnStu(m_btnUnitBtn , btnStu_unit);
		_setBtnStu(m_btnConfirm , btnStu_confirm);
		// The unit label stays white only while the unit button is usable, matching the grey used
		// for disabled bet buttons.
		m_txtBetUnit.color = 
				(btnStu_unit == BtnStu.ENABLE_TRUE__VISIBLE_TRUE) ? 
				Color.white :
				Color.gray;

		// This call is made with true on every mode change, whatever the mode.
		m_slotBar.SetPositiveNegativeBtnsDisable(true);
	}
	
	/// <summary>
	/// 押注單位
	/// </summary>
	public int BetUnit {
		set {
			int pos = -1;
			// The unit is looked up by value, not by index.
			for (int i = 0 , iend = m_vecBetUnit.Count ; i < iend ; i++) {
				if (value == m_vecBetUnit[i]) {
					pos = i;
					break;
				}
			}
			
			if (pos != -1) {
				m_iBetUnitIndex = pos;
				m_txtBetUnit.text = "x" + iG_RatioCtrl.Instance.CreditToCent(value , -1);
			}
			else {
				// A value missing from m_vecBetUnit, such as 5, is dropped, leaving both the index
				// and the label unchanged.
				return;
			}
		}
		
		get {
			return m_vecBetUnit[m_iBetUnitIndex];
		}
	} // end BetUnitGet
	
	/// <summary>
	/// 總押注值
	/// </summary>
	public int totalBet {
		get {
			return m_iTotalBet;
		}
		
		set {
			m_iTotalBet = value;
			m_txtTotalBet.text = iG_RatioCtrl.Instance.CreditToCent(value , -1) + string.Empty;
		}
	} // end TotalBetGet
	
	/// <summary>
	/// 換押注單位
	/// </summary>
	public void nextBetUnit() {
		LanraLix_GlobalResource.Instance.SndMgr.Play(LanraLix_GlobalResource.Instance.SndMgr.NOR_SE_CHG_RATE);
		
		// The index wraps with modulo, so the unit cycles 1, 10, 100, then back to 1.
		m_iBetUnitIndex++;
		int size = m_vecBetUnit.Count;
		m_iBetUnitIndex %= size;
		
		m_txtBetUnit.text = "x" + iG_RatioCtrl.Instance.CreditToCent(m_vecBetUnit[m_iBetUnitIndex] , -1);
	}
	
	/// <summary>
	/// 顯示押注結果訊息
	/// </summary>
	/// <param name="bSuccess">true顯示押注成功,false顯示押注失敗</param>
	public void showBetResultMsg(bool bSuccess , bool bAutoInvisible = false) {
		// While the message is active, further calls are ignored, and its text is not replaced.
		if (!m_goMsg.activeInHierarchy) {
			m_txtMsg.text = bSuccess ? DEF_MSG_SUCCESS : DEF_MSG_ERR; // 設定顯示訊息文字
			m_goMsg.SetActive(true);
			// 用Tween顯示
			TweenAlpha.Begin(
					m_goMsg ,
					DEF_SHOW_MSG_TIME ,
					1.0f
				);
			if (bAutoInvisible) {
				// Timeline: the fade-in runs 0 to 0.2 s, the fade-out starts at 0.2 s, and
				// _waitMsgUnshow deactivates the message at about 0.4 s. m_delay is kept so that
				// clear can stop the pending fade-out.
				m_delay = _waitToUnshowMsg();
				StartCoroutine(m_delay);
			}
		}
	} // end showBetResultMsg
	
	/// <summary>
	/// 關閉顯示押注結果訊息
	/// </summary>
	public void unShowBetResultMsg() {
		// 用Tween去除顯示
		TweenAlpha.Begin(
				m_goMsg ,
				DEF_SHOW_MSG_TIME ,
				0.0f
			);
		// The object is deactivated only after the fade-out has had its full time, so it does not
		// vanish mid-tween.
		StartCoroutine(_waitMsgUnshow()); // 輔助Tween使用
	}
	
	IEnumerator _waitMsgUnshow() {
		yield return new WaitForSeconds(DEF_SHOW_MSG_TIME);
		m_goMsg.SetActive(false);
		StopCoroutine(_waitMsgUnshow());
	}
	
	private void _setBtnStu(UIButton btn , BtnStu btnStu) {
		switch (btnStu) {
		case BtnStu.ENABLE_IGNORE__VISIBLE_TRUE:
			btn.gameObject.SetActive(true);
			break;
			
		case BtnStu.ENABLE_FALSE__VISIBLE_IGNORE:
			btn.isEnabled = false;
			break;
			
		case BtnStu.ENABLE_FALSE__VISIBLE_TRUE:
			btn.isEnabled = false;
			btn.gameObject.SetActive(true);
			break;
			
		case BtnStu.ENABLE_TRUE__VISIBLE_TRUE:
			btn.isEnabled = true;
			btn.gameObject.SetActive(true);
			break;
			
		case BtnStu.ENABLE_FALSE__VISIBLE_FALSE:
			btn.isEnabled = false;
			btn.gameObject.SetActive(false);
			break;
		}
	} // end _setBtnStu
	
	IEnumerator _waitToUnshowMsg() {
		yield return new WaitForSeconds(DEF_SHOW_MSG_TIME);
		unShowBetResultMsg();
	}

	/// <summary>
	/// A release event with isPressed false does nothing, and a null callback is skipped.
	/// </summary>
	public void _onReBet(GameObject button , bool isPressed) {
		if (isPressed) {
			if (m_cbReBet != null) {
				m_cbReBet();
			}
		}
	}
	
	public void _onClear(GameObject button , bool isPressed) {
		if (isPressed) {
			if (m_cbClear != null) {
				m_cbClear();
			}
		}
	} // end _onClear
	
	public void _onUnit(GameObject button , bool isPressed) {
		if (isPressed) {
			nextBetUnit();
		}
	} // end _onUnit
	
	public void _onConfirm(GameObject button , bool isPressed) {
		if (isPressed) {
			if (m_cbConfirm != null) {
				m_cbConfirm();
			}
		}
	} // end _onConfirm
	
} // end LanraLix_BetBarBtnMgr
