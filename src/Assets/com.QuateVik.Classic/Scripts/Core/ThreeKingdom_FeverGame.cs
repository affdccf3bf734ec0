/*
 * Runs the fever re-spin round as a state machine that Update advances through m_iStu.
 * EnterFeverGame sets up either a new round or one resumed from recover data, then waits for the
 * start button. The button and each next spin send requests, and network acks arrive through
 * delegates that set flags the state methods poll. After each settle ack a two second coroutine
 * either spins again or moves on to line display, the total win, a 90 frame exit sequence and
 * IsEnding. Round data is read from the static fields of ThreeKingdom_GameData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThreeKingdom_FeverGame : MonoBehaviour {
	#region Instance
	/// <summary>
	/// Awake replaces this with the component in the scene.
	/// </summary>
	private static ThreeKingdom_FeverGame m_Instance = new ThreeKingdom_FeverGame();
	public static ThreeKingdom_FeverGame Instance { get { return m_Instance; } }
	#endregion

	private ThreeKingdom_GlobalResource GlobalResource;

	/// <summary>
	/// Update acts only on SPIN_START through EXIT. In NONE, WAIT and WAIT_TO_START the round moves
	/// on only through a button event or the coroutine.
	/// </summary>
	private enum FeverState {
		NONE=-1, 
		WAIT,
		WAIT_TO_START,
		SPIN_START, DO_SPIN, STOP,
		WAIT_SETTLE_ACK,
		SHOWLINE, RESULT,
		EXIT
	};
	private FeverState m_iStu = FeverState.NONE;

	/// <summary>
	/// Reset by EnterFeverGame and set only when EndFever finishes, so callers can poll IsEnding to
	/// see the round end.
	/// </summary>
	private bool m_bEnding;

	/// <summary>
	/// Set by the network delegates and polled by SpinStart and WaitSettleAck. Both are cleared
	/// after each settle ack, so the next spin waits for fresh acks.
	/// </summary>
	private bool m_bFeverSpinAck;
	private bool m_bFeverSettleAck;
	
	private bool m_bShowLineOK;
	private bool m_bShowYouWinOK;

	private List<int> m_vecNowFace;
	private List<int> m_vecResFace;

	private int m_iFeverSymbolID;
	/// <summary>
	/// Counts the lines shown in this round and is passed to Sound_WinLine. EnterFeverGame resets
	/// it to zero.
	/// </summary>
	private int nCalWinLineTimes = 0; 

	/// <summary>
	/// Counts frames in the EXIT state. The effects fire at 75 and 80 and the round ends at 90.
	/// </summary>
	private int nFeverCounter;

	/// <summary>
	/// One flag per cell, 15 in all. True means a fever symbol that lands there still needs its hit
	/// effects. False marks cells already counted, so each cell is highlighted only once.
	/// </summary>
	private bool[] m_bRealReSpinFlag = new bool[15];

	#region Unity function
	void Awake() {
		m_Instance = this;
		#region initial m_bRealReSpinFlag
		for (int i = 0; i < 15; i++) {
			m_bRealReSpinFlag[i] = true;
		}
		#endregion
		nCalWinLineTimes = 0;
	}
	// Use this for initialization
	void Start () {
		GlobalResource = ThreeKingdom_GlobalResource.Instance;

		clear();

		#region 通知按鈕狀態給Slot
		GlobalResource.SlotBar.SetStartBtnClickedCB (onFeverStartBtn);
		#endregion
	}
	
	// Update is called once per frame
	void Update () {
		switch (m_iStu) {
		case FeverState.SPIN_START:		SpinStart();				break;
		case FeverState.DO_SPIN:		DoSpin();					break;
		case FeverState.STOP:			StopSpin();					break;
		case FeverState.WAIT_SETTLE_ACK:WaitSettleAck();			break;
		case FeverState.SHOWLINE:		ShowLine();					break;
		case FeverState.RESULT:			Result();					break;
		case FeverState.EXIT:			EndFever();					break;
		}
	}

	/// <summary>
	/// clear() disables this component, which removes these handlers, so acks are only received
	/// after EnterFeverGame enables it again.
	/// </summary>
	void OnEnable() {
		ThreeKingdom_Join_Recv.Instance.dgFeverSpinAck += onRecvFeverSpinAck;
		ThreeKingdom_Join_Recv.Instance.dgFeverSettleAck += onRecvFeverSettleAck;
	}

	void OnDisable() {
		ThreeKingdom_Join_Recv.Instance.dgFeverSpinAck -= onRecvFeverSpinAck;
		ThreeKingdom_Join_Recv.Instance.dgFeverSettleAck -= onRecvFeverSettleAck;
	}

	void OnDestroy() {
		clear();
	}

	#endregion

	#region Function
	public void EnterFeverGame(){
		Debug.LogWarning("=====# ENTER_FEVER_GAME #=====");
		enabled = true;
		m_bEnding = false;

		#region 判別是否正在進行 or 新進入
		bool isDuringFever = false;
			// A next status of 1 is treated as a fresh fever entry. Any other value means a round
			// in progress is resumed from recover data.
			if (ThreeKingdom_GameData.m_nextStatus == 1) { //第一個Fever進入
				isDuringFever = false;
			} else {
				isDuringFever = true;
			}
		#endregion

		if (isDuringFever) { //正在Fever
			iG01_RecoverData _recoverData = ThreeKingdom_GameData.m_recoverData;

			GlobalResource.SpinReelCtrl.setFeverRecoverData1(_recoverData.m_feverSymbol);
			// Marks 0 for cells that already show the fever symbol and 1 for all others. For
			// example, with fever symbol 7 and cell 3 showing 7, _reArray[3] is 0.
			int[] _reArray = new int[15];
			for (int i = 0; i < 15; i++) {
				_reArray[i] = 1;
				if (_recoverData.m_feverSymbol == _recoverData.m_mainReelFace[i]) {
					_reArray[i] = 0;
				}
			}
			GlobalResource.SpinReelCtrl.setFeverRecoverData2(_reArray);

			// Rebuilds the total bet that EndFever divides by, for example a line bet of 20 on 25
			// lines gives 500.
			int _totalBet = _recoverData.m_curLineBet * _recoverData.m_curSelectLine;
			ThreeKingdom_GameData.m_iTotalBet = _totalBet;
		}

		#region 初始化一些參數
		m_iFeverSymbolID = isDuringFever ? ThreeKingdom_GameData.m_recoverData.m_feverSymbol : ThreeKingdom_GameData.m_feverSymbol;
		m_vecNowFace = isDuringFever ? ThreeKingdom_GameData.m_recoverData.m_mainReelFace : ThreeKingdom_GameData.m_mainReelFace;
		ThreeKingdom_SlotBtnMgr.Instance.setSlotBtnStu(10031, false); //JOKER按鈕隱藏

		// On resume, cells already showing the fever symbol are marked as counted. On a new entry,
		// cells 0, 2, 12 and 14 are marked as counted instead.
		for (int i = 0; i < 15; i++) {
			m_bRealReSpinFlag[i] = true;
		}
		if (isDuringFever){
			iG01_RecoverData _recoverData = ThreeKingdom_GameData.m_recoverData;
			for (int i = 0; i < 15; i++) {	
				if (_recoverData.m_feverSymbol == _recoverData.m_mainReelFace[i]) {
					m_bRealReSpinFlag[i] = false;
				}
			}
		} else {
			m_bRealReSpinFlag[0] 						= false;
			m_bRealReSpinFlag[2] 						= false;
			m_bRealReSpinFlag[12]						= false;
			m_bRealReSpinFlag[14]						= false;
		}
		#endregion

		#region Fever BGM音樂
		GlobalResource.SndMgr.Sound_FeverBGM();
		#endregion
		
		nCalWinLineTimes = 0;


		#region Fever Cheat
		GlobalResource.CheatKeyHnd.cheatKey_for_fever_all_same(); // testing use.
		#endregion
		// Points the slot bar start button at this round's handler again before waiting in
		// WAIT_TO_START.
		GlobalResource.SlotBar.SetStartBtnClickedCB(onFeverStartBtn);	// 通知按鈕狀態給Slot

		m_iStu = FeverState.WAIT_TO_START;
	}
	private void clear(){
		m_iStu = FeverState.NONE;
		enabled = false;
	}
	public bool IsEnding { 
		get { return m_bEnding; } 
	}

	/// <summary>
	/// Polls each frame until the spin ack arrives, then passes the new reel faces to the reel
	/// controller and goes to DO_SPIN.
	/// </summary>
	private void SpinStart() {
		if (m_bFeverSpinAck) {
			Debug.Log("SpinStart !!!");

			GlobalResource.FeatureEntryHnd.HideAllFeatureEntry ();
			m_iStu = FeverState.WAIT;
			
			m_vecResFace = ThreeKingdom_GameData.m_mainReelFace;
			
			GlobalResource.SpinReelCtrl.setFeverReSpinInfo(m_vecResFace.ToArray());

			GlobalResource.ShowResultMgr.m_FrameBox.HideAllFullTriggerEffect();
			
			m_iStu = FeverState.DO_SPIN;
		}
	}

	private void DoSpin() {
		if (ChkIsSpinEnd()) {
			m_iStu = FeverState.STOP;
		}
	}

	/// <summary>
	/// The state changes before the request is sent, so the settle request goes out once per spin.
	/// </summary>
	private void StopSpin() {
		m_iStu = FeverState.WAIT_SETTLE_ACK;
		ThreeKingdom_Join_Send.Instance.Send_FeverSettleReq();	// 送出Fever的結算消息
	}

	private void WaitSettleAck() {
		// Parks in WAIT so Update does nothing while ChkNextStatus waits and then picks the next
		// state.
		if (m_bFeverSettleAck) {
			m_iStu = FeverState.WAIT;
			m_bFeverSpinAck = false;
			m_bFeverSettleAck = false;
			m_bShowLineOK = false;
			m_bShowYouWinOK = false;
			
			StartCoroutine(ChkNextStatus());
			
		}
	}
	
	/// <summary>
	/// Runs for one frame only. RESULT then waits for onShowLineOK from the result manager.
	/// </summary>
	private void ShowLine() {
		m_iStu = FeverState.RESULT;

		GlobalResource.SndMgr.StopSound();
		GlobalResource.SndMgr.StopMusic();

		#region 小遊戲獎金變暗
		if (ThreeKingdom_GameData.m_feverPrizeType != 2) {
			for (int i = 0; i < 15; ++i) {
				GlobalResource.SpinReelCtrl.setReelDarkSymbol(i, true);
			}
		}
		#endregion
		
		// The result manager calls onShowLine for each shown line index and onShowLineOK when all
		// lines are done.
		GlobalResource.ShowResultMgr.showLineResult(m_vecResFace, ThreeKingdom_GameData.m_winLines, onShowLineOK, onShowLine);

		Debug.Log("Fever ShowLine !!!! ");
	}

	private void Result() {
		if (m_bShowLineOK) {
			Debug.Log("Result----------------------you win");
			#region 上方Bar數字跳動
			int _nowMoney = ThreeKingdom_GameData.m_totalWin;
			GlobalResource.SlotBar.SetWinMoneyNow(_nowMoney);
			#endregion
			
			GlobalResource.BigWinHnd.setBigNumActive(true, ThreeKingdom_GameData.m_totalWin, onShowYouWinOK);
			GlobalResource.SndMgr.Sound_BigWinNumber();
			
			nFeverCounter = 0;
			
			m_iStu = FeverState.EXIT;
			Debug.Log("FeverState.EXIT");
			
		}
	}
	
	/// <summary>
	/// Each frame in EXIT adds one to the counter. At 80 it relights the fever symbol cells and
	/// picks a win sound by integer multiple, for example 6000 won on a 500 bet gives 12, which
	/// plays level 2. m_iTotalBet must be nonzero here.
	/// </summary>
	private void EndFever() {
		#region 特效
		if (nFeverCounter == 75) {
			GlobalResource.SndMgr.Sound_BigWinNumber2();
		}
		if (nFeverCounter == 80) {
			GlobalResource.ShowResultMgr.HideBoxAndLine();
			GlobalResource.SpinReelCtrl.setReelLightSymbol();
			for (int i = 0; i < 15; i++) {
				if (m_vecResFace[i] == m_iFeverSymbolID) {
					GlobalResource.SpinReelCtrl.setReelDarkSymbol(i, false);
					GlobalResource.SpinReelCtrl.setHitSymbolEftActive(i, true);
				} else {
					GlobalResource.SpinReelCtrl.setReelDarkSymbol(i, true);
				}
			}
			int _nWinMulti = ThreeKingdom_GameData.m_totalWin / ThreeKingdom_GameData.m_iTotalBet;
			if (ThreeKingdom_GameData.m_feverPrizeType == 2) {
				GlobalResource.SndMgr.Sound_WinLevel3();
			}
			else if (_nWinMulti >= 10) {
				GlobalResource.SndMgr.Sound_WinLevel2();
			}
			else if (_nWinMulti >= 5) {
				GlobalResource.SndMgr.Sound_WinLevel1();
			}
			else {
				GlobalResource.SndMgr.Sound_WinLevel0();
			}
			
		}
		#endregion
		
		// clear() disables the component, which stops Update and removes the ack handlers.
		if (nFeverCounter >= 90) {
			clear();
			m_bEnding = true;

			Debug.Log("Fever Bye Bye !!!");
		} else {
			nFeverCounter++;
		}
	}

	#region 轉輪
	/// <summary>
	/// Checks reels in index order and stops at the first one still spinning. A fever symbol on a
	/// stopped reel is highlighted as soon as every lower index has stopped. Returns true only when
	/// all 15 have finished.
	/// </summary>
	public bool ChkIsSpinEnd() { //某輪轉完
		bool _isEnd = true;
		for (int _ir = 0, _nr = 15; _ir < _nr; _ir++) {
			if (!GlobalResource.SpinReelCtrl.getSingleReelIsFinishSpin(_ir)) {
				_isEnd = false;
				break;
			}
			if (m_vecResFace[_ir] == m_iFeverSymbolID && m_bRealReSpinFlag[_ir]) {
				m_bRealReSpinFlag[_ir] = false;
				GlobalResource.ShowResultMgr.m_FrameBox.setHitBoxActive(_ir, true);
				GlobalResource.ShowResultMgr.m_FrameBox.setHitFullTriggerActive (_ir, true);

				GlobalResource.SndMgr.Sound_FeverSameSymbol();
				GlobalResource.SpinReelCtrl.setHitSymbolEftActive(_ir, true);
			}
		}
		return _isEnd;
	}
	#endregion

	/// <summary>
	/// After a two second pause, a next status of 1 requests another spin and waits for its ack in
	/// SPIN_START. Any other value ends spinning. Unless the prize type is 2, it then turns off the
	/// hit effects on counted cells before lines are shown.
	/// </summary>
	private IEnumerator ChkNextStatus() { //檢查多次Fever
		yield return new WaitForSeconds(2f);
		switch (ThreeKingdom_GameData.m_nextStatus) {
		case 1:
			ThreeKingdom_Join_Send.Instance.Send_FeverSpinReq(); // Fever spin
			m_iStu = FeverState.SPIN_START;
			break;
		default: //沒有觸發Fever
			{
				m_iStu = FeverState.SHOWLINE;
				
				GlobalResource.ShowResultMgr.m_FrameBox.HideAllEffect();
				if (ThreeKingdom_GameData.m_feverPrizeType != 2) {
					for (int i = 0; i < 15; i++) {
						if (!m_bRealReSpinFlag[i]){
							GlobalResource.SpinReelCtrl.setHitSymbolEftActive(i, false);
						}
					}
				}
			}
			break;
		}
	}
	#endregion
	
	#region Event
	/// <summary>
	/// Ignored outside WAIT_TO_START, so repeated clicks send only one spin request.
	/// </summary>
	public void onFeverStartBtn() {
		if (m_iStu == FeverState.WAIT_TO_START) {
			m_iStu = FeverState.SPIN_START;
			
			ThreeKingdom_SlotBtnMgr.Instance.setSlotBtnStu(10032, false);
			ThreeKingdom_Join_Send.Instance.Send_FeverSpinReq();	// 送出SPIN的消息
		}
	}

	public void onRecvFeverSpinAck() {
		m_bFeverSpinAck = true;
	}

	public void onRecvFeverSettleAck() {
		m_bFeverSettleAck = true;
	}

	public void onShowLineOK() {
		m_bShowLineOK = true;
	}

	/// <summary>
	/// Shows a running total of line wins 0 through index. For example, with lines of 100, 50 and
	/// 30, index 1 shows 150.
	/// </summary>
	public void onShowLine(int index) {
		// 計算跳動數字
		int _lastWinSum = 0;
		for (int i = 0; i <= index; i++) {
			_lastWinSum += ThreeKingdom_GameData.m_winLines[i].m_lineWin;
		}
		GlobalResource.SlotBar.SetWinMoneyNow(_lastWinSum);

		nCalWinLineTimes++;
		GlobalResource.SndMgr.Sound_WinLine(nCalWinLineTimes);
	}

	public void onShowYouWinOK() {
		m_bShowYouWinOK = true;
	}
	#endregion
}
