/*
 * Runs the bonus round as a state machine driven by frames: Update picks a method from m_iStu each
 * frame, and each method either moves m_iStu on at once or counts frames in nBonusGameCounter
 * first. A round goes INIT, then WAIT_SPIN_ACK, DO_OPEN, SEND_SETTLE and WAIT_SETTLE_ACK, then one
 * of HIT_NORMAL, HIT_EXIT or NEXT_STAGE. Those loop back to INIT until HIT_EXIT finds no remaining
 * games, which leads to RESULT and EXIT. Network acks come in through delegates subscribed in
 * OnEnable and only raise flags, which _Clear lowers again. initBonusGame prepares the lamp, stage
 * and life controllers and restores recovered progress, and onStartClick then moves the machine
 * out of WAIT.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThreeKingdom_BonusCtrl : MonoBehaviour{

	private ThreeKingdom_GlobalResource GlobalResource;

	private bool m_bNetwork;
	private bool m_bStart;
	
	public int m_iMoneyRollingTime = 2;
	/// <summary>
	/// WAIT and NONE have no case in Update, so the machine idles in them until a callback,
	/// coroutine or initBonusGame sets another state.
	/// </summary>
	private BonusState m_iStu = BonusState.NONE;

	private enum BonusState{
		NONE = -1,
		WAIT = 0, 
		UI_INIT = 1, 
		INIT = 2,
		WAIT_SPIN_ACK = 3, 
		DO_OPEN = 4,
		SEND_SETTLE = 5,
		WAIT_SETTLE_ACK = 6,
		CHANGE_STAGE = 7,
		HIT_NORMAL = 8,
		HIT_EXIT = 9,
		NEXT_STAGE = 10,
		RESULT = 11,
		EXIT = 12,
	}	

	/// <summary>
	/// Each lamp position holds a result symbol, and getBonusLampStopIndex picks a position whose
	/// value equals the server's symbol. Symbols 0 and 6 lead to HIT_EXIT and NEXT_STAGE, and any
	/// other symbol leads to HIT_NORMAL.
	/// </summary>
	private int[] conLampDataInfo = new int[]{6,1,4,3,2,0,4,5,1,0, 
											  2,1,2,3,6,2,1,3,2,0,
											  1,4,5,0,1,2,1,3}; //slot machine
	/// <summary>
	/// HitNormal indexes this table by bonus symbol to get the odds it shows; for example, symbol 3
	/// shows 5.
	/// </summary>
	private int[] conLampOddsValue = new int[]{0,1,2,5,10,20,0}; //slot machine

	private bool m_bBonusSpinAck;
	private bool m_bBonusSettleAck;	
	private bool m_bChestSymbolOK;
	private bool m_bDolphinActionOK;	
	private bool m_bYouWinRollingOK;
	private bool m_bUsrMoneyRollingOK;
	private int m_iClickChestInx;
	private int m_iNowMoney;	
	public TKBonusLampGroupCtrl m_BonusLampCtrl;
	public TKBonusMasterCtrl m_BonusMasterCtrl;
	public TKBonusStageGroupCtrl m_BonusStageCtrl;
	public TKBonusBigOdds m_BonusBigOddsCtrl;
	public TKBonusLife m_BonusLifeCtrl;
	private bool m_bEnding;	

	/// <summary>
	/// Awake overwrites this with the scene component, so Instance refers to the live object only
	/// after Awake has run.
	/// </summary>
	private static ThreeKingdom_BonusCtrl m_Instance = new ThreeKingdom_BonusCtrl();  
	public static ThreeKingdom_BonusCtrl Instance{  
		get{
			return m_Instance;  
		}  
	}

	public bool IsEnding{
		get{
			return m_bEnding;  
		}  
	}	
	
	
	public GameObject m_goBonusPanel;
	
	/// <summary>
	/// This frame counter is shared by every timed state. Each state resets it to 0 when it hands
	/// over, so the next state's timeline starts at frame 0.
	/// </summary>
	private int nBonusGameCounter;
	private int nRecResultIndex;
	private int nNowStageNumber;

	private void Awake(){
		m_Instance = this;
		nBonusGameCounter = 0;
		nNowStageNumber = 0;
		
		_Clear();
	}	
	
	void Start () {
		trace("�i Bonus Start �i");
		GlobalResource = ThreeKingdom_GlobalResource.Instance;
		
		// Only network mode reads the client's money in uiInit.
		m_bNetwork = !iG_cmdSender.Instance.isLocalMode;
		
		m_iStu = BonusState.WAIT;
		
		nNowStageNumber = 0;
	}
	
	
	// Update is called once per frame
	void Update () {
	
		switch( m_iStu ){
		case BonusState.UI_INIT:	uiInit();break;   
		case BonusState.INIT: 		Init();	break;        
		case BonusState.WAIT_SPIN_ACK:	WaitSpinAck();	break;       
		case BonusState.DO_OPEN: 	DoOpen();break;
		case BonusState.SEND_SETTLE: SendSettle();break;  
		case BonusState.WAIT_SETTLE_ACK:	WaitSettleAck();	break; 			
		case BonusState.CHANGE_STAGE:	ChgStage();	break; 
		case BonusState.HIT_NORMAL:		HitNormal(); break;
		case BonusState.HIT_EXIT:		HitExit();	break;
		case BonusState.NEXT_STAGE:		NextStage();	break;
		case BonusState.RESULT:		ShowResult();	break; 		
		case BonusState.EXIT:		ExitBonus(); break;
		}
	}
	
	void OnEnable(){
		Debug.Log("BonusCtrl OnEnable");
		ThreeKingdom_Join_Recv.Instance.dgBonusSpinAck += onRecvBonusSpinAck;
		ThreeKingdom_Join_Recv.Instance.dgBonusSettleAck += onRecvBonusSettleAck;			
	}		
	void OnDisable(){
		Debug.Log("BonusCtrl OnDisable");
		ThreeKingdom_Join_Recv.Instance.dgBonusSpinAck -= onRecvBonusSpinAck;
		ThreeKingdom_Join_Recv.Instance.dgBonusSettleAck -= onRecvBonusSettleAck;

	}		

	void OnDestroy(){
	}
		

	private  void uiInit(){
		Debug.Log("Entry Bonus uiInit !!!!!!!!!!!");
		m_iStu = BonusState.WAIT;
		if( m_bNetwork ){		
			// Takes the server-side balance as the local money that _updUsrMoney later shows.
			m_iNowMoney = ThreeKingdom.ThreeKingdomClient.Instance.m_userClient.money;
			GlobalResource.TopBar.SetMoneyNow( m_iNowMoney );
			Debug.Log("m_iNowMoney = " + m_iNowMoney );
			
		}
		m_iStu = BonusState.INIT;
	}

	private void Init(){
		m_iStu = BonusState.WAIT_SPIN_ACK;
		
		trace("�i Init ���lBonus�e��OK�A������ WAIT_SPIN_ACK");
		nBonusGameCounter = 0;

	}
	
	/// <summary>
	/// At counter 0 it sends the spin request once and increments the counter so the request is not
	/// resent. Later frames poll the flag raised by onRecvBonusSpinAck.
	/// </summary>
	private	void WaitSpinAck(){
		
		
		if( nBonusGameCounter == 0 ){
			ThreeKingdom_Join_Send.Instance.Send_BonusSpinReq();
			nBonusGameCounter++;
			return;
		}

		if( m_bBonusSpinAck ){
			m_iStu = BonusState.DO_OPEN;	
			nBonusGameCounter = 0;
			return;
		}
	}

	private void DoOpen(){
		// Starting the lamp here and requesting settlement in the next frame lets the lamp spin
		// while the settle reply is pending.
		m_BonusLampCtrl.setLampStartRunning();
		m_iStu = BonusState.SEND_SETTLE;	
		nBonusGameCounter = 0;	
	}
	
	
	private void SendSettle(){
		trace("�i SEND_SETTLE");
		ThreeKingdom_Join_Send.Instance.Send_BonusSettleReq();			
		m_iStu = BonusState.WAIT_SETTLE_ACK;	
		nBonusGameCounter = 0;
	}
	
	
	/// <summary>
	/// After the settle ack arrives, the first frame picks a lamp stop that matches m_bonusSymbol
	/// and records the symbol. Later frames count up until the lamp reports it has stopped. If the
	/// symbol changed in the meantime, the bonus exits.
	/// </summary>
	private void WaitSettleAck(){
		if( m_bBonusSettleAck ){
			if( nBonusGameCounter == 0 ){
				int nLampStopIndex = getBonusLampStopIndex( ThreeKingdom_GameData.m_bonusSymbol );
				m_BonusLampCtrl.setLampStopIndex( nLampStopIndex );
				Debug.Log(" WaitSettleAck ### ThreeKingdom_GameData.m_bonusSymbol = " + ThreeKingdom_GameData.m_bonusSymbol );
				Debug.Log(" nLampStopIndex = " + nLampStopIndex );
				nRecResultIndex = ThreeKingdom_GameData.m_bonusSymbol;
			}
			
			// The counter only advances while this test fails, so the earliest branch comes at
			// counter 10, even if the lamp stops sooner.
			if( nBonusGameCounter >= 10 && m_BonusLampCtrl.getLampIsStop() == true ){
				nBonusGameCounter = 0;
				Debug.Log(" getLampIsStop() == true ");
				Debug.Log(" >>>> WaitSettleAck ### ThreeKingdom_GameData.m_bonusSymbol = " + ThreeKingdom_GameData.m_bonusSymbol );
				if( nRecResultIndex != ThreeKingdom_GameData.m_bonusSymbol ){
					Debug.LogError(" nRecResultIndex != ThreeKingdom_GameData.m_bonusSymbol , " + nRecResultIndex + " , " + ThreeKingdom_GameData.m_bonusSymbol );
					m_iStu = BonusState.EXIT;
					nBonusGameCounter = 0;
					return;
				}
				if( ThreeKingdom_GameData.m_bonusSymbol == 0 ){ // 0. exit
					m_iStu = BonusState.HIT_EXIT;		
				}else if( ThreeKingdom_GameData.m_bonusSymbol == 6 ){
					m_iStu = BonusState.NEXT_STAGE;
				}else {
					m_iStu = BonusState.HIT_NORMAL;
				}
				
				// Lowers the ack flags, so the next WaitSpinAck and WaitSettleAck wait for fresh
				// replies and not the ones just used.
				_Clear();
			}else{
				nBonusGameCounter++;
			}
		}
	}



	/// <summary>
	/// Parks the machine in WAIT. The coroutine sets it back to INIT after the first delay, which
	/// is 3 seconds here.
	/// </summary>
	private void ChgStage(){

		m_iStu = BonusState.WAIT;
		trace("�i NEXT_STAGE ���ݪw�w���W���ʧ@");
		StartCoroutine( onWaitBubbleMove( 3.0f, 2.0f ) );
	}


	// HIT EVENT START
	private void HitNormal(){		

		// Timeline: at frame 0 it plays the hit animation, odds and sound; at frame 20 it shows
		// the win and rereads the client's money; at frame 140 it hides the odds and starts the
		// next round.
		if( nBonusGameCounter == 0 ){
			Debug.Log("HitNormal -- ThreeKingdom_GameData.m_level = " + ThreeKingdom_GameData.m_level);
			m_BonusMasterCtrl.setHitNormal();
			// Symbols 1 to 5 index odds 1, 2, 5, 10 and 20; for example, symbol 4 shows 10.
			m_BonusBigOddsCtrl.setBonusNormalOddsNum( conLampOddsValue[ ThreeKingdom_GameData.m_bonusSymbol ] );
			m_BonusLampCtrl.showHitNormalOdds();
			ThreeKingdom_GlobalResource.Instance.SndMgr.Sound_BonusHitNormal();
		}
		if( nBonusGameCounter == 20 ){
			ThreeKingdom_GlobalResource.Instance.SlotBar.SetWinMoney( ThreeKingdom_GameData.m_totalWin );
			m_iNowMoney  = ThreeKingdom.ThreeKingdomClient.Instance.m_userClient.money;
			_updUsrMoney();
		}
		if( nBonusGameCounter == 140 ){
			m_BonusBigOddsCtrl.HideAllOdds();
			m_iStu = BonusState.INIT;	
			nBonusGameCounter = 0;
			return;
		}
		nBonusGameCounter++;
	}
	private void HitExit(){		
		// Takes a life at frame 0. At frame 60 it ends the bonus through RESULT once the server
		// reports no remaining games, and otherwise plays another round.
		if( nBonusGameCounter == 0 ){
			m_BonusLifeCtrl.LifeDie();
			ThreeKingdom_GlobalResource.Instance.SndMgr.Sound_BonusHitExit();
		}
		if( nBonusGameCounter == 60 ){
			if( ThreeKingdom_GameData.m_remainingBonusGameTimes == 0 ){
				m_iStu = BonusState.RESULT;
			}else{
				m_iStu = BonusState.INIT;	
			}
			nBonusGameCounter = 0;
			return;
		}
		nBonusGameCounter++;
	}
	private void NextStage(){
		// Timeline: the stage hit plays at frame 0, the second sound at 40, the stage and money
		// updates at 50, a page change at 100, and the return to INIT at 170.
		if( nBonusGameCounter == 0 ){
			Debug.Log("NextStage -- ThreeKingdom_GameData.m_level = " + ThreeKingdom_GameData.m_level);
			m_BonusMasterCtrl.setHitStage();
			ThreeKingdom_GlobalResource.Instance.SndMgr.Sound_BonusHitStage1();
		}
		if( nBonusGameCounter == 40 ){
			ThreeKingdom_GlobalResource.Instance.SndMgr.Sound_BonusHitStage2();
		}

		if( nBonusGameCounter == 50 ){
				// Marks slot m_level - 1 as finished; for example, level 3 marks slot 2.
				m_BonusStageCtrl.setStageState( ( ThreeKingdom_GameData.m_level - 1 ), TKBonusStageGroupCtrl.enumStageState.Finish, true );
				m_BonusBigOddsCtrl.setBonusBigOddsNum( ThreeKingdom_GameData.m_bonusOdds );
				ThreeKingdom_GlobalResource.Instance.SlotBar.SetWinMoney( ThreeKingdom_GameData.m_totalWin );
				m_iNowMoney = ThreeKingdom.ThreeKingdomClient.Instance.m_userClient.money;
				_updUsrMoney();
				// nNowStageNumber counts cleared stages and picks the lamp stage image.
				// initBonusGame seeds it from recovered data.
				nNowStageNumber++;
				m_BonusLampCtrl.setDisableAllLampScale();					
				m_BonusLampCtrl.showChangeStageImage( nNowStageNumber );
			
		}

		if( nBonusGameCounter == 100 ){
			// The page turns only when the count is exactly 5 at this frame.
			if( nNowStageNumber == 5 ){
				m_BonusStageCtrl.setNextPageScale( nNowStageNumber );
			}
		}

		
		if( nBonusGameCounter == 170 ){
			m_BonusBigOddsCtrl.HideAllOdds();
			m_iStu = BonusState.INIT;	
			nBonusGameCounter = 0;
			return;
		}
		nBonusGameCounter++;
	}
	
	private void ShowResult(){
		// Stops all sound and music, then shows the total win in the big-win display before the
		// win-level sound.
		if( nBonusGameCounter == 0 ){
			GlobalResource.SndMgr.StopSound();
			GlobalResource.SndMgr.StopMusic();
			Debug.Log("Entry ShowResult !!!");
			GlobalResource.BigWinHnd.setBigNumActive( true , ThreeKingdom_GameData.m_totalWin , null );	
			GlobalResource.SndMgr.Sound_BigWinNumber();
		}
		if( nBonusGameCounter == 75 ){
			GlobalResource.SndMgr.Sound_BigWinNumber2();
		}
		if( nBonusGameCounter == 130 ){
			// The cast truncates the ratio; for example, a win of 950 on a bet of 100 gives 9,
			// which plays level 1.
			int winBaseBet = (int) (ThreeKingdom_GameData.m_totalWin/ThreeKingdom_GameData.m_iTotalBet);
			if( winBaseBet >= 100 ){
				GlobalResource.SndMgr.Sound_WinLevel3();					
			}else if( winBaseBet >= 10 ){
				GlobalResource.SndMgr.Sound_WinLevel2();					
			}else if( winBaseBet >= 5 ){
				GlobalResource.SndMgr.Sound_WinLevel1();					
			}else{
				GlobalResource.SndMgr.Sound_WinLevel0();					
			}			
			m_iStu = BonusState.EXIT;
			nBonusGameCounter = 0;
			return;
		}
		nBonusGameCounter++;
	}
	// HIT EVENT END
	
	
	private void ExitBonus(){
		// Only the first frame acts. The counter then stays at 1, so the machine stays in EXIT
		// until the take button sets m_bEnding through onExitClick.
		if( nBonusGameCounter == 0 ){
			Debug.Log("Entry ExitBonus !!!");
			GlobalResource.SlotBtnMgr.setSlotBtnStu( 10050 ,false );
			GlobalResource.SlotBar.SetTakeBtnClickedCB( onExitClick );	
			GlobalResource.InfoHnd.HideInfo();	
			nBonusGameCounter++;
		}
		
	}

	public void onExitClick(){
		Debug.Log("===== onExitClick =====");
		m_bEnding = true;
	}
	

	/// <summary>
	/// The chest helpers run before and after the waits. Setting INIT between the two waits
	/// restarts the round before the second delay ends.
	/// </summary>
	private IEnumerator onWaitBubbleMove( float waitToShow , float waitToSet ){

		_setAllChestUpdateColor(false, true, true);
		_setAllChestCollider(false);
			
		yield return new WaitForSeconds(waitToShow);
		trace("�_�c���m");
		m_iStu = BonusState.INIT;
		
		yield return new WaitForSeconds(waitToSet);
		
		_setAllChestCollider(true);
		_setAllChestUpdateColor(true, true);
	}


	/// <summary>
	/// Called from Awake, after each settled round and from initBonusGame, so every round begins
	/// with all flags lowered.
	/// </summary>
	void _Clear(){
		trace("(Clear) ���m�X��");
		m_bBonusSpinAck = false;
		m_bBonusSettleAck = false;
		m_bChestSymbolOK = false;	
		m_bDolphinActionOK = false;		
		m_bYouWinRollingOK = false;
		m_bUsrMoneyRollingOK = false;	
	}

	void _setAllChestCollider(bool value){
	}

	void _setAllChestBtnEnabled(bool value){
		trace("(setAllChestBtnEnabled) " + value );		
	}

	void _setAllChestUpdateColor(bool value, bool bRightNow=false, bool foceSet=false){
		trace("(setAllChestUpdateColor) " + value );
	}
	
	bool _chkChestCanClick(){
		return false;
	}

//======================== CallBack function ==========================//
	
	public void onStartClick(){
		Debug.Log("===== onStartClick =====");
		
		ThreeKingdom_GlobalResource.Instance.SlotBar.SetPositiveNegativeBtnsDisable(true);
		ThreeKingdom_GlobalResource.Instance.SlotBar.SetSpinBtnDisable(true);
		ThreeKingdom_GlobalResource.Instance.SlotBar.SetSpinBtnActive(false);
		
		ThreeKingdom_GlobalResource.Instance.SlotBar.SetStartBtnDisable(true);
		ThreeKingdom_GlobalResource.Instance.SlotBar.SetStartBtnActive(true);
		
		ThreeKingdom_GlobalResource.Instance.SlotBar.SetAutoSpinBtnActive(false);
		
					
		m_iStu = BonusState.UI_INIT ;
		
	}
	
	public void onTakeClick(){
		Debug.LogWarning("===== onTakeClick =====");
		m_iStu = BonusState.EXIT;
	}
	
	public void onInfoBtnClick(){
	}
	
	public void onChestBtnClick(GameObject target){
		// Clicks only count while a spin reply is awaited.
		if( m_iStu != BonusState.WAIT_SPIN_ACK ){
			return;
		}
		
		trace("@@@ �_�c�I�����s�ƥ� @@@");
		
	}
	
	public void onRecvBonusSpinAck(){
		Debug.LogWarning("===== onRecvBonusSpinAck =====");
		
		m_bBonusSpinAck = true;
	}
	

	public void onRecvBonusSettleAck(){
		Debug.LogWarning("===== onRecvBonusSettleAck =====");
		
		m_bBonusSettleAck = true;
	}


	public void onChestSymbolOK(){
		m_bChestSymbolOK = true;
	}	
	
	public void onDolphinActionOK(){
		m_bDolphinActionOK = true;
	}
	
	public void onYouWinRollingOK(){
		m_bYouWinRollingOK = true;
	}
	public void onUsrMoneyRollingOK(){
		m_bUsrMoneyRollingOK = true;
	}
	

	public void onMoneyChange( int money ){
		
	}
	
	public void onMoneyAdded( int money, int addMoney ){
		// The local money changes at once, but the top bar shows it only when the message's
		// confirm button runs _updUsrMoney.
		m_iNowMoney += addMoney;
		TopViewModel.Instance().ShowMessageUI(
							TopViewModel.MessageUI_Priority.Critical,
							TopViewModel.MessageUI_BtnType.OnlyConfirm,
							"MoneyAdded : " + addMoney,
							new TopViewModel.TopMenuEventDelegate(_updUsrMoney),
							null);	
	}
	
	public void onLiveMoneyAdded( int money, int addMoney ){
		m_iNowMoney += addMoney;
		TopViewModel.Instance().ShowMessageUI(
							TopViewModel.MessageUI_Priority.Critical,
							TopViewModel.MessageUI_BtnType.OnlyConfirm,
							"LiveMoneyAdded : " + addMoney,
							new TopViewModel.TopMenuEventDelegate(_updUsrMoney),
							null);
	}	
	
	
	private void _updUsrMoney(){
		GlobalResource.TopBar.SetMoney( m_iNowMoney );
	}
	
	
//======================== External function ==========================//

	public void initBonusGame(){
		// Resets to WAIT and readies the controllers. When m_nextStatus is not 2, it takes lives,
		// win, bet and stage progress from the recover data. Otherwise it takes lives from the
		// current game data. It then binds the start button to onStartClick and plays the bonus
		// music.
		m_bNetwork = !iG_cmdSender.Instance.isLocalMode;

		m_iStu = BonusState.WAIT;
		
		m_BonusLampCtrl.initEntryBonusLampData();
		m_BonusMasterCtrl.init();
		m_BonusStageCtrl.init();
		nNowStageNumber = 0;
		
		iG01_RecoverData data = ThreeKingdom_GameData.m_recoverData;
		bool bRecover = false;
		if( ThreeKingdom_GameData.m_nextStatus != 2 ){
			bRecover = true;
			Debug.Log("@@@@@@@@@@@@@@@@@ Bonus bRecover = true");
		}
		int nLifeTimes = 0;
		if( bRecover ){
			nLifeTimes =	data.m_remainingBonusGameTimes;
		}else{
			nLifeTimes = ThreeKingdom_GameData.m_remainingBonusGameTimes;
		}

		Debug.Log("nLifeTimes = " + nLifeTimes);
		m_BonusLifeCtrl.init( nLifeTimes );

		GlobalResource.TopBar.SetAllBtnsDisable(false);
		GlobalResource.TopBar.SetHomeBtnDisable(true);
		
		
		GlobalResource.SlotBtnMgr.setSlotBtnStu( 10031 ,false );
		GlobalResource.SlotBar.SetStartBtnClickedCB( onStartClick );	

		if( bRecover ){
			GlobalResource.SlotBar.SetWinMoneyNow( data.m_bonusGameTotalWin );
			Debug.Log(" ### iG01_RecoverData --> data.m_bonusGameTotalWin = " + data.m_bonusGameTotalWin );
			
			
			GlobalResource.SlotBar.SetBetForce( data.m_curLineBet );
			
			// The total bet is the line bet times the line count; for example, 10 × 25 gives 250,
			// which ShowResult divides the win by.
			int nTotalBet = data.m_curLineBet * data.m_curSelectLine;
			ThreeKingdom_GameData.m_iTotalBet = nTotalBet;
			
			Debug.Log(" recoverData.m_bonusGameLevel = " + data.m_bonusGameLevel );			
			Debug.Log(" ThreeKingdom_GameData.m_level = " + ThreeKingdom_GameData.m_level );
			// Of the 10 stage slots, the first m_bonusGameLevel are shown as finished; for
			// example, level 3 marks slots 0–2 Finish and 3–9 NotPass.
			for( int i = 0 ; i < 10; i ++ ){																
				if( i < data.m_bonusGameLevel ){ 
					m_BonusStageCtrl.setStageState( i, TKBonusStageGroupCtrl.enumStageState.Finish, false );
				}else{
					m_BonusStageCtrl.setStageState( i, TKBonusStageGroupCtrl.enumStageState.NotPass, false );
				}						
			}	
			nNowStageNumber = data.m_bonusGameLevel;
			// The page is the level divided by 5 with integer division; for example, level 7 shows
			// page 1.
			m_BonusStageCtrl.showStageState(   data.m_bonusGameLevel / 5 , data.m_bonusGameLevel );
			m_BonusLampCtrl.showDirectStageImage( nNowStageNumber );
			
		}
		Debug.Log("   ##### nNowStageNumber = " + nNowStageNumber );
		_Clear();
		nBonusGameCounter = 0;
		m_bEnding = false;
		
		GlobalResource.SndMgr.Sound_BonusBGM();
	}
	
	/// <summary>
	/// Collects every lamp position holding the symbol and picks one at random, because
	/// Random.Range with int arguments excludes its upper bound. For example, symbol 6 yields
	/// position 0 or 14. A symbol absent from the table leaves the list empty, and the indexing
	/// throws.
	/// </summary>
	private int getBonusLampStopIndex( int nResultIndex ){
		List<int> listBonusLampInfo = new List<int>();
		for( int i = 0 ; i < conLampDataInfo.Length ; i ++ ){
			if( nResultIndex == conLampDataInfo[i] ){
				listBonusLampInfo.Add( i );				
			}
		}
		
		int nRanIndex = Random.Range( 0, listBonusLampInfo.ToArray().Length );
		
		return listBonusLampInfo[nRanIndex];		
	}

#region debug print

	/// <summary>
	/// Writes each message to both the in-game console and the Unity log.
	/// </summary>
	void trace(string msg){
		DebugConsole.Log( msg, Color.white);
		Debug.LogWarning( msg );
	}

#endregion
}
