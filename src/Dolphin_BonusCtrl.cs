/*
 * Runs the bonus chest-picking round as a state machine polled every frame: Update dispatches on
 * m_iStu, and each handler checks boolean flags before moving to the next state. Network acks,
 * chest animations, the dolphin and the money counters set these flags through callbacks. One pick
 * goes through a click, a spin request, opening the chest with the symbol and odds from
 * Dolphin_GameData, and a settle request. After that the round returns to WAIT_CLICK, switches
 * stage, or shows the You Win result. Coroutines park the machine in WAIT while timed bubble and
 * fade effects play, then set INIT. A reconnect notice saves the current state and resumes it once
 * the lobby join completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dolphin;

public class Dolphin_BonusCtrl : MonoBehaviour {
	public TweenAlpha m_tweenBK;
	public IG_TopBar m_topBar;
	public Dolphin_BonusLowerPartHnd m_barHnd;
	public GameObject m_goBonusStart;
	public UIButton m_btnStart;
	public UIButton m_btnTake;

	public Dolphin_YouWinHnd m_youWinHnd;
	public Dolphin_BonusDolphinHnd m_DolphinHnd;
	public List<Dolphin_BonusChestHnd> m_vecChestHnd;
	public Dolphin_BonusStageAllHnd m_stgAllHnd;
	public Dolphin_BonusWinSymbolAllHnd m_winSymbolHnd;
	public Dolphin_BonusTimesAllHnd m_timesHnd;

	public ParticleSystem m_psNextBubble;
	public ParticleSystem m_psChgBubble;

	/// <summary>
	/// Passed to the top bar in Start as the rolling time for its money counter.
	/// </summary>
	public int m_iMoneyRollingTime = 2;

	/// <summary>
	/// True unless the command sender is in local mode; local mode uses the fixed odds and times
	/// written in uiInit and Init.
	/// </summary>
	private bool m_bNetwork;

	private bool m_bStart;					// Go起始動畫有沒有播完
	private bool m_bChestClick;				// 是否點擊了寶箱
	private bool m_bBonusSpinAck;			// 等待 BonusSpinAck
	private bool m_bBonusSettleAck;			// 等待 BonusSettleAck
	private bool m_bChestOpened;			// 等待 打開寶箱的動畫播完
	private bool m_bChestSymbolOK;			// 等待 開寶箱的符號動畫播完
	private bool m_bDolphinActionOK;		// 海豚跳舞或海豚死掉播放OK
	private bool m_bYouWinRollingOK;		// 等待 數字出來就結束(跑數字還是要按Take)
	private bool m_bUsrMoneyRollingOK;

	/// <summary>
	/// Set in onChestBtnClick and read in WaitSpinAck to choose which chest handler plays the
	/// opening.
	/// </summary>
	private int m_iClickChestInx;			// 這次點到的是幾號寶箱
	/// <summary>
	/// Incremented in WaitSpinAck after the ack, not at the click; reset on Start and on every
	/// stage reset; _chkChestCanClick compares it with the chest count.
	/// </summary>
	private int m_iOpenNum;					// 已經開過的寶箱數量
	/// <summary>
	/// Base value for the top bar balance; re-read from the user client after each settle and
	/// shifted by onMoneyAdded and onLiveMoneyAdded; onTakeClick compares the final balance with
	/// it.
	/// </summary>
	private int m_iNowMoney;				// 遊戲中第一次持有的金額

	/// <summary>
	/// WAIT has no case in Update, so in that state the machine idles until a coroutine or UI event
	/// sets another state.
	/// </summary>
	private enum BonusState
	{
		NONE = -1,
		WAIT = 0,							// 等待暫停
		UI_INIT,
		INIT,
		WAIT_CLICK,
		WAIT_SPIN_ACK,						// (等待 Spin Ack)
		DO_OPEN,
		SEND_SETTLE,
		WAIT_SETTLE_ACK,					// 等待 Settle Ack
		CHANGE_STAGE,						// 要做切換畫面動畫
		NEXT_STAGE,							// 進下一關
		RESULT,
		EXIT,								// You Win數字結束，玩家按下Take
		WAIT_JOIN_COMPLETE,
	};
	private BonusState m_iStu = BonusState.NONE;
	/// <summary>
	/// State to resume when WaitJoinComplete sees the lobby join finish.
	/// </summary>
	private BonusState m_iBefStu = BonusState.NONE;

	/// <summary>
	/// Indices of chests opened in the current stage; used to ignore repeated clicks and to skip
	/// those chests when recoloring.
	/// </summary>
	private List<int> m_vecOpenNo;			// 保存已經點過的寶箱編號
	private Dolphin_BonusSoundMgr m_sndMgr;

	// Use this for initialization
	private void Awake()
	{
		m_vecOpenNo = new List<int>();
		_Clear();
	}

	void Start () {
		trace("█ Bonus Start █");	
		if( m_tweenBK == null ) Debug.LogError("黑畫面沒拉進來!!");
		if( m_topBar == null ) Debug.LogError("上方bar沒拉進來!!");
		if( m_vecChestHnd == null ) Debug.LogError("Please set the ChestHnd into the List! --> 六個寶箱要拉進來!!");
		if( m_stgAllHnd == null ) Debug.LogError("StageHnd 沒有拉進來!!(StageTable)");
		if( m_winSymbolHnd == null ) Debug.LogError("winSymbolHnd 沒有拉進來!!(SymbolTable)");
		if( m_timesHnd == null ) Debug.LogError("timesHnd 沒有拉進來!!(TimesTable)");

		m_bNetwork = !iG_cmdSender.Instance.isLocalMode;
		// The fade object is shown but its tween stays off until waitToShowBonusStart sets the
		// values and enables it.
		m_tweenBK.gameObject.SetActive(true);
		m_tweenBK.enabled = false;

		m_topBar.SetMoneyRollingTime(m_iMoneyRollingTime);

		// The Start button's parent is shown while the button itself stays hidden;
		// waitToShowBonusStart reveals the button about four seconds later (1 s plus 3 s).
		m_btnStart.transform.parent.gameObject.SetActive(true);			// --> Dolphin_BonusStartBtn.gameObject
		m_btnStart.gameObject.SetActive(false);							// --> Dolphin_BonusStart.gameObject
		m_goBonusStart.SetActive(false);
		m_btnTake.isEnabled = false;
		m_youWinHnd.clear();	// 關閉You Win暫時用

		m_iStu = BonusState.UI_INIT;
	}
	
	// Update is called once per frame
	void Update () {
		// Handlers that do one-shot work change m_iStu first, so the next frame does not repeat
		// the action.
		switch( m_iStu )
		{
		case BonusState.UI_INIT:			uiInit();			break;
		case BonusState.INIT:				Init();				break;							
		case BonusState.WAIT_CLICK:			WaitClick();		break;
		case BonusState.WAIT_SPIN_ACK:		WaitSpinAck();		break;
		case BonusState.DO_OPEN:			DoOpen();			break;
		case BonusState.SEND_SETTLE:		SendSettle();		break;
		case BonusState.WAIT_SETTLE_ACK:	WaitSettleAck();	break;
		case BonusState.CHANGE_STAGE:		ChgStage();			break;
		case BonusState.NEXT_STAGE:			NextStage();		break;
		case BonusState.RESULT:				ShowResult();		break;
		case BonusState.EXIT:				ExitBonus();		break;
		case BonusState.WAIT_JOIN_COMPLETE: WaitJoinComplete();	break;
	
		}
	}

	/// <summary>
	/// Ack handlers are added with +=, but the DolphinClient callbacks are assigned with =,
	/// replacing whatever handler was there.
	/// </summary>
	void OnEnable()
	{
		// 註冊Event
		Dolphin_Join_Recv.Instance.dgBonusSpinAck += new Dolphin_Join_Recv.delegateDef( this.onRecvBonusSpinAck );
		Dolphin_Join_Recv.Instance.dgBonusSettleAck += new Dolphin_Join_Recv.delegateDef( this.onRecvBonusSettleAck );
		Dolphin.DolphinClient.Instance.dgOnMoneyChange = this.onMoneyChange;
		Dolphin.DolphinClient.Instance.dgOnMoneyAdded = this.onMoneyAdded;
		Dolphin.DolphinClient.Instance.dgOnLiveMoneyAdded = this.onLiveMoneyAdded;
		Dolphin.DolphinClient.Instance.dgOnReconnectNotify = this.onReconnectNotify;
	}

	void OnDisable()
	{
		// 移除Event註冊
		Dolphin_Join_Recv.Instance.dgBonusSpinAck -= new Dolphin_Join_Recv.delegateDef( this.onRecvBonusSpinAck );
		Dolphin_Join_Recv.Instance.dgBonusSettleAck -= new Dolphin_Join_Recv.delegateDef( this.onRecvBonusSettleAck );
		Dolphin.DolphinClient.Instance.dgOnMoneyChange -= this.onMoneyChange;
		Dolphin.DolphinClient.Instance.dgOnMoneyAdded -= this.onMoneyAdded;
		Dolphin.DolphinClient.Instance.dgOnLiveMoneyAdded -= this.onLiveMoneyAdded;
		Dolphin.DolphinClient.Instance.dgOnReconnectNotify -= this.onReconnectNotify;

		// Chest listeners are removed as well, so a disabled controller receives no chest clicks.
		_rmChestListener();
	}

	void OnDestroy()
	{
		// 移除Event註冊
		Dolphin_Join_Recv.Instance.dgFeverSpinAck -= new Dolphin_Join_Recv.delegateDef( this.onRecvBonusSpinAck );
		Dolphin_Join_Recv.Instance.dgFeverSettleAck -= new Dolphin_Join_Recv.delegateDef( this.onRecvBonusSettleAck );

		_rmChestListener();

		m_sndMgr.StopAll();

		_Clear();
	}

	// -------- MAIN LOGIC -- BEGIN -------- //

	private void uiInit()
	{
		// Switching to WAIT at once makes this run a single time; waitToShowBonusStart moves on to
		// INIT one second later.
		m_iStu = BonusState.WAIT;

		if( m_bNetwork )
		{
			m_winSymbolHnd.setInitValue( Dolphin_GameData.m_gameSetting.m_vecBonusSymbolOdds );
		}
		else
		{
			m_winSymbolHnd.setInitValue( new List<int>(){ 1, 2, 5, 10, 20 } );
		}

		m_barHnd.init();
		m_topBar.SetHomeBtnDisable(true);
		m_topBar.SetInfoBtnDisable(true);
		m_topBar.SetHomeBtnClickedCB(onBtnHomeClick);

		if( m_bNetwork )
		{
			// 斷線後的顯示
			if( Dolphin_GameData.m_nextStatus != 2 )
			{
				var _recoverData = Dolphin_GameData.m_recoverData;
				m_timesHnd.setInitShow(_recoverData.m_remainingBonusGameTimes);
				m_barHnd.m_txtBet.text = _recoverData.m_curLineBet.ToString();
				int _iTotalBet = _recoverData.m_curLineBet * _recoverData.m_curSelectLine;
				m_barHnd.m_txtTotalBet.text = _iTotalBet.ToString();
				Dolphin_GameData.m_iTotalBet = _iTotalBet;
				m_barHnd.m_numaniWin.SetTargetNumberNow(_recoverData.m_bonusGameTotalWin);
			}
			else	// 正常斷線
			{
				m_timesHnd.setInitShow(Dolphin_GameData.m_remainingBonusGameTimes);
			}

			// Captured as the starting balance shown in the top bar.
			m_iNowMoney = Dolphin.DolphinClient.Instance.m_userClient.money;
			m_topBar.SetMoneyNow( m_iNowMoney );	
		}
		else
		{
			m_timesHnd.setInitShow(2);
		}
		
		m_sndMgr = Dolphin_BonusSoundMgr.Instance;
		m_stgAllHnd.init();
		m_psNextBubble.Play();
		m_sndMgr.Play(0);

		StartCoroutine( waitToShowBonusStart() );
	}

	private void Init()
	{
		m_iStu = BonusState.WAIT_CLICK;

		if( m_bNetwork )
		{
			// The level comes from the recovery data when the next status is not 2, otherwise from
			// m_level.
			var _level = (Dolphin_GameData.m_nextStatus != 2) ? Dolphin_GameData.m_recoverData.m_bonusGameLevel : Dolphin_GameData.m_level;

			m_stgAllHnd.goStage( _level , Dolphin_GameData.m_gameSetting.m_vecBonusLevelOdds);

			int _iNewMusicIndex = -1, _iOldMusicIndex = -1;
			// Levels below 5 use music track 1 and levels 5 and up use track 2. The other track is
			// stopped and the new one started only if it is not already playing, so music
			// continues across stages in the same band. Going from level 4 to 5 stops track 1 and
			// starts track 2.
			if( _level < 5 )
			{
				_iNewMusicIndex = 1;
				_iOldMusicIndex = 2;
			}
			else
			{
				_iNewMusicIndex = 2;
				_iOldMusicIndex = 1;
			}

			if( m_sndMgr.getSound( _iOldMusicIndex ).isPlaying )
			{
				m_sndMgr.Stop( _iOldMusicIndex );
			}

			if( !m_sndMgr.getSound( _iNewMusicIndex ).isPlaying )
			{
				m_sndMgr.PlayMusic( _iNewMusicIndex );
			}
		}
		else
		{
			// 自己寫測試用倍數 ( 順時針矩陣 )
			m_stgAllHnd.goStage( 0, new List<int>(){
				50, 100, 150, 200, 300,
				400, 500, 600, 700, 1000,
				0, 0, 0, 0, 0,
			});
		}

		trace("█ Init 初始Bonus畫面OK，切換到 WAIT_CLICK");
	}

	private void WaitClick()
	{
		if(m_bChestClick)
		{
			// The state changes before sending, so one click sends exactly one spin request.
			m_iStu = BonusState.WAIT_SPIN_ACK;
			trace("█ WAIT_CLICK 寶箱已點擊 - 切換到WAIT_SPIN_ACK");

			Dolphin_Join_Send.Instance.Send_BonusSpinReq();
		}
	}

	private void WaitSpinAck()
	{
		if(m_bBonusSpinAck)
		{
			// The clicked chest opens with the symbol and odds the ack stored in Dolphin_GameData;
			// its two callbacks set m_bChestOpened and m_bChestSymbolOK for DoOpen.
			m_iStu = BonusState.DO_OPEN;
			m_iOpenNum++;

			// 打開寶箱動畫
			m_vecChestHnd[m_iClickChestInx].OpenChest(
				Dolphin_GameData.m_bonusSymbol, 
				Dolphin_GameData.m_bonusOdds,
				onOpenChestOK,
				onChestSymbolOK );

			// Random.Range with ints yields 0 to 9; odd values pick sound 3 and even values sound
			// 4, five values each.
			m_sndMgr.Play( Random.Range(0, 10) % 2 == 1 ? 3 : 4 );

			m_sndMgr.PlayDelay( 12, 0.5f );

			trace("█ WAIT_SPIN_ACK WaitSpinAck OK - 打開寶箱，切換到等待打開寶箱，m_iOpenNum = " + m_iOpenNum );
		}
	}

	private void DoOpen()
	{
		if( m_bChestOpened )
		{
			// Cleared at once so the symbol reaction below runs once, although DoOpen is polled
			// every frame until the symbol flag is set.
			m_bChestOpened = false;

			trace("█ DO_OPEN 寶箱已打開");

			// Symbol 0 fades the dolphin out; every other symbol plays the happy animation, and
			// symbol 6 plays sound 8 with no symbol-table effect. Each path ends in
			// onDolphinActionOK, which WaitSettleAck waits for.
			switch( Dolphin_GameData.m_bonusSymbol )
			{
			case 0:     // 海豚死掉
				m_DolphinHnd.doDie(onDolphinActionOK);
				m_sndMgr.Play(10);
				break;
			case 4:		// 海豚跳舞
				m_DolphinHnd.doHappy(onDolphinActionOK);
				m_winSymbolHnd.showEffect( Dolphin_GameData.m_bonusSymbol );
				break;
			case 5:		// Fish，海豚跳舞
				m_winSymbolHnd.showEffect( Dolphin_GameData.m_bonusSymbol );
				m_DolphinHnd.doHappy(onDolphinActionOK);
				break;
			case 6:		// Text:Bonus Again，海豚跳舞
				m_DolphinHnd.doHappy(onDolphinActionOK);
				m_sndMgr.Play(8);
				break;
			default:	// Jellyfish、Crabe、Seahorse，海豚跳舞
				m_DolphinHnd.doHappy(onDolphinActionOK);
				m_winSymbolHnd.showEffect( Dolphin_GameData.m_bonusSymbol );
				break;
			}
		}

		// Moving on needs only the symbol callback; the dolphin animation is awaited later, in
		// WaitSettleAck.
		if( m_bChestSymbolOK )
		{
			trace("█ DO_OPEN Symbol動畫結束，流程往下");
			m_iStu = BonusState.SEND_SETTLE;
		}
	}

	private void SendSettle()
	{
		trace("█ SEND_SETTLE");
		m_iStu = BonusState.WAIT_SETTLE_ACK;

		// The win counter jumps to the total win before the settle request is sent.
		m_barHnd.m_numaniWin.SetTargetNumberNow( Dolphin_GameData.m_totalWin );

		Dolphin_Join_Send.Instance.Send_BonusSettleReq();
	}

	private void WaitSettleAck()
	{
		// Both the settle ack and the dolphin animation must finish, in either order.
		if( m_bBonusSettleAck && m_bDolphinActionOK )
		{
			trace("█ WAIT_SETTLE_ACK settleAck OK");
			m_iStu = BonusState.WAIT;
			m_winSymbolHnd.stopEffect();

			m_iNowMoney = Dolphin.DolphinClient.Instance.m_userClient.money;
			_updUsrMoney();

			// Only the wait flags are reset here; m_iOpenNum and m_vecOpenNo persist, so opened
			// chests stay excluded for the rest of the stage.
			_Clear();

			switch( Dolphin_GameData.m_bonusSymbol )
			{
			case 0:
				// 還有下一關
				if( Dolphin_GameData.m_nextStatus == 2 )	
				{
					// With a next status of 2 after a death, the dolphin fades back in, a bonus
					// life is counted down, and play continues if chests remain.
					m_DolphinHnd.doRelive();
					m_sndMgr.Play(14);

					m_timesHnd.setTimesDecrease( Dolphin_GameData.m_remainingBonusGameTimes );

					if( _chkChestCanClick() )
					{
						trace("切換到 WAIT_CLICK 等待玩家開寶箱");
						_addChestListener();
						_setAllChestUpdateColor( true, true );

						m_iStu = BonusState.WAIT_CLICK;
					}
					else
					{
						trace("寶箱都開了，切換到 NEXT_STAGE");
						m_iStu = BonusState.CHANGE_STAGE;
					}
				}
				// 這局結束了
				else
				{
					m_timesHnd.setTimesDecrease( Dolphin_GameData.m_remainingBonusGameTimes );
					// The callback is set before showYouWin, so the end of the roll sets the flag
					// that ShowResult polls.
					m_youWinHnd.m_numAniWin.SetFinishRollingCB( onYouWinRollingOK );
					m_youWinHnd.showYouWin( Dolphin_GameData.m_totalWin );
					m_sndMgr.StopAll();
					m_sndMgr.PlayMusic(16);

					m_iStu = BonusState.RESULT;
					trace("沒命了，切換到 RESULT");
				}
				break;
			case 6:		// Bonus Again，進下一關
				// Bonus Again goes straight to the next stage without checking for unopened
				// chests.
				m_iStu = BonusState.NEXT_STAGE;
				trace("過關!! 切換到 NEXT_STAGE");
				break;
			default:	// 數字、魚、海蠍、螃蟹，做切換畫面
				// 還有寶箱可以點
				if( _chkChestCanClick() )
				{
					trace("切換到 WAIT_CLICK 等待玩家開寶箱");
					_addChestListener();
					_setAllChestUpdateColor( true, true );

					m_iStu = BonusState.WAIT_CLICK;
				}
				// 寶箱點完了
				else
				{
					trace("寶箱都開了，切換到 NEXT_STAGE");
					m_iStu = BonusState.CHANGE_STAGE;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Like NextStage, but it uses the change-bubble particles and sound 0, and waits 3 s instead
	/// of 2 s before resetting chests.
	/// </summary>
	private void ChgStage()
	{
		m_stgAllHnd.init();	
		m_psChgBubble.Play();
		m_iStu = BonusState.WAIT;
		m_sndMgr.Play(0);

		trace("█ NEXT_STAGE 等待泡泡往上後動作");
		StartCoroutine( onWaitBubbleMove(3f, 2f) );
	}

	private void NextStage()
	{
		m_stgAllHnd.init();	
		m_psNextBubble.Play();
		m_iStu = BonusState.WAIT;
		m_sndMgr.Play(11);

		trace("█ NEXT_STAGE 等待泡泡往上後動作");
		StartCoroutine( onWaitBubbleMove(2f, 2f) );
	}

	private void ShowResult()
	{
		// Take is enabled only after the You Win number finishes rolling, so onTakeClick cannot
		// run earlier.
		if( m_bYouWinRollingOK )
		{
			m_btnTake.isEnabled = true;
			m_iStu = BonusState.WAIT;
			trace("█ RESULT You Win 數字跑完，等待玩家點擊take");
		}	
	}

	private void ExitBonus()
	{
		// Waits for the top bar money roll, or the flag set at once when there was no gain, before
		// starting the delayed exit.
		if( m_bUsrMoneyRollingOK )
		{
			StartCoroutine( onWaitTakeFinishDelay() );
		}
	}

	private void WaitJoinComplete()
	{
		// The join flag is cleared by onReconnectNotify and onBtnHomeClick; once it turns true,
		// the saved state resumes.
		if(Dolphin_GameData.m_bJoinLobbyComplete)
		{
			trace("WaitJoinComplete OK");
			m_iStu = m_iBefStu;
		}
	}
	// -------- MAIN LOGIC -- END -------- //

	// -------- 協助方法 -- BEGIN -------- //
	// 等待Bonus開始，進入點寶箱遊戲
	private IEnumerator waitToShowBonusStart()
	{
		// After 1 s the start banner shows, the background fades from opaque to clear and the
		// machine enters INIT. After 3 more seconds the banner and fade object hide and the Start
		// button appears.
		yield return new WaitForSeconds( 1f );

		m_goBonusStart.SetActive(true);

		m_tweenBK.from = 1f;
		m_tweenBK.to = 0f;
		m_tweenBK.enabled = true;

		m_iStu = BonusState.INIT;

		yield return new WaitForSeconds( 3f );
		m_tweenBK.gameObject.SetActive(false);
		m_goBonusStart.SetActive(false);
		m_btnStart.gameObject.SetActive(true);
	}

	// 等待泡泡往上之後，流程
	private IEnumerator onWaitBubbleMove( float waitToShow, float waitToSet )
	{	
		_rmChestListener();
		// Recolors every chest, including opened ones, and disables colliders so no clicks land
		// during the transition.
		_setAllChestUpdateColor( false, true, true );
		_setAllChestCollider(false);

		// 至少要比上方的SEND晚到達
		yield return new WaitForSeconds( waitToShow );

		trace("寶箱重置");
		var _len = m_vecChestHnd.Count;
		for( var i = 0; i < _len; ++i ){
			m_vecChestHnd[i].Clear();
		}
		// Counters are reset so the new stage treats every chest as unopened; INIT makes Init load
		// the level's odds.
		m_iOpenNum = 0;
		m_vecOpenNo.Clear();
		m_iStu = BonusState.INIT;

		// Chests become clickable again after the second wait: 3 + 2 = 5 s after ChgStage, or 2 +
		// 2 = 4 s after NextStage.
		yield return new WaitForSeconds( waitToSet );
		_addChestListener();
		_setAllChestCollider(true);
		_setAllChestUpdateColor( true, true );
	}

	// 結算完畢之後的流程
	private IEnumerator onWaitTakeFinishDelay()
	{
		// After 1 s the level resets to 0, top bar buttons are re-enabled, this object is
		// destroyed, and the main game scene loads by name.
		yield return new WaitForSeconds( 1f );

		Dolphin_GameData.m_level = 0;
		m_topBar.SetAllBtnsDisable(false);
		Destroy(this.gameObject);
		Application.LoadLevel("Dolphin_MG");
	}

	/// <summary>
	/// Resets only the wait flags; state, counters and the opened-chest list are unchanged.
	/// </summary>
	private void _Clear()
	{
		trace("(Clear) 重置旗標");
		m_bChestClick = false;
		m_bBonusSpinAck = false;
		m_bBonusSettleAck = false;
		m_bChestOpened = false;
		m_bChestSymbolOK = false;
		m_bDolphinActionOK = false;
		m_bYouWinRollingOK = false;
		m_bUsrMoneyRollingOK = false;
	}

	private void _addChestListener()
	{
		trace("(addChestListener)");
		var _len = m_vecChestHnd.Count;
		for (int i = 0; i < _len; i++) {
			// Assignment rather than +=, so repeated calls never stack handlers; each chest button
			// holds only onChestBtnClick.
			m_vecChestHnd[i].btnDgChest.dgOnEvent = onChestBtnClick;
		}
	}

	private void _rmChestListener()
	{
		trace("(rmChestListener)");
		var _len = m_vecChestHnd.Count;
		for (int i = 0; i < _len; i++) {
			// Because adding assigns a single handler, this removal leaves the button's delegate
			// null.
			m_vecChestHnd[i].btnDgChest.dgOnEvent -= onChestBtnClick;
		}
	}

	private void _setAllChestCollider( bool value )
	{
		trace("(setAllChestCollider) "+value);
		var _len = m_vecChestHnd.Count;
		for (int i = 0; i < _len; i++) {
			m_vecChestHnd[i].btnChest.collider2D.enabled = value;
		}
	}

	private void _setAllChestBtnEnabled( bool value )
	{
		trace("(setAllChestBtnEnabled) "+value);
		var _len = m_vecChestHnd.Count;
		for (int i = 0; i < _len; i++) {
			m_vecChestHnd[i].btnChest.isEnabled = value;
		}
	}

	private void _setAllChestUpdateColor( bool value, bool bRightNow = false, bool foceSet = false )
	{
		trace("(setAllChestUpdateColor) "+value);
		var _len = m_vecChestHnd.Count;
		for (int i = 0; i < _len; i++) {
			// Opened chests keep their color unless foceSet forces every chest to update.
			if( !m_vecOpenNo.Contains(i) || foceSet )
			{
				m_vecChestHnd[i].btnChest.UpdateColor( value, bRightNow );
			}
		}
	}

	private bool _chkChestCanClick()
	{
		trace("(chkChestCanClick) : " + (m_iOpenNum < m_vecChestHnd.Count) + ", m_iOpenNum = " + m_iOpenNum);

		// With six chests, opening the sixth makes this return false, which sends settle handling
		// to CHANGE_STAGE.
		if( m_iOpenNum >= m_vecChestHnd.Count )
		{
			return false;
		}
		return true;
	}

	// -------- 協助方法 -- END -------- //

	// -------- UI事件 -- BEGIN -------- //
	public void onStartClick()
	{
		Debug.LogWarning("===== onStartClick =====");
		// Hides the button, enables chest input and clears the open records; Init may already have
		// set WAIT_CLICK.
		m_btnStart.gameObject.SetActive(false);	
		_addChestListener();
		_setAllChestCollider(true);
		m_iOpenNum = 0;
		m_vecOpenNo.Clear();
	}
	
	public void onTakeClick()
	{
		Debug.LogWarning("===== onTakeClick =====");
		m_btnTake.isEnabled = false;	// 關掉按鈕

		var _usrFinalMoney = Dolphin.DolphinClient.Instance.m_userClient.money;
		// If the final balance is higher, the top bar rolls up to it and its callback sets the
		// flag; otherwise the flag is set at once. For example, 1000 shown and 1500 final rolls to
		// 1500.
		if( _usrFinalMoney > m_iNowMoney )
		{
			m_topBar.SetFinishRollingCB( onUsrMoneyRollingOK );
			m_topBar.SetMoney( _usrFinalMoney );
		}
		else
		{
			m_bUsrMoneyRollingOK = true;
		}

		m_iStu = BonusState.EXIT;
		m_sndMgr.Play(13);
	}

	// Called by TopBar.onInfoBtnClick
	public void onInfoBtnClick()
	{

	}

	public void onBtnHomeClick()
	{
		// Clears the join flag, leaves the game client and returns to game selection.
		Dolphin_GameData.m_bJoinLobbyComplete = false;
		DolphinClient.Instance.Leave();
		DolphinClient.Instance.OnReturnSelectGame();
	}
	
	public void onChestBtnClick(GameObject target)
	{	  
		// Ignored outside WAIT_CLICK or while a click is still pending, so only one chest is
		// picked per spin.
		if( m_iStu != BonusState.WAIT_CLICK || m_bChestClick )
		{
			return;
		}

		trace("@@@ 寶箱點擊按鈕事件 @@@");
		// Listeners are removed before matching, so further clicks cannot re-enter during this
		// pick.
		_rmChestListener();

		// 找到點到的UIButton
		var _len = m_vecChestHnd.Count;
		for (int i = 0; i < _len; i++) {			
			// The target is matched against each chest's animation object, and that chest's
			// collider is disabled first.
			if( m_vecChestHnd[i].m_aniChest.gameObject == target ){
				// 先關collider
				m_vecChestHnd[i].m_aniChest.collider2D.enabled = false;

				// An already-opened chest records nothing and restores listeners, so the player
				// can choose another chest.
				if (m_vecOpenNo.Contains(i))
				{
					_addChestListener();
					break;
				}
				m_iClickChestInx = i;	// 記錄點擊的ChestIndex號碼
				m_vecOpenNo.Add(m_iClickChestInx);	// 記錄開過的寶箱				

				trace("----- 點擊寶箱 index = " + i + " -----");
				m_bChestClick = true;

				// 關閉所有寶箱的更新色彩
				_setAllChestUpdateColor( false );

				break;
			}
		}
	}
	// -------- UI事件 -- END -------- //

	// -------- 送收包Event控制 -- BEGIN -------- //
	public void onRecvBonusSpinAck()
	{
		Debug.LogWarning("===== onRecvBonusSpinAck =====");
		// Ack handlers only set flags; the Update handlers act on them on a later frame.
		m_bBonusSpinAck = true;
	}

	public void onRecvBonusSettleAck()
	{
		Debug.LogWarning("===== onRecvBonusSettleAck =====");
		m_bBonusSettleAck = true;
	}

	public void onOpenChestOK()
	{
		m_bChestOpened = true;
	}

	public void onChestSymbolOK()
	{
		m_bChestSymbolOK = true;
	}

	public void onDolphinActionOK()
	{
		m_bDolphinActionOK = true;
	}

	public void onYouWinRollingOK()
	{
		m_bYouWinRollingOK = true;
	}

	public void onUsrMoneyRollingOK()
	{
		m_bUsrMoneyRollingOK = true;
	}

	public void onReconnectNotify()
	{
		trace( "斷線重連CB (onReconnectNotify): now state = "+m_iStu );
		// Saves the state only if not already waiting, so repeated notices keep the state from
		// before the first disconnect.
		if( m_iStu != BonusState.WAIT_JOIN_COMPLETE ) m_iBefStu = m_iStu;
		m_iStu = BonusState.WAIT_JOIN_COMPLETE;
		Dolphin_GameData.m_bJoinLobbyComplete = false;
		ClientNetwork.Instance.RegistGameClient(DolphinClient.Instance, 3206, "IG_Dolphin");
	}

	public void onMoneyChange( int money )
	{
	}
	
	public void onMoneyAdded( int money, int addMoney )
	{
		// Adds the delta to the shown base rather than using the money argument.
		m_iNowMoney = m_iNowMoney + addMoney;
		_updUsrMoney();
	}
	
	public void onLiveMoneyAdded(int money, int addMoney)
	{		
		// The base changes immediately, but the display refreshes only when the confirm message
		// calls _updUsrMoney.
		m_iNowMoney = m_iNowMoney + addMoney;

		TopViewModel.Instance().ShowMessageUI( TopViewModel.MessageUI_Priority.Critical, 
											   TopViewModel.MessageUI_BtnType.OnlyConfirm,
									   		   "LiveMoneyAdded : " + addMoney,
											   _updUsrMoney );
	}

	private void _updUsrMoney()
	{
		m_topBar.SetMoneyNow( m_iNowMoney );
	}
	// -------- 送收包Event控制 -- END -------- //

	// -------- Debug Output -- BEGIN -------- //
	/// debug
	private void trace(string msg)
	{
		// 在登登版上面顯示
		DebugConsole.Log( msg, Color.white );
		// 在Unity顯示
		Debug.LogWarning(msg);
	}

	public void onForcePasstBtn()
	{
		// Sends a cheat request with a fixed code through the same sender used for spin and settle
		// requests.
		Dolphin_Join_Send.Instance.Send_CheatReq( 102 );
	}


	/// 下面的為測試用的函式
	public void onTestBtn()
	{
		trace("\n--- Chest Status ---");
		var _len = m_vecChestHnd.Count;
		// Logs each chest's collider state and whether a click listener is assigned, to
		// DebugConsole when it is open, otherwise to the Unity log.
		for (int i = 0; i < _len; i++) {
			if( DebugConsole.IsOpen ){
				DebugConsole.Log("\nindex = " + i + ", collider.enable = " + m_vecChestHnd[i].m_aniChest.collider2D.enabled +", eventListener = "+ ( m_vecChestHnd[i].btnDgChest.dgOnEvent != null ? "true" : "null" ), Color.yellow);
			}else{
				Debug.LogWarning("\nindex = " + i + ", collider.enable = " + m_vecChestHnd[i].m_aniChest.collider2D.enabled +", eventListener = "+ ( m_vecChestHnd[i].btnDgChest.dgOnEvent != null ? "true" : "null" ));
			}
		}
	}

	public void onTestStar()
	{
		// --- 開star ---
		m_vecChestHnd[2].Clear();
		// Reopens chest 2 with symbol 2 and odds 100 and no callbacks, so none of the state
		// machine flags change; it needs at least three chests.
		m_vecChestHnd[2].OpenChest( 2, 100, null, null );
	}
	// -------- Debug Output -- END -------- //
}
