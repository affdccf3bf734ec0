using UnityEngine;

/// <summary>
/// 押注按鈕的相關控制
/// </summary>
public class LanraLix_BetBtnHnd : MonoBehaviour {
	/// <summary>
	/// 押注按鈕狀態
	/// </summary>
	public enum Status {
		CAN_CLICK , // 可點狀態
		LUCK_BRIGHT , // 不可點狀態，明亮
		LUCK_DARK , // 不可點狀態，昏暗
	} // end enum Status
	
	// input control from Designer
	public UISprite m_sptBg;
	public UISprite m_sptSymbol;
	public UILabel m_txtOdds;
	public UILabel m_txtBet;
	public LanraLix_UIBetBtn m_Btn;
	// end input control --------

	public int m_iBetIndex = -1;
	
	private int m_iOdds; // 賠率
	private int m_iBet; // 押注值

	private readonly Color DEF_COLOR_ODDS_DARK = new Color(0.0f , 0.5f , 0.5f);

	private Status m_sStu;
	[HideInInspector]
	public LanraLix_BetShineEfftHnd m_shineEfftHnd;

	public int Odds {
		get {
			return m_iOdds;
		} // end get
		
		set {
			m_iOdds = value;
			m_txtOdds.text = value + string.Empty;
		} // end set
	} // end Odds

	public int Bet {
		get {
			return m_iBet;
		} // end get
		
		set {
			m_iBet = value;
			m_txtBet.text = iG_RatioCtrl.Instance.CreditToCent(value , -1) + string.Empty;
		} // end set
	} // end Bet

	public delegate void cbFunc(LanraLix_BetBtnHnd btnHnd);
	public cbFunc m_cbOnBtnPressed = null;

	void Awake () {
		if (m_sptBg == null) {
			Debug.LogError("UISprite m_sptBg");
		}
		if (m_sptSymbol == null) {
			Debug.LogError("UISprite m_sptSymbol");
		}
		if (m_txtOdds == null) {
			Debug.LogError("UILabel m_txtOdds");
		}
		if (m_txtBet == null) {
			Debug.LogError("UILabel m_txtBet");
		}
		
		if (m_Btn == null) {
			m_Btn = gameObject.GetComponent<LanraLix_UIBetBtn>();
		}

		// Assigning onPress replaces any press handler already on m_Btn's object; if m_Btn is
		// still null here, this throws.
		UIEventListener.Get(m_Btn.gameObject).onPress = onBtnPress;
	}
	
	void Start() {
		// Only stops per-frame callbacks; presses still arrive through the listener registered in
		// Awake.
		enabled = false;
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	public void init() {
		setStatus(Status.LUCK_DARK);
		Odds = 0;
		Bet = 0;
	}
	
	/// <summary>
	/// 清除遊戲資料
	/// </summary>
	public void clear() {
		init();
		m_sptSymbol.transform.localScale = new Vector3(1 , 1 , 1); // 調整押注按鈕圖示的尺寸
	}
	
	/// <summary>
	/// 設定相關可點擊的控制項顏色顯示
	/// </summary>
	public void setEnableColor(bool bEnalbe) {
		m_sptBg.color = bEnalbe ? Color.white : Color.gray;
		m_sptSymbol.color = bEnalbe ? Color.white : Color.gray;
		m_txtOdds.color = bEnalbe ? Color.white : Color.gray;
		m_txtBet.color = bEnalbe ? Color.white : Color.gray;
	} // end setEnableColor()
	
	/// <summary>
	/// 設定按鈕狀態
	/// </summary>
	public void setStatus(Status stu) {
		// m_sStu starts as CAN_CLICK, the enum's zero value, so a first call with CAN_CLICK
		// returns here and leaves the button and colours as the scene set them.
		if (m_sStu == stu) {
			return;
		}
		
		bool enableBtn = false;
		bool enableColor = false;
		switch (stu) {
		case Status.CAN_CLICK:
			enableBtn = true;
			enableColor = true;
			break;
			
		case Status.LUCK_BRIGHT:
			enableBtn = false;
			enableColor = true;
			break;

		case Status.LUCK_DARK:
			enableBtn = false;
			enableColor = false;
			break;
		} // end switch

		m_Btn.isEnabled = enableBtn;
		setEnableColor(enableColor);
		m_sStu = stu;
	} // end setStatus()

	/// <summary>
	/// 押注按鈕壓下的效果
	/// </summary>
	public void onBtnPress(GameObject button , bool isPressed) {
		if (isPressed) {
			if (m_cbOnBtnPressed != null) {
				m_cbOnBtnPressed(this);
			}
		}
		// Runs on both press and release so the bright background follows the touch;
		// m_shineEfftHnd is assigned in LanraLix_BetBtnMgr.Start, so presses need that Start to
		// have run.
		m_shineEfftHnd.showBrightBg(isPressed);
	} // end onBtnPress()

} // end LanraLix_BetBtnHnd
