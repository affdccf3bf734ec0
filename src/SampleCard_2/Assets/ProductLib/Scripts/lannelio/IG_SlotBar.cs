/*
 * Runs a slot-machine control bar: bet level selection, spin, start, take and auto-spin buttons,
 * and a rolling win display. The child button scripts only raise the public static click flags.
 * Update reads each flag once per frame and runs its handler unless that button's disable flag is
 * set, then copies the disable flags onto the UIButton components. Callers supply bet levels and
 * money through SetBetLevel and SetMoney, get results through the registered callbacks, and report
 * reel progress through SetSpinState. Auto-spin runs from Update, which starts the next spin only
 * after SetSpinState reports the previous one finished.
 */
using UnityEngine;

public class IG_SlotBar : MonoBehaviour 
{
	/// <summary>
	/// Reel phases are reported from outside through SetSpinState. Only State_SpinFinish triggers
	/// work here; auto-spin and the hold-to-open panel both wait for it.
	/// </summary>
	public enum SpinState
	{
		State_SpinStart = 0,
		State_SpinStopRightNow,
		State_SpinSettle,
		State_SpinFinish,
	}
	
	/// <summary>
	/// Number of paylines. Every total bet is the selected level times this, e.g. level 2 with 9
	/// lines costs 18.
	/// </summary>
	public int m_iLines = 9;
	
	/// <summary>
	/// These are static so the separate button scripts can signal without a reference, and all
	/// instances share them. Update clears each flag when it reads it.
	/// </summary>
	public static bool m_bNegativeBtnClicked = false;
	public static bool m_bPositiveBtnClicked = false;
	public static bool m_bSpinBtnClicked = false;
	public static bool m_bSpinBtnHoldPressed = false;
	public static bool m_bStartBtnClicked = false;
	public static bool m_bAutoSpinBtnClicked = false;
	public static bool m_bTakeBtnClicked = false;
	
	/// <summary>
	/// Set by the Set...Disable methods. While one is true, Update drops that button's clicks and
	/// greys it out.
	/// </summary>
	private bool m_bNegativeBtnDisable = false;
	private bool m_bPositiveBtnDisable = false;
	private bool m_bSpinBtnDisable = false;
	private bool m_bStartBtnDisable = false;
	private bool m_bAutoSpinBtnDisable = false;
	private bool m_bTakeBtnDisable = false;
	
	private UIButton m_NegativeUIButton;
	private UIButton m_PositiveUIButton;
	
	private UIButton m_SpinUIButton;
	private UIButton m_StartUIButton;
	private UIButton m_AutoSpinUIButton;
	private UIButton m_TakeUIButton;
	
	private UILabel m_PlayLabel;
	private UILabel m_TotalPlayLabel;
	private UILabel m_AutoSpinLabel;
	
	private IG_NumberAnimation m_WinMoneyAnimation;
	
	private int[] m_BetLevelArray;
	/// <summary>
	/// Index into m_BetLevelArray. The affordability searches walk toward lower indexes to find a
	/// cheaper bet, so levels are expected to rise with the index.
	/// </summary>
	private int m_iCurrentBetLevelIndex;
	
	/// <summary>
	/// Last balance given to SetMoney. It is compared with level times m_iLines before bet changes
	/// and spins.
	/// </summary>
	private int m_iMoney;
	
	private SpinBtnClickedCB m_SpinBtnClickedCB = null;
	private StartBtnClickedCB m_StartBtnClickedCB = null;
	private ChangeAutoSpinStateCB m_ChangeAutoSpinStateCB = null;
	private TakeBtnClickedCB m_TakeBtnClickedCB = null;
	
	private NegativeBtnClickedCB m_NegativeBtnClickedCB = null;
	private PositiveBtnClickedCB m_PositiveBtnClickedCB = null;
	
	private GameObject m_SpinBtn;
	private GameObject m_StartBtn;
	private GameObject m_AutoSpinBtn;
	private GameObject m_TakeBtn;
	
	
	private GameObject m_AutoSpinPanel;
	/// <summary>
	/// While true, a spin click closes the panel instead of spinning.
	/// </summary>
	private bool m_bAutoSpinPanelOpened;

	/// <summary>
	/// Starts as finished, so the first manual spin needs enough money and the hold gesture can
	/// open the auto-spin panel.
	/// </summary>
	private SpinState m_SpinState = SpinState.State_SpinFinish;

	private bool m_bInAutoSpin;
	/// <summary>
	/// Set when Update starts an auto spin and cleared only by SetSpinState at finish, so the next
	/// auto spin waits for that report.
	/// </summary>
	private bool m_bWaitNextSpinFinish;
	/// <summary>
	/// Counts the auto spins still to start; it drops as each spin starts, not as it ends.
	/// </summary>
	private int m_iAutoSpinNumber;

	// Use this for initialization
	void Start () 
	{
		// Every child is looked up by a fixed hierarchy path. If a child is renamed or missing,
		// Find returns null and the next access throws.
		Transform playLabelTransform = this.gameObject.transform.Find("Play/Label");
		m_PlayLabel = playLabelTransform.gameObject.GetComponent<UILabel>();

		Transform totalPlayLabelTransform = this.gameObject.transform.Find("TotalPlay/Label");
		m_TotalPlayLabel = totalPlayLabelTransform.gameObject.GetComponent<UILabel>();

		Transform winLabelTransform = this.gameObject.transform.Find("Win/Label");
		m_WinMoneyAnimation = winLabelTransform.gameObject.GetComponent<IG_NumberAnimation>();
		

		Transform negativeBtnTransform = this.gameObject.transform.Find("Play/Negative");
		m_NegativeUIButton = negativeBtnTransform.gameObject.GetComponent<UIButton>();
		
		Transform positiveBtnTransform = this.gameObject.transform.Find("Play/Positive");
		m_PositiveUIButton = positiveBtnTransform.gameObject.GetComponent<UIButton>();
		
		Transform spinBtnTransform = this.gameObject.transform.Find("SpinBtn");
		m_SpinBtn = spinBtnTransform.gameObject;
		m_SpinUIButton = m_SpinBtn.GetComponent<UIButton>();
		
		Transform startBtnTransform = this.gameObject.transform.Find("StartBtn");
		m_StartBtn = startBtnTransform.gameObject;
		m_StartUIButton = m_StartBtn.GetComponent<UIButton>();
		
		Transform autoSpinBtnTransform = this.gameObject.transform.Find("AutoSpinBtn");
		m_AutoSpinBtn = autoSpinBtnTransform.gameObject;
		m_AutoSpinUIButton = m_AutoSpinBtn.GetComponent<UIButton>();

		Transform autoSpinLabelTransform = this.gameObject.transform.Find("AutoSpinBtn/Label");
		m_AutoSpinLabel = autoSpinLabelTransform.gameObject.GetComponent<UILabel>();


		Transform takeBtnTransform = this.gameObject.transform.Find("TakeBtn");
		m_TakeBtn = takeBtnTransform.gameObject;
		m_TakeUIButton = m_TakeBtn.GetComponent<UIButton>();



		Transform autoSpinPanelTransform = this.gameObject.transform.Find("AutoSpinPanel");
		m_AutoSpinPanel = autoSpinPanelTransform.gameObject;

		IG_SlotBarSpinNumBtn spinNumBtnScript = null;

		// All four count buttons share one handler, and each passes its own m_iSpinNumber.
		autoSpinPanelTransform = m_AutoSpinPanel.transform.Find("Spin1Btn");
		spinNumBtnScript = autoSpinPanelTransform.gameObject.GetComponent<IG_SlotBarSpinNumBtn>();
		spinNumBtnScript.SetSpinNumberBtnClickedCB(OnSpinNumberBtnClicked);

		autoSpinPanelTransform = m_AutoSpinPanel.transform.Find("Spin2Btn");
		spinNumBtnScript = autoSpinPanelTransform.gameObject.GetComponent<IG_SlotBarSpinNumBtn>();
		spinNumBtnScript.SetSpinNumberBtnClickedCB(OnSpinNumberBtnClicked);

		autoSpinPanelTransform = m_AutoSpinPanel.transform.Find("Spin3Btn");
		spinNumBtnScript = autoSpinPanelTransform.gameObject.GetComponent<IG_SlotBarSpinNumBtn>();
		spinNumBtnScript.SetSpinNumberBtnClickedCB(OnSpinNumberBtnClicked);

		autoSpinPanelTransform = m_AutoSpinPanel.transform.Find("Spin4Btn");
		spinNumBtnScript = autoSpinPanelTransform.gameObject.GetComponent<IG_SlotBarSpinNumBtn>();
		spinNumBtnScript.SetSpinNumberBtnClickedCB(OnSpinNumberBtnClicked);


		// Init must run last because it uses the labels, buttons and panel found above.
		Init();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Each flag is cleared even when its button is disabled, so a click on a disabled button
		// is dropped rather than kept for later.
		if(m_bNegativeBtnClicked)
		{
			m_bNegativeBtnClicked = false;
			if(!m_bNegativeBtnDisable) {
				OnNegativeBtnClicked();
			}
		}
		
		if(m_bPositiveBtnClicked)
		{
			m_bPositiveBtnClicked = false;
			if(!m_bPositiveBtnDisable) {
				OnPositiveBtnClicked();
			}
		}
		
		if(m_bSpinBtnClicked)
		{
			m_bSpinBtnClicked = false;
			if(!m_bSpinBtnDisable) {
				OnSpinBtnClicked();
			}
		}
		
		if(m_bSpinBtnHoldPressed)
		{
			m_bSpinBtnHoldPressed = false;
			if(!m_bSpinBtnDisable) {
				OnSpinBtnHoldPressed();
			}
		}
		
		if(m_bStartBtnClicked)
		{
			m_bStartBtnClicked = false;
			if(!m_bStartBtnDisable) {
				OnStartBtnClicked();
			}
		}
		
		if(m_bAutoSpinBtnClicked)
		{
			m_bAutoSpinBtnClicked = false;
			if(!m_bAutoSpinBtnDisable) {
				OnAutoSpinBtnClicked();
			}
		}
		
		if(m_bTakeBtnClicked)
		{
			m_bTakeBtnClicked = false;
			if(!m_bTakeBtnDisable) {
				OnTakeBtnClicked();
			}
		}



		// Disabled buttons are set to Disabled again every frame. An enabled button is reset to
		// Normal only when isEnabled reports false, so its current state isn't overwritten each
		// frame.
		if(m_bNegativeBtnDisable)
		{
			m_NegativeUIButton.SetState(UIButtonColor.State.Disabled, true);
			m_NegativeUIButton.enabled = false;
		}
		else
		{
			if(!m_NegativeUIButton.isEnabled)
			{
				m_NegativeUIButton.SetState(UIButtonColor.State.Normal, true);
				m_NegativeUIButton.enabled = true;
			}
		}
		
		if(m_bPositiveBtnDisable)
		{
			m_PositiveUIButton.SetState(UIButtonColor.State.Disabled, true);
			m_PositiveUIButton.enabled = false;
		}
		else
		{
			if(!m_PositiveUIButton.isEnabled)
			{
				m_PositiveUIButton.SetState(UIButtonColor.State.Normal, true);
				m_PositiveUIButton.enabled = true;
			}
		}
		
		if(m_bSpinBtnDisable)
		{
			m_SpinUIButton.SetState(UIButtonColor.State.Disabled, true);
			m_SpinUIButton.enabled = false;
		}
		else
		{
			if(!m_SpinUIButton.isEnabled)
			{
				m_SpinUIButton.SetState(UIButtonColor.State.Normal, true);
				m_SpinUIButton.enabled = true;
			}
		}
		
		if(m_bStartBtnDisable)
		{
			m_StartUIButton.SetState(UIButtonColor.State.Disabled, true);
			m_StartUIButton.enabled = false;
		}
		else
		{
			if(!m_StartUIButton.isEnabled)
			{
				m_StartUIButton.SetState(UIButtonColor.State.Normal, true);
				m_StartUIButton.enabled = true;
			}
		}
		
		if(m_bAutoSpinBtnDisable)
		{
			m_AutoSpinUIButton.SetState(UIButtonColor.State.Disabled, true);
			m_AutoSpinUIButton.enabled = false;
		}
		else
		{
			if(!m_AutoSpinUIButton.isEnabled)
			{
				m_AutoSpinUIButton.SetState(UIButtonColor.State.Normal, true);
				m_AutoSpinUIButton.enabled = true;
			}
		}
		
		if(m_bTakeBtnDisable)
		{
			m_TakeUIButton.SetState(UIButtonColor.State.Disabled, true);
			m_TakeUIButton.enabled = false;
		}
		else
		{
			if(!m_TakeUIButton.isEnabled)
			{
				m_TakeUIButton.SetState(UIButtonColor.State.Normal, true);
				m_TakeUIButton.enabled = true;
			}
		}

		// Starts one spin per finished round. E.g. choosing 3: this frame drops the count to 2 and
		// spins, and the same happens after each finish report. When the third spin starts the
		// count reaches 0, and OnAutoSpinBtnClicked leaves auto mode while that spin is still
		// running.
		if(m_bInAutoSpin && m_iAutoSpinNumber > 0 && m_SpinState == SpinState.State_SpinFinish && !m_bWaitNextSpinFinish)
		{
			m_bWaitNextSpinFinish = true;

			m_iAutoSpinNumber--;

			SetAutoSpinBtnNumber(m_iAutoSpinNumber);

			OnSpinBtnClicked();

			if(m_iAutoSpinNumber == 0) {
				OnAutoSpinBtnClicked();
			}
		}
	}

	/// <summary>
	/// Resets the bar to idle: the win shows 0, the bet labels show 1 and 1×m_iLines, only the spin
	/// button is visible and the panel is closed. SetMoney(0) then reruns the affordability check
	/// with no money.
	/// </summary>
	void Init()
	{
		m_bNegativeBtnClicked = false;
		m_bPositiveBtnClicked = false;
		SetWinMoneyNow(0);
		SetPlayLabelAndTotalPlayLabel(1);

		// These buttons start disabled and are enabled later, once SetBetLevel or SetMoney finds
		// an affordable level.
		SetPositiveNegativeBtnsDisable(true);
		SetSpinBtnDisable(true);

		SetSpinBtnActive(true);
		SetStartBtnActive(false);
		SetAutoSpinBtnActive(false);
		SetTakeBtnActive(false);

		m_AutoSpinPanel.SetActive(false);
		m_bAutoSpinPanelOpened = false;

		bool bEnoughNextSpin;
		SetMoney(0, out bEnoughNextSpin);
	}
	
	/// <summary>
	/// Steps the bet down one level, wrapping from the lowest level to the highest, then walks down
	/// to the largest level the money covers. E.g. levels {1,2,5}, 9 lines, money 20 at index 0: it
	/// wraps to index 2 (45 &gt; 20), then index 1 fits (18 ≤ 20) and is kept.
	/// </summary>
	void OnNegativeBtnClicked()
	{
		if(m_BetLevelArray != null && m_BetLevelArray.Length > 0)
		{

			m_iCurrentBetLevelIndex--;
			if(m_iCurrentBetLevelIndex < 0)
			{
				m_iCurrentBetLevelIndex = m_BetLevelArray.Length - 1;
			}

			//就目前金額可以下最多的注
			bool bCanBet = false;
			for(int i=m_iCurrentBetLevelIndex; i >= 0; i--)
			{
				if(m_iMoney >= m_BetLevelArray[i] * m_iLines)
				{
					m_iCurrentBetLevelIndex = i;
					bCanBet = true;
					break;
				}
			}

			//連最小的下注都不足了 直接用最小的下注還有提示訊息
			if(!bCanBet)
			{
				m_iCurrentBetLevelIndex = 0;

				TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Warning,
				                                      TopViewModel.MessageUI_BtnType.OnlyConfirm,
				                                      lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.ERRORID_COIN_NOT_ENOUGH));
			}


			SetPlayLabelAndTotalPlayLabel(m_BetLevelArray[m_iCurrentBetLevelIndex]);

			if(m_NegativeBtnClickedCB != null)
			{
				m_NegativeBtnClickedCB();
			}

		}
	}
	
	/// <summary>
	/// Steps the bet up one level; past the top it wraps to 0. A level the money doesn't cover also
	/// drops back to 0, with no search below it. The warning appears only if the step began at
	/// index 0. E.g. levels {1,2,5}, 9 lines, money 12: from index 0, level 2 costs 18 &gt; 12, so
	/// the bet stays at 0 and the warning shows.
	/// </summary>
	void OnPositiveBtnClicked()
	{
		if(m_BetLevelArray != null && m_BetLevelArray.Length > 0)
		{

			int iOldIndex = m_iCurrentBetLevelIndex;

			m_iCurrentBetLevelIndex++;
			if(m_iCurrentBetLevelIndex >= m_BetLevelArray.Length)
			{
				m_iCurrentBetLevelIndex = 0;
			}
			else
			{
				if(m_iMoney < m_BetLevelArray[m_iCurrentBetLevelIndex] * m_iLines)
				{
					m_iCurrentBetLevelIndex = 0;

					if(iOldIndex == 0)
					{
						TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Warning,
						                                      TopViewModel.MessageUI_BtnType.OnlyConfirm,
						                                      lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.ERRORID_COIN_NOT_ENOUGH));
					}
				}
			}

			SetPlayLabelAndTotalPlayLabel(m_BetLevelArray[m_iCurrentBetLevelIndex]);

			if(m_PositiveBtnClickedCB != null)
			{
				m_PositiveBtnClickedCB();
			}
		}
	}

	/// <summary>
	/// Shows the per-line bet and the total, e.g. 5 with 9 lines shows 5 and 45.
	/// </summary>
	void SetPlayLabelAndTotalPlayLabel(int iPlayNumber)
	{
		m_PlayLabel.text = iPlayNumber.ToString();
		m_TotalPlayLabel.text = (iPlayNumber * m_iLines).ToString();
	}

	public void SetNegativeBtnClickedCB(NegativeBtnClickedCB cb)
	{
		m_NegativeBtnClickedCB = cb;
	}

	public void SetPositiveBtnClickedCB(PositiveBtnClickedCB cb)
	{
		m_PositiveBtnClickedCB = cb;
	}

	public void SetWinMoneyNow(int iMoney)
	{
		m_WinMoneyAnimation.SetTargetNumberNow(iMoney);
	}

	public void SetWinMoney(int iMoney)
	{
		m_WinMoneyAnimation.SetTargetNumber(iMoney);
	}

	public void SetWinMoneyRollingTime(double dRollingTime)
	{
		m_WinMoneyAnimation.SetRollingTime(dRollingTime);
	}

	public void AddWinMoneyNow(int iAddMoney)
	{
		m_WinMoneyAnimation.AddTargetNumberNow(iAddMoney);
	}

	public void AddWinMoney(int iAddMoney)
	{
		m_WinMoneyAnimation.AddTargetNumber(iAddMoney);
	}

	public void SetFinishRollingCB(FinishRollingCB cb)
	{
		m_WinMoneyAnimation.SetFinishRollingCB(cb);
	}

	//positive和negative btn只有一個disable 這裡會一起disable
	public void SetPositiveNegativeBtnsDisable(bool bDisable)
	{
		m_bNegativeBtnDisable = bDisable;
		m_bPositiveBtnDisable = bDisable;
	}

	/// <summary>
	/// Replaces the levels and resets to the lowest one; the money check that follows may then
	/// leave the buttons disabled. A null or empty array disables both +/- and spin.
	/// </summary>
	public void SetBetLevel(int[] betLevelArray)
	{
		m_BetLevelArray = betLevelArray;
		m_iCurrentBetLevelIndex = 0;

		if(m_BetLevelArray != null && m_BetLevelArray.Length > 0)
		{
			SetPlayLabelAndTotalPlayLabel(m_BetLevelArray[m_iCurrentBetLevelIndex]);
		}

		_CheckMoneyEnoughBet();
	}

	//亂數之後強制指定下注 用在trial mode 
	public void SetBetForce(int iBet)
	{
		// Picks the last level that is not above iBet, e.g. levels {1,2,5} with iBet 3 gives index
		// 1. The labels still show iBet itself, so they can differ from the level that was picked.
		if(m_BetLevelArray != null && m_BetLevelArray.Length > 0)
		{
			m_iCurrentBetLevelIndex = 0;
			for(int i=0; i<m_BetLevelArray.Length; i++)
			{
				if(m_BetLevelArray[i] > iBet)
				{
					//應該不會有這種情況
					break;
				}
				
				m_iCurrentBetLevelIndex = i;
			}
		}
		
		SetPlayLabelAndTotalPlayLabel(iBet);
	}

	//使用此函數告知slotbar現在的金額，它會檢查現有的注加倍是否可以下，
	//若可下注:positive、negative、spinbtn可按
	//若不可:positinve、negative不可按，spinbtn可按(最後一場要把所有金額spin完)
	public void SetMoney(int iMoney, out bool bEnoughNextSpin, bool bIgnoreCheckBtn = false)
	{
		// Stores the balance, then rechecks the bet. bEnoughNextSpin is true only when some level
		// at or below the current one is affordable.
		m_iMoney = iMoney;

		bEnoughNextSpin = _CheckMoneyEnoughBet(bIgnoreCheckBtn);
	}

	//bIgnoreCheckBtn:當金額不足連最小的下注都不足時，若bIgnoreCheckBtn不用管positive、negative、spinbtn的鈕能不能按
	bool _CheckMoneyEnoughBet(bool bIgnoreCheckBtn = false)
	{
		// Searches from the current level downward and keeps the first level the money covers.
		// E.g. levels {1,2,5}, 9 lines, money 30 at index 2 settles on index 1 (cost 18). On
		// success, buttons are enabled only outside auto-spin. When nothing fits, the buttons
		// change only if bIgnoreCheckBtn is true, which drops to index 0 and disables +/- and
		// spin.
		bool bRet = false;

		if(m_BetLevelArray != null && m_BetLevelArray.Length > 0)
		{
			bool bNotEnough = true;
			for(int i=m_iCurrentBetLevelIndex; i>=0; i--)
			{
				if(m_iMoney >= m_BetLevelArray[i] * m_iLines)
				{
					m_iCurrentBetLevelIndex = i;
					SetPlayLabelAndTotalPlayLabel(m_BetLevelArray[m_iCurrentBetLevelIndex]);

					bNotEnough = false;
					if(!m_bInAutoSpin) {
						SetPositiveNegativeBtnsDisable(bNotEnough);
						SetSpinBtnDisable(bNotEnough);
					}
					break;
				}
			}

			if(bNotEnough)
			{
				if(bIgnoreCheckBtn)
				{
					m_iCurrentBetLevelIndex = 0;
					SetPlayLabelAndTotalPlayLabel(m_BetLevelArray[m_iCurrentBetLevelIndex]);

					SetPositiveNegativeBtnsDisable(bNotEnough);
					SetSpinBtnDisable(bNotEnough);
				}


				bRet = false;
			}
			else
			{
				bRet = true;
			}
		}
		else
		{
			// With no bet levels there is nothing to bet, so +/- and spin are disabled.
			SetPositiveNegativeBtnsDisable(true);
			SetSpinBtnDisable(true);
			bRet = false;
		}

		return bRet;
	}

	public void SetSpinBtnClickedCB(SpinBtnClickedCB cb)
	{
		m_SpinBtnClickedCB = cb;
	}

	public void SetStartBtnClickedCB(StartBtnClickedCB cb)
	{
		m_StartBtnClickedCB = cb;
	}

	public void SetChangeAutoSpinStateCB(ChangeAutoSpinStateCB cb)
	{
		m_ChangeAutoSpinStateCB = cb;
	}

	public void SetTakeBtnClickedCB(TakeBtnClickedCB cb)
	{
		m_TakeBtnClickedCB = cb;
	}


	public void SetSpinBtnDisable(bool bDisable)
	{
		m_bSpinBtnDisable = bDisable;
	}
	
	public void SetStartBtnDisable(bool bDisable)
	{
		m_bStartBtnDisable = bDisable;
	}
	
	public void SetAutoSpinBtnDisable(bool bDisable)
	{
		m_bAutoSpinBtnDisable = bDisable;
	}
	
	public void SetTakeBtnDisable(bool bDisable)
	{
		m_bTakeBtnDisable = bDisable;
	}

	/// <summary>
	/// A click while the auto-spin panel is open only closes the panel. Otherwise the callback gets
	/// the total bet, e.g. level 2 × 9 lines = 18. The money check is skipped while a spin is
	/// running, so a click during a spin still reaches the callback.
	/// </summary>
	void OnSpinBtnClicked()
	{
		if(m_bAutoSpinPanelOpened)
		{
			m_bAutoSpinPanelOpened = false;
			m_AutoSpinPanel.SetActive(m_bAutoSpinPanelOpened);
		}
		else if(m_SpinBtnClickedCB != null && m_BetLevelArray != null && m_BetLevelArray.Length > 0)
		{
			if(m_iMoney >= m_BetLevelArray[m_iCurrentBetLevelIndex] * m_iLines || m_SpinState != SpinState.State_SpinFinish)
			{
				m_SpinBtnClickedCB(m_BetLevelArray[m_iCurrentBetLevelIndex] * m_iLines);

				// Only SetSpinState moves the state on from here. Auto-spin and the hold gesture
				// stay blocked until it reports finish.
				m_SpinState = SpinState.State_SpinStart;
			}
			else
			{
				TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Warning,
				                                      TopViewModel.MessageUI_BtnType.OnlyConfirm,
				                                      lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.ERRORID_COIN_NOT_ENOUGH));
			}
		}
	}

	void OnSpinBtnHoldPressed()
	{
		// The hold gesture opens the count panel only between spins.
		if(m_SpinState == SpinState.State_SpinFinish)
		{
			m_bAutoSpinPanelOpened = true;
			m_AutoSpinPanel.SetActive(m_bAutoSpinPanelOpened);
		}
	}

	void OnStartBtnClicked()
	{
		if(m_StartBtnClickedCB != null)
		{
			m_StartBtnClickedCB();
		}
	}

	/// <summary>
	/// Always leaves auto-spin mode. It then re-enables spin, notifies the callback and rechecks
	/// money, so +/- come back if some level fits.
	/// </summary>
	void OnAutoSpinBtnClicked()
	{
		m_bInAutoSpin = false;

		SetSpinBtnDisable(false);

		if(m_ChangeAutoSpinStateCB != null)
		{
			m_ChangeAutoSpinStateCB(m_bInAutoSpin);
		}

		_CheckMoneyEnoughBet();
	}

	void OnTakeBtnClicked()
	{
		if(m_TakeBtnClickedCB != null)
		{
			m_TakeBtnClickedCB();
		}
	}

	public void SetSpinBtnActive(bool bActive)
	{
		m_SpinBtn.SetActive(bActive);
	}

	public void SetStartBtnActive(bool bActive)
	{
		m_StartBtn.SetActive(bActive);
	}

	public void SetAutoSpinBtnActive(bool bActive)
	{
		m_AutoSpinBtn.SetActive(bActive);
	}

	public void SetTakeBtnActive(bool bActive)
	{
		m_TakeBtn.SetActive(bActive);
	}

	public void SetSpinState(SpinState state)
	{
		m_SpinState = state;

		if(m_SpinState == SpinState.State_SpinStart)
		{
		}
		else if(m_SpinState == SpinState.State_SpinStopRightNow)
		{

		}
		else if(m_SpinState == SpinState.State_SpinSettle)
		{
			
		}
		else
		{
			// This last branch handles State_SpinFinish. Clearing the wait flag lets Update start
			// the next auto spin, and auto-spin stops early when the next bet can't be afforded.
			m_bWaitNextSpinFinish = false;

			if(m_bInAutoSpin && m_iMoney < m_BetLevelArray[m_iCurrentBetLevelIndex] * m_iLines)
			{
				OnAutoSpinBtnClicked();
			}

			// Enabling the buttons before _CheckMoneyEnoughBet matters. Called without
			// bIgnoreCheckBtn, that check disables buttons only when there are no levels, so with
			// too little money +/- and spin stay usable.
			if(!m_bInAutoSpin)
			{
				SetPositiveNegativeBtnsDisable(false);
				SetSpinBtnDisable(false);
			}

			_CheckMoneyEnoughBet();

		}
	}

	void SetAutoSpinBtnNumber(int iSpinNumber)
	{
		m_AutoSpinLabel.text = iSpinNumber.ToString();
	}

	void OnSpinNumberBtnClicked(int iSpinNumber)
	{
		// Turns on auto-spin only if the current bet is affordable; the panel closes either way.
		// This only sets the count and the mode, and Update starts the spins.
		if(m_BetLevelArray != null && m_BetLevelArray.Length > 0)
		{
			if(m_iMoney < m_BetLevelArray[m_iCurrentBetLevelIndex] * m_iLines)
			{
				m_bAutoSpinPanelOpened = false;
				m_AutoSpinPanel.SetActive(m_bAutoSpinPanelOpened);


				TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Warning,
				                                      TopViewModel.MessageUI_BtnType.OnlyConfirm,
				                                      lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.ERRORID_COIN_NOT_ENOUGH));
			}
			else
			{
				m_iAutoSpinNumber = iSpinNumber;
				SetAutoSpinBtnNumber(m_iAutoSpinNumber);

				m_bAutoSpinPanelOpened = false;
				m_AutoSpinPanel.SetActive(m_bAutoSpinPanelOpened);


				m_bInAutoSpin = true;

				if(m_ChangeAutoSpinStateCB != null)
				{
					m_ChangeAutoSpinStateCB(m_bInAutoSpin);
				}
			}
		}
	}
}
