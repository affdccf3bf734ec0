#define Trace

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using dalverexFramework;
using lannelio;

/// <summary>
/// 本遊戲主要控制器.
/// 修改日期：12/15/2014
/// </summary>
public class ThreeKingdom_MainGame : MonoBehaviour
{
	private const int WHEEL_NUM = 15;

	private enum State
	{
		NONE = -1,
		WAIT = 0,
		WAIT_JOIN_COMPLETE,
		INIT,
		WAIT_SPIN_CLICK,
		WAIT_SPIN_ACK,
		DO_STOP,
		SEND_SETTLE,
		WAIT_SETTLE_ACK,
		SHOW_FEVER_START,
		CHK_FEVER_END,
		SHOW_RESULT,
		SHOW_INTO_BONUS,
		CHK_BONUS_END,
		SHOW_YOU_WIN,
		WAIT_LOOP_CB,
		WAIT_MONEY_ROLLING,
		TEST_DEBUG
	}

	enum BtnState
	{
		DISABLE,
		WAIT_TO_SPIN,
		WAIT_TO_STOP,
		WAIT_TO_START
	}

	private State m_stu = State.NONE;
	private State m_preStu = State.NONE;

	private ThreeKingdom_FeverGame m_FeverCtrl;

	private bool m_bFakeFever = false;
	private int m_iFakeFeverSymbolID = 0;
	private int m_iFakeFeverChkIndex = 0;	//藍線有四條               
	private List<List<int>> m_vecChkFever = new List<List<int>>();  //判斷式

	//原GAMECONDITION
	private ThreeKingdom_GlobalResource GlobalResource;
	//原GAMECONTROLLER
	private TKSpinReelGroupCtrl ReelCtrl;
	private ThreeKingdom_Join_Send JoinSend;

	private bool m_bJoinLobbyComplete = false;
	private bool m_bSpinAck = false;
	private bool m_bSettleAck = false;
	private bool m_bFeverSpinAck = false;
	private bool m_bFeverSettleAck = false;

	private int m_iTotalBet = 0;
	private bool m_bAutoSpin = false;

	private bool m_bSpinStartClick = false;
	private bool m_bSpinStopClick = false;
	private bool m_bLineResultShow = false;
	private bool m_bLoopResultShow = false;
	private bool m_bShowYouWinOK = false;
	private bool m_bMoneyRolling = false;
	private bool m_bCanSpinNext = false;
	private int m_iAddMoney = 0;
	private bool m_bIgnoreCheckBtn = false;

	private string m_szBefMsg = string.Empty;
	private int nMainCounter = 0;
	private int nCalWinLineTimes = 0;
	private int nMainGameWinLevel = 0;

	private ThreeKingdom_BonusCtrl m_BonusCtrl;
	public GameObject m_goBonusPanel;

	#region unity function

	void Awake()
	{


		List<int> temp = new List<int> { 0, 2, 12, 14 };
		m_vecChkFever.Add(temp);

		nMainCounter = 0;
		nMainGameWinLevel = 0;
	}

	// Use this for initialization
	void Start()
	{
		GlobalResource = ThreeKingdom_GlobalResource.Instance;
		ReelCtrl = GlobalResource.SpinReelCtrl;
		JoinSend = ThreeKingdom_Join_Send.Instance;

		m_FeverCtrl = ThreeKingdom_FeverGame.Instance;
		Debug.Log(" m_FeverCtrl = " + m_FeverCtrl);

		if (ThreeKingdom_GameData.m_bJoinLobbyComplete == false)
		{
			ClientNetwork.Instance.RegistGameClient(ThreeKingdom.ThreeKingdomClient.Instance, 3203, "IG_ThreeKingdoms");
		}

		if (iG_cmdSender.Instance.isLocalMode)
		{
			ThreeKingdom.ThreeKingdomClient.Instance.m_userClient = new iG_LocalUserClient();
			ThreeKingdom_LocalSever.Instance.JoinLocalServer();
			ThreeKingdom_GameData.m_bJoinLobbyComplete = true;

			m_bJoinLobbyComplete = true;

			List<int> tempFace = new List<int>();
			for (int i = 0; i < WHEEL_NUM; i++)
			{
				tempFace.Add(Random.Range(1, 9));
			}
			ThreeKingdom_GameData.m_mainReelFace = tempFace;
		}

		GlobalResource.TopBar.SetFinishRollingCB(onMoneyAniOK);
		GlobalResource.TopBar.SetAllBtnsDisable(true);

		GlobalResource.TopBar.SetHomeBtnClickedCB(onBtnHomeClick);
		GlobalResource.TopBar.SetInfoBtnClickedCB(onInfoClick);
		GlobalResource.SlotBar.SetSpinBtnClickedCB(onSpinClick);
		GlobalResource.SlotBar.SetChangeAutoSpinStateCB(onAutoSpinStateChg);
		GlobalResource.SlotBar.SetPositiveBtnClickedCB(onNegativeBtnClick);
		GlobalResource.SlotBar.SetNegativeBtnClickedCB(onNegativeBtnClick);
		ThreeKingdom.ThreeKingdomClient.Instance.m_dgExitThemeCB = new ThreeKingdom.ThreeKingdomClient.dgExitThemeCB(OnExitThemeCB);

		m_stu = State.WAIT_JOIN_COMPLETE;

		m_goBonusPanel.SetActive (false);
		m_BonusCtrl = ThreeKingdom_BonusCtrl.Instance;
		Debug.Log(" m_BonusCtrl = " + m_BonusCtrl);

		Screen.sleepTimeout = -1;	// NeverSleep
	}

	void OnEnable()
	{
		ThreeKingdom.ThreeKingdomClient.Instance.delegateJoinOK = new ThreeKingdom.ThreeKingdomClient.delegateDef(onRecvJoin);

		ThreeKingdom_Join_Recv.Instance.dgJoinLobbyComplete = new ThreeKingdom_Join_Recv.delegateDef(onRecvJoinLobbyComplete);
		ThreeKingdom_Join_Recv.Instance.dgSpinAck = new ThreeKingdom_Join_Recv.delegateDef(onRecvSpinAck);
		ThreeKingdom_Join_Recv.Instance.dgChargeFailed = new ThreeKingdom_Join_Recv.delegateDef(onRecvChargeFailed);
		ThreeKingdom_Join_Recv.Instance.dgSpinSettleAck = new ThreeKingdom_Join_Recv.delegateDef(onRecvSpinSettleAck);
		ThreeKingdom_Join_Recv.Instance.dgFeverSpinAck = new ThreeKingdom_Join_Recv.delegateDef(onRecvFeverSpinAck);
		ThreeKingdom_Join_Recv.Instance.dgFeverSettleAck = new ThreeKingdom_Join_Recv.delegateDef(onRecvFeverSettleAck);

		ThreeKingdom.ThreeKingdomClient.Instance.dgOnMoneyChange = new ThreeKingdom.ThreeKingdomClient.dgMoneyChange(onMoneyChange);
		ThreeKingdom.ThreeKingdomClient.Instance.dgOnMoneyAdded = new ThreeKingdom.ThreeKingdomClient.dgMoneyAdd(onMoneyAdded);
		ThreeKingdom.ThreeKingdomClient.Instance.dgOnLiveMoneyAdded = new ThreeKingdom.ThreeKingdomClient.dgMoneyAdd(onLiveMoneyAdded);
	}

	void OnDisable()
	{
		ThreeKingdom.ThreeKingdomClient.Instance.delegateJoinOK -= new ThreeKingdom.ThreeKingdomClient.delegateDef(onRecvJoin);

		ThreeKingdom_Join_Recv.Instance.dgJoinLobbyComplete -= new ThreeKingdom_Join_Recv.delegateDef(onRecvJoinLobbyComplete);
		ThreeKingdom_Join_Recv.Instance.dgSpinAck -= new ThreeKingdom_Join_Recv.delegateDef(onRecvSpinAck);
		ThreeKingdom_Join_Recv.Instance.dgChargeFailed -= new ThreeKingdom_Join_Recv.delegateDef(onRecvChargeFailed);
		ThreeKingdom_Join_Recv.Instance.dgSpinSettleAck -= new ThreeKingdom_Join_Recv.delegateDef(onRecvSpinSettleAck);
		ThreeKingdom_Join_Recv.Instance.dgFeverSpinAck -= new ThreeKingdom_Join_Recv.delegateDef(onRecvFeverSpinAck);
		ThreeKingdom_Join_Recv.Instance.dgFeverSettleAck -= new ThreeKingdom_Join_Recv.delegateDef(onRecvFeverSettleAck);

		ThreeKingdom.ThreeKingdomClient.Instance.dgOnMoneyChange -= new ThreeKingdom.ThreeKingdomClient.dgMoneyChange(onMoneyChange);
		ThreeKingdom.ThreeKingdomClient.Instance.dgOnMoneyAdded -= new ThreeKingdom.ThreeKingdomClient.dgMoneyAdd(onMoneyAdded);
		ThreeKingdom.ThreeKingdomClient.Instance.dgOnLiveMoneyAdded -= new ThreeKingdom.ThreeKingdomClient.dgMoneyAdd(onLiveMoneyAdded);
	}

	// Update is called once per frame
	void Update()
	{
		switch (m_stu)
		{
			case State.WAIT_JOIN_COMPLETE:
				WaitJoinComplete();
				break;
			case State.INIT:
				init();
				break;
			case State.WAIT_SPIN_CLICK:
				WaitSpinClick();
				break;
			case State.WAIT_SPIN_ACK:
				WaitSpinAck();
				break;
			case State.DO_STOP:
				DoStop();
				break;
			case State.SEND_SETTLE:
				SendSettle();
				break;
			case State.WAIT_SETTLE_ACK:
				WaitSettleAck();
				break;
			case State.SHOW_FEVER_START:
				ShowFeverStart();
				break;
			case State.CHK_FEVER_END:
				ChkFeverEnd();
				break;
			case State.SHOW_RESULT:
				ShowResult();
				break;
			case State.SHOW_INTO_BONUS:
				ShowIntoBonus();
				break;
			case State.CHK_BONUS_END:
				CheckBonusEnd();
				break;
			case State.SHOW_YOU_WIN:
				ShowYouWin();
				break;
			case State.WAIT_LOOP_CB:
				WaitLoopCb();
				break;
			case State.WAIT_MONEY_ROLLING:
				WaitMoneyRolling();
				break;
		}
	}
	#endregion

	#region 主遊戲流程

	#region 基本流程

	void WaitJoinComplete()
	{
		Debug.Log("WaitJoinComplete 111 !!!");

		if (ThreeKingdom_GameData.m_bJoinLobbyComplete == true)
		{
			bool bEntryGoon = false;
			Debug.Log("WaitJoinComplete 222 !!!");

			//原JoinLobbyComplete把資料刷上去，現在搬來這裡            
			m_preStu = m_stu;
			m_stu = State.WAIT;

			List<int> faceData = ThreeKingdom_GameData.m_mainReelFace;
			ReelCtrl.setSymbolReelGroupData(faceData.ToArray());
			List<short> lineBetRange = ThreeKingdom_GameData.m_ThemeSetting.m_vecLineBetRange;
			int size = lineBetRange.Count;
			int[] arrLineBetRange = new int[size];
			for (int i = 0; i < size; i++)
			{
				arrLineBetRange[i] = lineBetRange[i];
			}

			GlobalResource.SlotBar.SetBetLevel(arrLineBetRange);
			_updUsrMoney(ThreeKingdom.ThreeKingdomClient.Instance.m_userClient.money, true);

			Debug.Log("WaitJoinComplete 333 !!!");
			if (m_bJoinLobbyComplete)
			{
				Debug.Log("WaitJoinComplete 444 !!!");
				trace("█ WaitForJoinComplete OK");
				iG01_RecoverData recoverData = ThreeKingdom_GameData.m_recoverData;
				if (recoverData.m_status == 1)          //fever
				{
					Debug.Log("WaitJoinComplete 555 !!!");
					trace("--- recovery判斷 = Fever");
					GlobalResource.SlotBar.SetWinMoneyNow(recoverData.m_bonusGameTotalWin);
					GlobalResource.SlotBar.SetBetForce(recoverData.m_curLineBet);
					_setSlotBtnStu(BtnState.DISABLE);
					GlobalResource.TopBar.SetAllBtnsDisable(true);

					m_stu = State.SHOW_FEVER_START;
					nMainCounter = 0;
					bEntryGoon = true;

					ThreeKingdom_GameData.m_nextStatus = 0;
				}
				else if (recoverData.m_status == 2)     //bonus
				{
					Debug.Log("WaitJoinComplete 666 !!!");
					trace("--- recovery判斷 = Bonus");
					m_stu = State.CHK_BONUS_END;
					_setSlotBtnStu(BtnState.DISABLE);
					nMainCounter = 0;
					bEntryGoon = true;

					ThreeKingdom_GameData.m_nextStatus = 0;
				}
			}
			else
			{
				trace("█ WaitForJoinComplete -- bonus end to MainGame");
				GlobalResource.SlotBar.SetBetForce(ThreeKingdom_GameData.m_iTotalBet / GlobalResource.SlotBar.m_iLines);
			}

			if (m_stu == State.WAIT)
			{
				Debug.Log("WaitJoinComplete 999 !!!");
				ThreeKingdom.ThreeKingdomClient.Instance.SetLoadingBarReady(); // Loading讀條顯示
				m_stu = State.INIT;
			}

			if (bEntryGoon)
			{
				Debug.Log("WaitJoinComplete AAA !!!");
				ThreeKingdom.ThreeKingdomClient.Instance.SetLoadingBarReady(); // Loading讀條顯示
			}
		}
	}

	void init()
	{
		trace("[init]判斷接下來可以繼續SPIN m_bCanSpinNext = " + m_bCanSpinNext, false);
		if (m_bCanSpinNext)
		{
			m_preStu = m_stu;
			m_stu = State.WAIT;
			trace("█████ ===== INIT ===== █████");
			_initFlag();

			GlobalResource.SlotBar.SetSpinState(IG_SlotBar.SpinState.State_SpinFinish);
			if (m_bAutoSpin)
			{
				trace("m_bAutoSpin ---> true !!!");
				_setSlotBtnStu(BtnState.DISABLE);
				GlobalResource.TopBar.SetAllBtnsDisable(true);
			}
			else
			{
				trace("m_bAutoSpin ---> false !!!");
				_setSlotBtnStu(BtnState.WAIT_TO_SPIN);
				GlobalResource.TopBar.SetAllBtnsDisable(false);
			}
			GlobalResource.CheatKeyHnd.cheatKey_init();

			m_stu = State.WAIT_SPIN_CLICK;
		}
		else
		{
			GlobalResource.SlotBar.SetSpinState(IG_SlotBar.SpinState.State_SpinFinish);
			_setSlotBtnStu(BtnState.WAIT_TO_SPIN);
			GlobalResource.TopBar.SetAllBtnsDisable(false);
		}
	}

	void WaitSpinClick()  // 接下來判斷是否有FakeFever
	{
		if (m_bSpinStartClick)
		{

			m_preStu = m_stu;
			m_stu = State.WAIT_SPIN_ACK;
			trace("█ WaitSpinClick Spin按鈕已點擊 to WaitSpinAck");
			_setSlotBtnStu(BtnState.DISABLE);
			GlobalResource.TopBar.SetAllBtnsDisable(true);

			m_bIgnoreCheckBtn = true;

			_initShow();
			int nSpinFlag = ReelCtrl.startAllReelFakeSpin();
			if (nSpinFlag != 0)
			{
				Debug.LogError("nSpinFlag != 0 !!!!!");
			}

			GlobalResource.SndMgr.Sound_MainSpinBGM();  // SPIN音檔EX:loop

			JoinSend.Send_SpinReq(m_iTotalBet, 9);
			nMainGameWinLevel = 0;
		}
	}

	void WaitSpinAck()
	{
		if (m_bSpinAck)
		{
			m_preStu = m_stu;
			m_stu = State.WAIT;
			trace("█ WaitSpinAck OK");
			_updUsrMoney(ThreeKingdom.ThreeKingdomClient.Instance.m_userClient.money, true); //停YOU WIN 金額
			int nextStatus = ThreeKingdom_GameData.m_nextStatus;
			_chkHasFakeFever();     //Fever判斷
			if (nextStatus == 1)
			{
				ReelCtrl.setFakeSpinAllReelAutoStop(TKSpinReelGroupCtrl.emFeverTriggerType.FeverTypeA, ThreeKingdom_GameData.m_mainReelFace.ToArray());
			}
			else
			{
				ReelCtrl.setFakeSpinAllReelAutoStop(TKSpinReelGroupCtrl.emFeverTriggerType.FeverNone, ThreeKingdom_GameData.m_mainReelFace.ToArray());
			}

			_setSlotBtnStu(BtnState.WAIT_TO_STOP);
			m_stu = State.DO_STOP;
			trace("___ WaitSpinAck to DO_STOP");

			nMainCounter = 0;
		}
	}

	void DoStop()     // 接下來判斷如果Stop掉所有圖都停了，就會跳去SEND_SETTLE
	{
		if (m_bSpinStopClick)
		{
			m_bSpinStopClick = false;

			if (ReelCtrl.setAllReelDirectFakeSpinStop() != 0)
			{
				_setSlotBtnStu(BtnState.WAIT_TO_STOP);
			}
			else
			{
				_setSlotBtnStu(BtnState.DISABLE);
			}
			trace("⊙⊙⊙ DoStop 點擊了即停按鈕 ⊙⊙⊙");
		}

		if (ReelCtrl.getAllReelIsFinishSpinForStopSound() && nMainCounter == 0)
		{
			GlobalResource.SndMgr.StopMusic();  
			nMainCounter = 1;
		}

		if (ReelCtrl.getAllReelIsFinishSpin())
		{
			_setSlotBtnStu(BtnState.DISABLE);

			GlobalResource.SndMgr.StopSound();
			GlobalResource.SndMgr.StopMusic();

			m_preStu = m_stu;
			m_stu = State.SEND_SETTLE;
			trace("█ DoStop to SEND_SETTLE");
		}
	}

	void SendSettle()
	{
		m_preStu = m_stu;
		m_stu = State.WAIT_SETTLE_ACK;
		JoinSend.Send_SettleReq();  //送Settle結算
		trace("█ SendSettle to WAIT_SETTLE_ACK");
	}

	void WaitSettleAck()   // 接下來判斷是否進入FEVER   
	{
		if (m_bSettleAck)
		{
			m_preStu = m_stu;

			if (ThreeKingdom_GameData.m_nextStatus == 1) //is fever
			{
				m_stu = State.SHOW_FEVER_START;
				trace("█ WaitSettleAck to SHOW_FEVER_START");

				nMainCounter = 0;
			}
			else
			{
				if (ThreeKingdom_GameData.m_totalWin > 0)
				{
					for (int i=0;i< WHEEL_NUM;i++)  //變暗所有圖
					{
						ReelCtrl.setReelDarkSymbol(i, true);
					}
					GlobalResource.ShowResultMgr.showLineResult(ThreeKingdom_GameData.m_mainReelFace,
						ThreeKingdom_GameData.m_winLines,
						new ThreeKingdom_ShowResultMgr.cbFunc(onLineResultOK),
						new ThreeKingdom_ShowResultMgr.cbPerLine(onPerLineShow));
				}
				else
				{
					m_bLineResultShow = true; 
				}
				m_stu = State.SHOW_RESULT;
				trace("█ WaitSettleAck to SHOW_RESULT");

				nMainCounter = 0;
			}
		}
	}

	void ShowFeverStart() 
	{
		if (ReelCtrl.getAllReelIsFinishSpin()) 
		{
			if (nMainCounter == 10)
			{
				GlobalResource.ShowResultMgr.m_FrameBox.setHitBoxActive(0, true); // box
				GlobalResource.ShowResultMgr.m_FrameBox.setHitBoxActive(2, true);
				GlobalResource.ShowResultMgr.m_FrameBox.setHitBoxActive(12, true);
				GlobalResource.ShowResultMgr.m_FrameBox.setHitBoxActive(14, true);

				GlobalResource.SpinReelCtrl.setHitSymbolEftActive(0, true); // 圖
				GlobalResource.SpinReelCtrl.setHitSymbolEftActive(2, true); 
				GlobalResource.SpinReelCtrl.setHitSymbolEftActive(12, true);
				GlobalResource.SpinReelCtrl.setHitSymbolEftActive(14, true);

				bool b = false;
				// 判斷是誰觸發 fever
				if (ThreeKingdom_GameData.m_nextStatus != 1) 
				{
					b = true;
				}

				if (b)
				{
					iG01_RecoverData recoverData = ThreeKingdom_GameData.m_recoverData;

					for (int ii = 0; ii < WHEEL_NUM; ii++)
					{
						if (ii == 0 || ii == 2 || ii == 12 || ii == 14)
						{
							continue;
						}

						if (recoverData.m_feverSymbol == recoverData.m_mainReelFace[ii])
						{
							GlobalResource.ShowResultMgr.m_FrameBox.setHitBoxActive(ii, true);
							GlobalResource.SpinReelCtrl.setHitSymbolEftActive(ii, true);
						}
					}
				}
				GlobalResource.SndMgr.Sound_EntryFeverSound(); //BOX 閃光聲效
			}

			if (nMainCounter == 70) //EFFECT 閃光顯示
			{
				GlobalResource.SndMgr.Sound_BomBomBom();
			}

			if (nMainCounter == 130) // FEVER ANIMATION
			{
				GlobalResource.FeatureEntryHnd.ShowFeverEntry();
				GlobalResource.SndMgr.Sound_EntryFeverWord(); // FEVER 音聲
			}

			if (nMainCounter == 250)
			{
				m_FeverCtrl.EnterFeverGame();
				m_stu = State.CHK_FEVER_END;
				nMainCounter = 0;
				return;
			}	
			nMainCounter++;
		}
	}

	void ChkFeverEnd()
	{
		if (m_FeverCtrl.IsEnding)
		{
			Debug.Log("Entry ChkFeverEnd !!!");
			trace("█ ChkFeverEnd to WAIT_MONEY_ROLLING");
			m_preStu = m_stu;
			m_stu = State.WAIT_MONEY_ROLLING;

			GlobalResource.TopBar.SetMoney(ThreeKingdom.ThreeKingdomClient.Instance.m_userClient.money);

			nMainCounter = 0;
			nMainGameWinLevel = 1;
		}

	}

	void ShowResult()
	{
		if (m_bLineResultShow)
		{
			m_preStu = m_stu;
			m_stu = State.WAIT;
			trace("█ ShowResult");

			GlobalResource.TopBar.SetMoney(ThreeKingdom.ThreeKingdomClient.Instance.m_userClient.money);

			switch (ThreeKingdom_GameData.m_nextStatus)
			{
				case 0:              //no fever & no bonus
					if (ThreeKingdom_GameData.m_totalWin > 0)
					{
						GlobalResource.ShowResultMgr.showFinalAllResult(ThreeKingdom_GameData.m_mainReelFace,
							ThreeKingdom_GameData.m_winLines);
					}

					if (ThreeKingdom_GameData.m_totalWin / ThreeKingdom_GameData.m_iTotalBet >= 10) //BigNumber 顯示文字
					{
						GlobalResource.BigWinHnd.setBigNumActive(true, ThreeKingdom_GameData.m_totalWin,
							new TKBigWinNumberCtrl.cbFunc(onShowYouWinOK));
						GlobalResource.SndMgr.Sound_BigWinNumber();

						m_stu = State.SHOW_YOU_WIN;
						trace("___ ShowResult to SHOW_YOU_WIN");

						nMainCounter = 0;
					}
					else
					{
						if (ThreeKingdom_GameData.m_totalWin > 0)
						{
							if (m_bAutoSpin)
							{
								GlobalResource.SndMgr.Sound_AutoPlayMainWin();
								GlobalResource.SndMgr.Sound_WinLevel0();
							}
							else
							{
								GlobalResource.SndMgr.Sound_WinLevel0();
							}

							nMainGameWinLevel = 1;                //顯示金幣最小變化等級
						}
						_chkAutoPlayWaitLoop();
					}
					break;
				case 2:              //bonus
					m_stu = State.SHOW_INTO_BONUS;
					trace("___ ShowResult to SHOW_INTO_BONUS");
					nMainCounter = 0;
					break;
			}
		}

	}

	void ShowIntoBonus()
	{
		if (nMainCounter == 0)
		{
			//假方法用來當MoneyRoll結束，可以繼續Spin的判斷，因為BONUS會進主畫面
			GlobalResource.SlotBar.SetFinishRollingCB(onEmptyMoneyAniOK);

			Debug.Log("Entry ShowIntoBonus");
			GlobalResource.SpinReelCtrl.initBonusPlayFlag();
		}

		if (nMainCounter == 20)  // BOX 閃光
		{
			for (int i=0;i<WHEEL_NUM;i++)
			{
				if (ThreeKingdom_GameData.m_mainReelFace[i] == 9)
				{
					GlobalResource.SpinReelCtrl.setBonusSymbolEftActive(i, true);
				}
			}
			GlobalResource.SpinReelCtrl.setClearBonusEffect(true);
			GlobalResource.SndMgr.Sound_EntryBonusSound();
		}
		if (nMainCounter == 90)  // BOX 閃光顯示
		{
			GlobalResource.FeatureEntryHnd.ShowBonusEntry();  
			GlobalResource.SndMgr.Sound_BomBomBom(); 
		}

		if (nMainCounter == 150)
		{
			GlobalResource.SndMgr.Sound_EntryBonusWord();  // BONUS 音聲
		}

		if (nMainCounter == 270)
		{
			m_preStu = m_stu;
			m_stu = State.CHK_BONUS_END;
			nMainCounter = 0;
			return;
		}
		nMainCounter++;
	}

	void CheckBonusEnd()         // 判斷Bonus結束
	{
		if (nMainCounter == 0)
		{
			GlobalResource.FeatureEntryHnd.HideAllFeatureEntry();  // BONUS圖標

			m_goBonusPanel.SetActive(true);
			m_BonusCtrl.initBonusGame();
			nMainCounter++;
		}
		if (m_BonusCtrl.IsEnding)
		{
			GlobalResource.SndMgr.StopSound();
			GlobalResource.SndMgr.StopMusic();
			m_goBonusPanel.SetActive(false);

			GlobalResource.BigWinHnd.setBigNumActive(false, 0, null);
			m_preStu = m_stu;
			m_stu = State.WAIT_MONEY_ROLLING;

			GlobalResource.TopBar.SetMoney(ThreeKingdom.ThreeKingdomClient.Instance.m_userClient.money);

			nMainCounter = 0;
			nMainGameWinLevel = 0;
		}
	}

	void ShowYouWin()
	{
		if (nMainCounter == 75)
		{
			GlobalResource.SndMgr.Sound_BigWinNumber2();
		}
		if (nMainCounter == 80)
		{
			
			int WinMoney  = ThreeKingdom_GameData.m_totalWin / ThreeKingdom_GameData.m_iTotalBet;
			if (WinMoney >= 20)
			{
				if (m_bAutoSpin)
				{
					GlobalResource.SndMgr.Sound_AutoPlayMainWin();
					GlobalResource.SndMgr.Sound_WinLevel2();
				}
				else
				{
					GlobalResource.SndMgr.Sound_WinLevel2();
				}

				nMainGameWinLevel = 3;
			}
			else
			{
				if (m_bAutoSpin)
				{
					GlobalResource.SndMgr.Sound_AutoPlayMainWin();
					GlobalResource.SndMgr.Sound_WinLevel1();
				}
				else
                {
					GlobalResource.SndMgr.Sound_WinLevel1();
				}

				nMainGameWinLevel = 2;
			}
		}

		if (nMainCounter == 85)
		{
			StartCoroutine(_delayShowYouWin());
			nMainCounter = 0;
			return;
		}

		nMainCounter++;
	}

	void WaitLoopCb()
	{
		if (m_bLoopResultShow)
		{
			trace("█ WaitLoopCb to WAIT_MONEY_ROLLING");
			m_preStu = m_stu;
			m_stu = State.WAIT_MONEY_ROLLING;
			nMainCounter = 0;
		}
	}

	void WaitMoneyRolling()  // 接下來判斷
	{
		if (m_bMoneyRolling || ThreeKingdom_GameData.m_totalWin == 0)
		{
			m_bIgnoreCheckBtn = m_bAutoSpin;

			if (m_bAutoSpin && nMainGameWinLevel > 0)
			{
				nMainCounter++;
				int waitTime = 30; //YOUWIN顯示時間
				if (ThreeKingdom_GameData.m_totalWin / ThreeKingdom_GameData.m_iTotalBet >= 10) //BigNumber顯示時間
				{
					waitTime = 150;
				}

				if (nMainCounter >= waitTime)
				{
					m_preStu = m_stu;
					m_stu = State.INIT;

					GlobalResource.SlotBar.SetMoney(ThreeKingdom.ThreeKingdomClient.Instance.m_userClient.money, out m_bCanSpinNext, m_bIgnoreCheckBtn);
				}
			}
			else if (m_bAutoSpin && nMainGameWinLevel == 0)  //判斷YouWin為0，自動spin等待時間
			{
				nMainCounter++;
				if (nMainCounter >= 20)
				{
					m_preStu = m_stu;
					m_stu = State.INIT;

					GlobalResource.SlotBar.SetMoney(ThreeKingdom.ThreeKingdomClient.Instance.m_userClient.money, out m_bCanSpinNext, m_bIgnoreCheckBtn);
				}
			}
			else
			{
				m_preStu = m_stu;
				m_stu = State.INIT;

				GlobalResource.SlotBar.SetMoney(ThreeKingdom.ThreeKingdomClient.Instance.m_userClient.money, out m_bCanSpinNext, m_bIgnoreCheckBtn);
			}
		}
	}

	#endregion

	#region 主遊戲流程分函式

	private IEnumerator _delayShowYouWin()
	{
		yield return new WaitForSeconds(0.1f);
		_chkAutoPlayWaitLoop();
	}

	private IEnumerator _delayToEnd()
	{
		trace("(_delayToEnd)");
		yield return new WaitForSeconds(0.1f);

		m_stu = State.WAIT_MONEY_ROLLING;
		trace("___  to WAIT_MONEY_ROLLING");
		nMainCounter = 0;
	}

	private void _chkHasFakeFever()
	{

	}

	private void _chkAutoPlayWaitLoop()
	{
		trace("(_chkAutoPlayWaitLoop)");
		if (m_bAutoSpin && (ThreeKingdom_GameData.m_totalWin > 0))
		{
			m_stu = State.WAIT_MONEY_ROLLING;               
		}
		else
		{
			m_stu = State.WAIT_MONEY_ROLLING;            
		}
		nMainCounter = 0;
	}

	private void _updUsrMoney(int money, bool rightNow)
	{
		trace("(_updUsrMoney)");
		if (rightNow)
		{
			GlobalResource.TopBar.SetMoneyNow(money);
		}
		else
		{
			GlobalResource.TopBar.SetMoney(money);
		}

		GlobalResource.SlotBar.SetMoney(money, out m_bCanSpinNext, m_bIgnoreCheckBtn);
	}

	/// <summary>
	/// inits the flag.              
	/// </summary>
	private void _initFlag()
	{
		trace("(initFlag)初始旗標");
		m_bFakeFever = false;
		m_bSpinAck = false;
		m_bSettleAck = false;
		m_bFeverSpinAck = false;
		m_bFeverSettleAck = false;

		m_bSpinStartClick = false;
		m_bSpinStopClick = false;
		m_bLineResultShow = false;
		m_bLoopResultShow = false;
		m_bShowYouWinOK = false;
		m_bMoneyRolling = false;

		nCalWinLineTimes = 0;

	}

	private void _initShow()
	{
		trace("(initShow)");
		GlobalResource.clear();
		GlobalResource.ShowResultMgr.clear();

		GlobalResource.SlotBar.SetWinMoneyNow(0);

		for (int i = 0; i < WHEEL_NUM; i++)  // 停止後所有圖明亮
		{
			ReelCtrl.setReelDarkSymbol(i, false);
		}
	}

	private void _chgIntoBonus()
	{
		trace("(===== _chgIntoBonus =====)");
		Application.LoadLevel("Dolphin_BG");
	}

	private bool _chkMaxMinGate(bool bShowMsg = true)
	{
		iG01_ThemeSetting themeSetting = ThreeKingdom_GameData.m_ThemeSetting;
		int nUserMoney = ThreeKingdom.ThreeKingdomClient.Instance.m_userClient.money;
		if (nUserMoney < themeSetting.m_minGate)
		{
			if (bShowMsg)
			{
				_setSlotBtnStu(BtnState.DISABLE);
				TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
					TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg(GameErrorCode.JOINGAME_MONEY_IS_BELOW_MINIMUM), _onMsgBoxEnd);
			}
			return false;
		}
		else if (themeSetting.m_maxGate > 0 && nUserMoney >= themeSetting.m_maxGate)
		{
			if (bShowMsg)
			{
				_setSlotBtnStu(BtnState.DISABLE);
				TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
					TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg(GameErrorCode.JOINGAME_MONEY_IS_ABOVE_MAXIMUM), _onMsgBoxEnd);
			}
			return false;
		}

		return true;
	}

	private void _onMsgBoxEnd()
	{
		_setSlotBtnStu(BtnState.WAIT_TO_SPIN);
	}

	private void _setSlotBtnStu(BtnState state)
	{
		bool levelSetDisable = true;	// 下注設定鈕
		bool spinBtnDisable = true;		// Spin 鈕
		bool spinBtnActive = true;		// Spin 鈕 (會改圖片)
		bool startBtnDisable = true;	// 即停鈕
		bool startBtnActive = false;		// 即停鈕  (會改圖片)
		bool autoSpinBtnActive = false;	// Auto 鈕
		bool takeBtnDisable = true;		// 退幣鈕 現在不用
		bool takeBtnActive = false;		// 退幣鈕 現在不用

		switch (state)
		{
			case BtnState.DISABLE:
				levelSetDisable = true;
				spinBtnDisable = true;
				spinBtnActive = true;
				startBtnDisable = true;
				startBtnActive = false;
				autoSpinBtnActive = m_bAutoSpin;
				break;
			case BtnState.WAIT_TO_SPIN:
				levelSetDisable = m_bAutoSpin;
				spinBtnDisable = false;
				spinBtnActive = true;
				startBtnDisable = true;
				startBtnActive = false;
				autoSpinBtnActive = m_bAutoSpin;
				break;
			case BtnState.WAIT_TO_STOP:
				levelSetDisable = true;
				spinBtnDisable = false;
				spinBtnActive = true;
				startBtnDisable = true;
				startBtnActive = false;
				autoSpinBtnActive = m_bAutoSpin;
				break;
			case BtnState.WAIT_TO_START:
				levelSetDisable = true;
				spinBtnDisable = true;
				spinBtnActive = false;
				startBtnDisable = false;
				startBtnActive = true;
				autoSpinBtnActive = false;
				break;
		}

		GlobalResource.SlotBar.SetPositiveNegativeBtnsDisable(levelSetDisable);
		GlobalResource.SlotBar.SetSpinBtnDisable(spinBtnDisable);
		GlobalResource.SlotBar.SetSpinBtnActive(spinBtnActive);
		GlobalResource.SlotBar.SetStartBtnDisable(startBtnDisable);
		GlobalResource.SlotBar.SetStartBtnActive(startBtnActive);
		GlobalResource.SlotBar.SetAutoSpinBtnActive(autoSpinBtnActive);
		GlobalResource.SlotBar.SetTakeBtnDisable(takeBtnDisable);
		GlobalResource.SlotBar.SetTakeBtnActive(takeBtnActive);

	}

	private void trace(string msg, bool bPrintSame = true)
	{
#if Trace
		if (m_szBefMsg == msg && bPrintSame == false)
			return;

		DebugConsole.Log(msg, Color.white);
		m_szBefMsg = msg;
#endif
	}

	#endregion

	#region 主遊戲回呼函式

	/// <summary>
	/// 按SLOT BAR裡的Spin按鈕.
	/// </summary>
	public void onSpinClick(int totalbet)
	{
		if (m_stu == State.WAIT_SPIN_CLICK)
		{
			//檢查最大最小押注
			if (!_chkMaxMinGate(true))
				return;

			m_iTotalBet = totalbet;
			m_bSpinStartClick = true;
			trace("(回回回 onSpinClick - SPIN 回回回)");
			GlobalResource.SndMgr.StopSound();
			GlobalResource.SndMgr.StopMusic();
		}
		if (m_stu == State.DO_STOP && m_bFakeFever == false)
		{ 
			m_bSpinStopClick = true;
			trace("(回回回 onSpinClick - STOP 回回回)");
		}
	}

	/// <summary>
	/// 改變自動SPIN開關.開關時開啟關閉最大最小押注.自動SPIN時關閉
	/// </summary>
	public void onAutoSpinStateChg(bool bInAutoSpin)
	{
		trace("(onAutoSpinStateChg) bInAutoSpin = " + bInAutoSpin);
		m_bAutoSpin = bInAutoSpin;

		GlobalResource.SlotBar.SetAutoSpinBtnActive(bInAutoSpin);
		Debug.Log(" ############################  m_bAutoSpin = " + m_bAutoSpin);
	}

	public void onBtnHomeClick()
	{
		ThreeKingdom.ThreeKingdomClient.Instance.Leave();

		ThreeKingdom.ThreeKingdomClient.Instance.OnReturnSelectGame();
	}

	private void OnExitThemeCB()
	{
		ThreeKingdom_GameData.m_bJoinLobbyComplete = false;
	}

	public void onNegativeBtnClick()
	{
		if (m_stu == State.WAIT_SPIN_CLICK)
		{
			_initShow();
		}
		ThreeKingdom_GlobalResource.Instance.SndMgr.Sound_Bet();
	}

	public void onInfoClick()
	{
		GlobalResource.InfoHnd.ShowInfoEntry();
	}

	public void onLineResultOK()
	{
		m_bLineResultShow = true;
	}

	public void onPerLineShow(int index)
	{
		int showMoney = 0;
		for (int i = 0; i <= index; i++)
		{
			showMoney += ThreeKingdom_GameData.m_winLines[i].m_lineWin;
		}
		GlobalResource.SlotBar.SetWinMoneyNow(showMoney);
		nCalWinLineTimes++;
		GlobalResource.SndMgr.Sound_WinLine(nCalWinLineTimes);
	}

	public void onLoopResultOK()
	{
		m_bLoopResultShow = true;
	}

	public void onShowYouWinOK()
	{
		m_bShowYouWinOK = true;
	}

	public void onMoneyAniOK()
	{
		m_bMoneyRolling = true;
	}

	public void onEmptyMoneyAniOK()
	{

	}

	#endregion

	#region NetWork Call 函式

	public void onRecvJoin()
	{
		_updUsrMoney(ThreeKingdom.ThreeKingdomClient.Instance.m_userClient.money, true);

		GlobalResource.TopBar.SetAllBtnsDisable(true);

		Debug.LogWarning("setMoneyOK");

	}

	public void onRecvJoinLobbyComplete()
	{
		m_bJoinLobbyComplete = true;
	}

	public void onRecvSpinAck()
	{
		m_bSpinAck = true;
	}

	// the bet was not charged, so the spin ends on the face before it with the credit the base has
	public void onRecvChargeFailed()
	{
		ReelCtrl.setSymbolReelGroupData(ThreeKingdom_GameData.m_mainReelFace.ToArray());
		GlobalResource.SndMgr.StopMusic();
		m_bIgnoreCheckBtn = m_bAutoSpin;
		_updUsrMoney(ThreeKingdom.ThreeKingdomClient.Instance.m_userClient.money, true);
		m_stu = State.INIT;
	}

	public void onRecvSpinSettleAck()
	{
		trace("(onRecvSpinSettleAck)");
		m_bSettleAck = true;
	}

	public void onRecvFeverSpinAck()
	{
		m_bFeverSpinAck = true;
	}

	public void onRecvFeverSettleAck()
	{
		m_bFeverSettleAck = true;
	}

	public void onMoneyChange(int money)
	{
	}

	// 自然增加錢
	public void onMoneyAdded(int money, int addMoney)
	{
		m_iAddMoney = addMoney;
		_addUsrMoney();
	}

	// 系統警告增加錢
	public void onLiveMoneyAdded(int money, int addMoney)
	{
		m_iAddMoney = addMoney;
		TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
			TopViewModel.MessageUI_BtnType.OnlyConfirm,
			"LiveMoneyAdded : " + addMoney, _addUsrMoney);
	}

	private void _addUsrMoney()
	{
		GlobalResource.TopBar.AddMoney(m_iAddMoney);
		m_iAddMoney = 0;
		GlobalResource.SlotBar.SetMoney(ThreeKingdom.ThreeKingdomClient.Instance.m_userClient.money, out m_bCanSpinNext, m_bIgnoreCheckBtn);
	}
    
	#endregion
	#endregion
}
