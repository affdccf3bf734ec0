/*
 * Runs the client side of each sic bo round. Update first lets AutoTest feed scripted server
 * messages (local mode only). FameWorkMainThread then moves the head of each
 * SicBo3D.SicBo3DGameClient message queue into its current-message slot and sets the static
 * WorkStatus. MainThread runs that status's step: start betting, count down, stop, spin panel,
 * roll, show result. The player's stakes live in playerBet, indexed by bet area 0..49, mirrored in
 * CheckPlayerBet with a random CheckSum added, so nonzero changes must go through ChangePlayBet.
 * Bets reach the server via SendBetMessage or UIClear(true), and the roll ack either commits the
 * stake or refunds it through GameEngine.addClientMoney. Static fields are shared with the static
 * callbacks CheckNetWorkStatus, DisconnectAddMoney and AddMoneyCallBackFunc.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using lannelio;

public class GameFlow : MonoBehaviour
{
    /// <summary>
    /// Cached balance in raw money units. Start seeds it, refunds and ShowWin add to it, and
    /// AddMoneyCallBackFunc overwrites it. GetNowMoney returns it only inside the editor.
    /// </summary>
    public static int playNowMoney;
    public GameObject Camera3D;
    public Animation CameraAnimation;
    public GameDiceController DiceController;
    /// <summary>
    /// isBetting and the private flags below it, through isLeft, are reassigned at the top of every
    /// MainThread call from the matching SicBo3D.SicBo3DGameClient flags. The state machine reads
    /// the client's isUpdateBetStatus and isRollAck directly.
    /// </summary>
    public bool isBetting;
    bool isStopBetting;
    bool isUpdating;
    bool isRolling;
    bool isResulting;
    bool isBetAck;
    bool isLeft;
    /// <summary>
    /// Set true once the server has answered the bet (roll ack) or UIClear refunded a stake below
    /// the minimum. StopBetting shows the failure banner and cancels the bet while it is still
    /// false.
    /// </summary>
    bool isDecisionBetting;
    /// <summary>
    /// Set by UIClear when a final bet at or above the minimum is sent. While true, every
    /// bet-status update calls SendBetMessage(1) again, which returns early because isSendOverBet
    /// is set. PlayerBetClear reads it, before SetStartBeting resets it, to decide whether the last
    /// round's stakes become the rebet set.
    /// </summary>
    public bool isClickDecisionBetting = false;
    /// <summary>
    /// When true, other players' chips are not drawn from bet-status updates. ShowWin and UIUpdate
    /// put it back to false.
    /// </summary>
    public bool isSingle = false;
    /// <summary>
    /// Cleared on every Betting frame and set at SetResult, so it is true only from the result
    /// until the next betting round.
    /// </summary>
    public bool canChangeMode = false;
    /// <summary>
    /// Latch that blocks further bet sends once a final (state 1) send has gone out. SetStartBeting
    /// clears it, and WorkInBetting reports false while it is set.
    /// </summary>
    private bool isSendOverBet = false;
    /// <summary>
    /// Dice history with the newest roll at index 0. Each entry packs three dice as decimal digits,
    /// e.g. 245 is 2, 4 and 5. It stays null until the first SetResult.
    /// </summary>
    List<int> listLastDice;
    /// <summary>
    /// Random offset added to each stake in CheckPlayerBet. With a stake of 300 and CheckSum 1200
    /// the check value is 1500, and 1500 - 1200 gives 300 back. Start and ClearAllPlayerBet redraw
    /// it.
    /// </summary>
    uint CheckSum;
    /// <summary>
    /// The player's chips on the table this round. It is zeroed at round start and on any refund.
    /// Zero allows closing the game and disables CheckAddMoneyStatus.
    /// </summary>
    public int TotalBet;
	/// <summary>
	/// Sum of playerBet captured when the server accepts a bet with TotalBet &gt; 0. SetStartRoll
	/// reports it once to notifyLobbyTotalBetMoney and zeroes it.
	/// </summary>
	public int m_BonusTotalBet;
    /// <summary>
    /// Betting countdown in seconds, loaded from m_uiBetTime at SetStartBeting. A negative value
    /// means betting time is over.
    /// </summary>
    public float Timer;
    /// <summary>
    /// Spin-panel window after betting stops. StopBetting sets it to 4 and SetSpinBox counts it
    /// down.
    /// </summary>
    public float PrepareDrawingTimer;
    private float AliveTestTimer;
    /// <summary>
    /// True from launch until the first SetStartBeting that finds the dealer animation's pictures
    /// loaded. While true the client only watches: no bets, sounds or net-order checks.
    /// </summary>
    public bool isWaiting = true;
    /// <summary>
    /// One-shot request to send the current stakes with state 0 on the next bet-status update. It
    /// is consumed there and cleared by UIClear and SetResult.
    /// </summary>
    public bool isBettingTimeBet = false;
    /// <summary>
    /// lastPlayerBet, playerBet, CheckPlayerBet, playerBetClear and playersBet each hold one entry
    /// per bet area, 0..49, matching the 50-iteration loops throughout.
    /// </summary>
    public uint[] lastPlayerBet = new uint[50];
    public uint[] playerBet = new uint[50];
    private uint[] CheckPlayerBet = new uint[50];
	/// <summary>
	/// Amounts subtracted from other players' totals before their chips are drawn. It is cleared to
	/// zero on every roll ack.
	/// </summary>
	public uint[] playerBetClear = new uint[50];
    /// <summary>
    /// Other players' amount per area, after the player's own stake is removed, as derived by
    /// UpDateBet and the Betting update handler.
    /// </summary>
    public uint[] playersBet = new uint[50];
    /// <summary>
    /// Parallel lists of area and stake for the Rebet button, filled by PlayerBetClear from the
    /// previous round and summed against the balance to enable the button.
    /// </summary>
    public List<int> reBetID = new List<int>();
    public List<int> reBetAmount = new List<int>();

    public UILabel showTime;
    /// <summary>
    /// Index 0 is used above 10 seconds, 1 between 5 and 10 seconds or while waiting, and 2 for the
    /// last seconds and after betting closes.
    /// </summary>
    public Color[] showTimeColors = new Color[3];
    public GameButtonController gameButtonCtrl;
    public GameObject StarCoinEffect;
    public GameObject showTime_Blue;
    public GameObject showTime_Orange;
    public GameObject showTime_Red;
    
    public GameObject diceCup;
    public TimerCallBackFunc timerCallBackFunc;
    public SoundsController soundsCtrl;
    public MusicController musicCtrl;
    public UIDiskController UIDisk;
    public CreateChips UICreatChips;
    public HistoryController history;
    public UINumberController UINumberCtrl;
    public UIButtonController2 UIButtonCtrl;
    public UIResult UIResultCtrl;
    public UITableLimitsController UITableLimistsCtrl;
    public UIChipsController UIChipCtrl;

    /// <summary>
    /// Banners toggled with Show/Hide. Several are hidden through timerCallBackFunc a fixed delay
    /// after being shown.
    /// </summary>
    public FadeAway Game_Will_Start;
    public FadeAway No_More_Bet;
    public FadeAway Place_Your_Bets;
    public FadeAway Success_Bet;
    public FadeAway Failure_Bet;

    /// <summary>
    /// Last even whole second at which AutoTest injected bets, so each qualifying second adds one
    /// batch even though Update runs many times within it.
    /// </summary>
    int LastAddBetNum;
    /// <summary>
    /// Keeps AutoTest from queuing more than one drawing message per scripted round.
    /// </summary>
    bool m_Draw = false;
    /// <summary>
    /// Rebuilt as new lists by ShowBetResult(1): areas that pay on the latest dice and areas that
    /// do not.
    /// </summary>
    public List<int> winList = new List<int>();
    public List<int> loseList = new List<int>();

	float[] BetCoinValue = new float[]{0.5f, 1, 5, 10, 50, 100};

	bool ShowArrayLengthLog = false;
	/// <summary>
	/// Off until the first betting round played outside waiting. It gates both CheckNetWorkStatus
	/// and the elapsed-time counter in Update.
	/// </summary>
	static bool CanCheckNetStatus = false;
	/// <summary>
	/// Last message type passed to CheckNetWorkStatus, used to check that the next one arrives in
	/// the expected order.
	/// </summary>
	static uint m_CheckStatus = 0;
	/// <summary>
	/// Seconds since the last checked server message, grown in Update and reset on each checked
	/// message.
	/// </summary>
	static float m_fNetOrderCountTime = 0.0f;
	/// <summary>
	/// Allowed gap between checked messages. It starts at 60 and each non-waiting SetStartBeting
	/// adds 30 plus the bet time, e.g. 60 + 30 + 20 = 110 after one round with a 20-second bet
	/// time.
	/// </summary>
	static float m_MaxNetOrderTime = 60.0f;

	//底下為測試調金額用
	public GameObject MoneyRatioTool;
	/// <summary>
	/// Raised by CheckNetWorkStatus(0). Update consumes it to reapply the money ratio and refresh
	/// the currency labels.
	/// </summary>
	static bool m_bSetMoneyRatio = false;

    #region TestModal
    /// <summary>
    /// AutoTest's scripted-round clock. A value of -1 or below means a new round must be built on
    /// the next frame.
    /// </summary>
    float TestModalCountingTime = -1f;
    /// <summary>
    /// AutoTest step index, from 0 (bets injected) to 6 (reset). -1 means no step is armed.
    /// </summary>
    int TestModalStatus = -1;
    /// <summary>
    /// AutoTest delay before the next step. When it drops below zero it is parked at -10 and
    /// TestModalStatus advances.
    /// </summary>
    float fCountTime = -10f;
    public GameObject m_UI_Set;
    public Animation2DPlus woman;
    #endregion
    #region MainWorkStatus
	/// <summary>
	/// Sub-step within WaitResult, advanced by fResultCountTime thresholds.
	/// </summary>
	ShowResultStatus ShowResultWorkStatus;
    /// <summary>
    /// Static, so every GameFlow instance shares one round state. It starts at None, which
    /// MainThread treats like Betting while waiting.
    /// </summary>
    static MainWorkStatus WorkStatus;

    /// <summary>
    /// The round runs roughly in declaration order from SetStartBeting to WaitResult. The Set*
    /// states each do one frame of setup and then move to the state after them.
    /// </summary>
    public enum MainWorkStatus
    {
        None,
        Initial,//遊戲開始
        WaitForNext,//等待下一場遊戲
        SetStartBeting,//設定下注動畫
        Betting,//下注時間
        StopBetting,//停止下注
        SetSpinBox,//設定搖骰子
        WaitOrder,//等待操作
        SetStartRoll,//設定骰子翻動
        WaitRoll,//等待骰子動作完成
        SetResult,//獲得骰子結果
        WaitResult//等待顯示中獎
    }
    #endregion

    #region TimeSoundStatus
    /// <summary>
    /// Countdown-sound stage. It advances at most one step per frame as Timer crosses each whole
    /// second from 6 down to 1.
    /// </summary>
    TimeSoundStatus TimeSoundShowStatus;

    public enum TimeSoundStatus
    {
        Wait,
        Six,
        Five,
        Four,
        Three,
        Two,
        One,
        End
    }
    #endregion

    #region ShowResultStatus
	/// <summary>
	/// Result presentation steps in the order WaitResult walks them.
	/// </summary>
	public enum ShowResultStatus
    {
		None,
		ShowStart,
        UIClearWinBanner,
        LoseBetMove,
        WinBetResult,
        WinBetMove,
		ShowEnd
    }

	#endregion

    /// <summary>
    /// Ensures UIClear(true), which sends the final bet, runs once when Timer goes negative.
    /// SetStartBeting resets it.
    /// </summary>
    private bool AutoConfirm = false;

    /// <summary>
    /// Consecutive rounds that ended with no chips, counted by UIClear(false) and reset by any bet
    /// or by confirming the idle dialog.
    /// </summary>
    int TimeOutCount;
    /// <summary>
    /// Zero means the idle-warning dialog has not been shown. It grows after showing and is zeroed
    /// by TimeOutCallOk.
    /// </summary>
    float fTimeCountWaitCheckTime;

	#region Function
	/// <summary>
	/// Outside the editor the balance comes from TopViewModel, truncated to int. In the editor the
	/// cached playNowMoney is returned.
	/// </summary>
	public int GetNowMoney()
	{
		int CheckMoney = playNowMoney;
		
		if(Application.isEditor == false)
		{
			CheckMoney = (int)TopViewModel.Instance().GetMoney();
		}
		
		return CheckMoney;
	}
	public void SetNowMoney(int Money)
	{
		playNowMoney = Money;
	}

	/// <summary>
	/// Called with each incoming game message type to check that messages arrive in order and in
	/// time. When either check fails, GameEngine.resetLobby is called.
	/// </summary>
	public static void CheckNetWorkStatus(uint type)
	{

		// Type 0 requests a money-ratio refresh. It is handled before the CanCheckNetStatus gate,
		// so it works even while waiting.
		if(type == 0)
		{
			m_bSetMoneyRatio = true;
		}

		if(CanCheckNetStatus == false)
		{
			return;
		}

		// Type 2 messages pass without touching the timer or the recorded status.
		if(type == 2)
		{
			return;
		}

		Debug.Log("Get NetType "+ type.ToString() + " Time:"+DateTime.Now.ToString("HH:mm:ss"));

		{//Check CannotGetOrder
			bool ErrorMsg = false;
			// The gap is measured before the counter is reset, so a message arriving later than
			// m_MaxNetOrderTime seconds after the previous one triggers a reset.
			if(m_fNetOrderCountTime > m_MaxNetOrderTime)
			{
				Debug.LogError("resetLobby CheckTimeError");
				ErrorMsg = true;
			}
			
			m_fNetOrderCountTime = 0.0f;
			
			// BETTING must follow RESULTING, and RESULTING must follow DRAWING. DRAWING is
			// accepted only when the recorded status equals 12. Other types are not order-checked.
			switch(type)
			{
			case (uint)SicBo3DGameType.GAME_BETTING:
				if(m_CheckStatus != (uint)SicBo3DGameType.GAME_RESULTING)
				{
					Debug.LogError("resetLobby GAME_BETTING");
					ErrorMsg = true;
				}
				break;
			case (uint)SicBo3DGameType.GAME_DRAWING:
				if(m_CheckStatus != 12u)
				{
					Debug.LogError("resetLobby GAME_DRAWING");
					ErrorMsg = true;
				}
				break;
			case (uint)SicBo3DGameType.GAME_RESULTING:
				if(m_CheckStatus != (uint)SicBo3DGameType.GAME_DRAWING)
				{
					Debug.LogError("resetLobby GAME_RESULTING");
					ErrorMsg = true;
				}
				break;
			}
			
			// Recorded even when the check failed, so the next message is judged against this one.
			m_CheckStatus = type;
			
			if(ErrorMsg == true)
			{
				GameEngine.Instance().resetLobby();
			}
		}
	}

	/// <summary>
	/// Searches only the direct children of pRoot and returns the first whose name matches, or
	/// null. Deeper descendants are not visited.
	/// </summary>
	GameObject FindChild(GameObject pRoot,string pName)
	{
        UnityEngine.Transform Parent = pRoot.GetComponent<UnityEngine.Transform>();

        foreach(UnityEngine.Transform child in Parent)
		{
            if (child.gameObject.name == pName)
			{
                return child.gameObject;
			}
		}

		return null;
	}

    /// <summary>
    /// Zeroes the stakes and their check values together. Since both are zero, the new CheckSum
    /// keeps InTimeCheckPlayerBet consistent.
    /// </summary>
    public void ClearAllPlayerBet()
    {
        for (int i = 0; i < 50; i++)
        {
            CheckPlayerBet[i] = 0;
            playerBet[i] = 0;
        }

        // A fresh offset each round, so a check value from an earlier round no longer matches.
        CheckSum = (uint)UnityEngine.Random.Range(1, 2223234);
    }

    /// <summary>
    /// The single write path for a stake. It refuses negative amounts with a critical dialog whose
    /// confirm and timeout both exit the game, and allows closing first.
    /// </summary>
    public void ChangePlayBet(int nCount, int nBet)
    {
        if (nBet < 0)
        {
            Debug.LogError("Error Bet:<0 :" + nBet);
            GameEngine.Instance().SetCanCloseGame(true);

            TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg((uint)GameErrorCode.INSUFFICIENT_AMOUNT), TimeOutExit, null, 30, TimeOutExit);
            return;
        }


        uint TotalBet = 0;
        for (int i = 0; i < 50; i++)
        {
            TotalBet += (UInt32)playerBet[i];
        }

        // An area index of 50 or more is silently ignored and leaves both arrays unchanged.
        if (nCount < 50)
        {
            // Both values are uint, so the add and the later subtraction in InTimeCheckPlayerBet
            // wrap the same way and always give the stake back.
            CheckPlayerBet[nCount] = (uint)nBet + CheckSum;
            playerBet[nCount] = (uint)nBet;
        }
    }

    /// <summary>
    /// Verifies every nonzero stake against its CheckSum-offset copy. The first mismatch shows the
    /// critical dialog and returns false. Callers in this class call it for that side effect and do
    /// not read the result.
    /// </summary>
    public bool InTimeCheckPlayerBet()
    {
        for (int i = 0; i < 50; i++)
        {
            // Zero stakes are skipped, so writing 0 straight into playerBet does not trip the
            // check.
            if (playerBet[i] != 0 && playerBet[i] != CheckPlayerBet[i] - CheckSum)
            {
                Debug.LogError("Error Over playerBet[i]:" + playerBet[i]);

                GameEngine.Instance().SetCanCloseGame(true);

                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg((uint)GameErrorCode.INSUFFICIENT_AMOUNT), TimeOutExit, null, 30, TimeOutExit);
                return false;
            }
        }

        return true;
    }
	#endregion
    /// <summary>
    /// Sets up the scene: UI button references, checksum, dice cup choice, starting balance and
    /// money rate, the opening banner and locked disk buttons, and the link from DiceController
    /// back to this flow.
    /// </summary>
    void Start()
    {
		GameObject UI_Set = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/UI Set");

		if(UI_Set != null)
		{
			// These two colliders are enabled at SetStartBeting and disabled at StopBetting. If UI
			// Set is not found, both stay null.
			Mulitple_Button = FindChild(UI_Set,"Mulitple Button");
			Single_Button = FindChild(UI_Set,"Single Button");
		}
		else
		{
			Debug.LogError("Load Object Error UI Set");
		}


		CheckAddMoneyStatus();

		CheckSum =  (uint)UnityEngine.Random.Range(1, 325445);

        string CpuInfo = GameEngine.Instance().GetCPUInfo();

        // A CPU description containing "Celeron" hides the default cup and, when the
        // DiceCup_new/DiceCup root exists, swaps in its Dice_cup_2 child. SetStartBeting
        // re-activates whichever object diceCup holds.
        int nIndex = CpuInfo.IndexOf("Celeron");

        if (nIndex != -1)
        {
            diceCup.SetActive(false);

            GameObject SpecialRoot = GameObject.Find("DiceCup_new/DiceCup");

            if (SpecialRoot != null)
            {
                diceCup = FindChild(SpecialRoot, "Dice_cup_2");
            }
        }

		if(Application.isEditor == false)
		{
            if (TopViewModel.Instance() != null)
            {
                playNowMoney = (int)TopViewModel.Instance().GetMoney();
            }
		}
		else
		{
	        // Fixed play balance inside the editor, since TopViewModel is not consulted there.
	        playNowMoney = 1000000000;
		}

        if (TopViewModel.Instance() != null)
        {
            // The money ratio from the lobby join result sets the display rate. ShowWin divides
            // raw amounts by the same m_uiMoneyRatio.
            TopViewModel.Instance().SetChangeRate((float)SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio);
        }

        if (GameEngine.Instance() != null)
        {
            GameEngine.Instance().SetCanCloseGame(true);
        }

        // In local mode the balance starts at the local client's START_MONEY.
        if (iG_cmdSender.Instance.isLocalMode)
        {
            GameEngine.Instance().OnMoneyChanged(iG_LocalUserClient.START_MONEY);
            TopViewModel.Instance().ShowHideTopFrame(true);
        }

        //假跳框
        Game_Will_Start.Show();
        Game_Will_Start.gameObject.SendMessage("StartAnim");
        timerCallBackFunc.TimerCallBack(1.0f, musicCtrl.PlayMusicBetting);
        // Lock level 1 blocks the bet disk. It is released with SetButtonLock(0) when betting
        // opens.
        UIDisk.SetButtonLock(1);

        if (TopViewModel.Instance() != null)
        {
            TopViewModel.Instance().SetMessage("Please Wait For The Next Round...");
        }

        // DiceController keeps this reference; the rolling is then driven from WaitRoll and
        // SetResult.
        DiceController.SetMyGameFlow(this);

        if (woman != null)
        {
            woman.SetLoop(false);
        }


        if(TopViewModel.Instance() != null)
        {
            TopViewModel.Instance().SetBroadcastSetting(true,368,288);
        }


    }

    /// <summary>
    /// The body is empty, so every ShowLog call, including ShowArrayValueLog, produces no output.
    /// </summary>
    void ShowLog(string log)
    {
    }

    /// <summary>
    /// Runs only in local mode. It plays a server by filling the join, room and betting messages,
    /// then on a timer injects bet updates, a prepare-drawing, a drawing with fixed dice and a
    /// result with the computed win, feeding them into the same queues FameWorkMainThread reads.
    /// </summary>
    void AutoTest()
    {
        if (iG_cmdSender.Instance.isLocalMode == false)
        {
            return;
        }

        #region
        // Builds a complete round when the clock is reset, then queues one Betting message so
        // FameWorkMainThread starts SetStartBeting.
        if (TestModalCountingTime <= -1)
        {

            #region Join
            SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_iResult = 0;
            SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iIdleRound = 5;
            SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iMaxBet = 250000;
            SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iMaxGate = 3000000;
            SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iMinBet = 200;
            SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iMinGate = 0;
            SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiBetTime = 20;
            SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio = 100;

            // Per-area maximum bets, copied into m_vecMaxBet in order. The minimum list below gets
            // 50 identical entries, one per area.
            UInt32[] tMaxBet = { 100000, 100000, 30000, 30000, 30000, 30000, 30000, 30000, 50000, 50000, 50000, 50000, 50000, 50000, 50000, 50000, 50000, 50000, 50000, 50000, 50000, 50000, 50000, 5000, 10000, 20000, 30000, 40000, 50000, 50000, 50000, 50000, 40000, 30000, 20000, 10000, 5000, 20000, 20000, 20000, 20000, 20000, 20000, 2000, 2000, 2000, 2000, 2000, 2000, 10000 };

            SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_vecMaxBet.Clear();
            for (int i = 0; i < tMaxBet.Length; i++)
            {
                SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_vecMaxBet.Add(tMaxBet[i]);
            }
            SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_vecMinBet.Clear();
            for (int i = 0; i < 50; i++)
            {
                SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_vecMinBet.Add(50);
            }

            SicBo3D.SicBo3DGameClient.isJoinRoomAck = true;


            #endregion
            #region ROOM_ACK
            UInt32[] test_vecHotNumber = { 10, 20, 19, 17, 11, 15, 13, 15 };
            UInt32[] test_vecColdNumber = { 10, 20, 19, 17, 11, 15, 13, 15 };
            UInt32[] test_vecRollCount = { 51, 2, 47, 0 };
            int[] test_vecLastDice = { 345,114,226,115,112,45,124,455,124,245,246,113,344,122,366,356,245,124};
            SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecLastDice.Clear();

            for (int i = 0; i < test_vecLastDice.Length; i++)
            {
                SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecLastDice.Add(test_vecLastDice[i]);
            }
            SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecHotNumber.Clear();

            for (int i = 0; i < test_vecHotNumber.Length; i++)
            {
                SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecHotNumber.Add(test_vecHotNumber[i]);
            }
            SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecColdNumber.Clear();

            for (int i = 0; i < test_vecColdNumber.Length; i++)
            {
                SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecColdNumber.Add(test_vecColdNumber[i]);
            }
            SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecRollCount.Clear();

            for (int i = 0; i < test_vecRollCount.Length; i++)
            {
                SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecRollCount.Add(test_vecRollCount[i]);
            }
            // Per-area payout odds, copied into m_vecOdds in area order. The result step reads
            // them by area index to compute the win.
            UInt32[] vecOdds = {2,2,2,2,2,2,2,2,
7,7,7,7,7,7,7,7,7,7,7,7,7,7,7,
70,35,21,14,10,8,7,7,8,10,14,21,35,70,
13,13,13,13,13,13,
191,191,191,191,191,191,35
                                };
            SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecOdds.Clear();

            for (int i = 0; i < vecOdds.Length; i++)
            {
                SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecOdds.Add(vecOdds[i]);
            }

            SicBo3D.SicBo3DGameClient.isBetting = true;
            SicBo3D.SicBo3DGameClient.isJoinRoomAck = true;
            #endregion Join

            #region
            UInt32[] test_tGame_Betting_vecHotNumber = { 4, 82, 15, 36, 16, 28, 8, 21 };
            UInt32[] test_tGame_Betting_vecColdNumber = { 11, 21, 14, 18, 10, 17, 9, 16 };

            SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecHotNumber.Clear();

            for (int i = 0; i < test_tGame_Betting_vecHotNumber.Length; i++)
            {
                SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecHotNumber.Add(test_tGame_Betting_vecHotNumber[i]);
            }
            SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecColdNumber.Clear();

            for (int i = 0; i < test_tGame_Betting_vecColdNumber.Length; i++)
            {
                SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecColdNumber.Add(test_tGame_Betting_vecColdNumber[i]);
            }

            SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_uiRoundNo = 113451613;

            SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecRollCount.Clear();
            SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecRollCount.Add(6);
            SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecActionID.Clear();
            SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecActionID.Add(4);
            SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecActionTime.Clear();
            SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecActionTime.Add(7);
            //這裡測試 Roll_ACK
            UInt32[] tRollCount = { 45, 0, 55, 0 };

            SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecRollCount.Clear();

            for (int i = 0; i < tRollCount.Length; i++)
            {
                SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecRollCount.Add(tRollCount[i]);
            }
            #endregion
            #region
            // Setting isWaiting lets FameWorkMainThread accept the Betting message whatever
            // WorkStatus is.
            isWaiting = true;
            m_Draw = false;
            SicBo3D.SicBo3DGameClient.m_BettingList.Add(SicBo3D.SicBo3DGameClient.SicBo_Game_Betting);
            ShowLog("Net Data Add Status1");
            #endregion
        }

        // After 50 seconds the script forces step 6 so a stuck round still resets.
        TestModalCountingTime += Time.deltaTime;

        if (TestModalCountingTime > 50f)
        {
            TestModalStatus = 6;
        }

        // Bets are injected once per even whole second while betting time remains. LastAddBetNum
        // keeps it to one batch per second.
        int CheckSecond = (int)TestModalCountingTime;
        

        if (CheckSecond % 2 == 0 && Timer > 0)
        {
            if (LastAddBetNum != CheckSecond)
            {
                #region
                // Ten random amounts on random areas from 1 to 44 are appended to the update
                // message and flagged. The lists grow until step 6 clears them.
                UInt32[] test_vecMoney = {50,100,500,1000,5000,10000};
                for (int i = 0; i < 10; i++)
                {
                    SicBo3D.SicBo3DGameClient.SicBo_Update_Bet_Status.m_vecBetAmount.Add(test_vecMoney[(UInt32)UnityEngine.Random.Range(0, 5)]);
                    SicBo3D.SicBo3DGameClient.SicBo_Update_Bet_Status.m_vecBetID.Add((UInt32)UnityEngine.Random.Range(1, 45));
                    SicBo3D.SicBo3DGameClient.SicBo_Update_Bet_Status.m_vecBetPlayer.Add(0x0001);
                }
                SicBo3D.SicBo3DGameClient.isUpdateBetStatus = true;
                #endregion
                LastAddBetNum = CheckSecond;
                
                // Step 0 arms the stop-betting branch, which fires once Timer reaches zero.
                TestModalStatus = 0;
                ShowLog("Net Data Add Status2");
            }
        }
        else if (Timer <= 0 && TestModalStatus == 0)
        {
            
            //假如錄的是另外一台玩家的狀況
            {
                SicBo3D.SicBo3DGameClient.isBetting = false;
                SicBo3D.SicBo3DGameClient.isStopBetting = true;
                #region TESTDRAWING
                //Game_Prepare_Drawing
                SicBo3D.SicBo3DGameClient.SicBo_Game_Prepare_Drawing.m_bIsRollPlayer = false;
                SicBo3D.SicBo3DGameClient.SicBo_Game_Prepare_Drawing.m_wsRollPlayerName = string.Empty;
                SicBo3D.SicBo3DGameClient.m_PrepareDrawingList.Add(SicBo3D.SicBo3DGameClient.SicBo_Game_Prepare_Drawing);
                #endregion
                fCountTime = 1;
                TestModalStatus++;
                ShowLog("Net Data Add Status3");
            }
            
        }
        else if (Timer <= 0 && m_Draw == false && TestModalStatus == 2)
        {
            fCountTime = 7;
            TestModalStatus++;

            m_Draw = true;
            SicBo3D.SicBo3DGameClient.isDrawing = true;
            #region TESTDRAWING

            SicBo3D.SicBo3DGameClient.SicBo_Game_Drawing.m_uiDice = 355;
            SicBo3D.SicBo3DGameClient.SicBo_Game_Drawing.m_uiPathID = 9;
            SicBo3D.SicBo3DGameClient.SicBo_Game_Drawing.m_uiRollPower = 0;
            SicBo3D.SicBo3DGameClient.m_DrawingList.Add(SicBo3D.SicBo3DGameClient.SicBo_Game_Drawing);
            #endregion
            ShowLog("Net Data Add Status4");
        }
        else if (TestModalStatus == 4)
        {
            fCountTime = 13;
            TestModalStatus++;

            SicBo3D.SicBo3DGameClient.isResulting = true;

            uint Dice = SicBo3D.SicBo3DGameClient.SicBo_Game_Drawing.m_uiDice;
            uint TotalWin = 0;
            for (int i = 0; i < 50; i++)
            {
                // The packed dice are split into digits before the check, e.g. 245 gives 2, 4 and
                // 5. A Rate of 0 means the area lost.
                uint Rate = (uint)GameResultCheck.Check((int)Dice / 100, (int)Dice / 10 % 10, (int)Dice % 10, i);
                if (Rate > 0)
                {
                    // Win for an area is stake × ((odds - 1) × rate + 1). A 100 stake at odds 2
                    // with rate 1 gives 100 × (1 × 1 + 1) = 200, stake included.
                    TotalWin += playerBet[i] * ((SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecOdds[i] - 1) * Rate + 1);
                }
            }
            SicBo3D.SicBo3DGameClient.SicBo_Game_Resulting.m_iTotalWin = TotalWin;
            SicBo3D.SicBo3DGameClient.ShowTotalWin = TotalWin;
            SicBo3D.SicBo3DGameClient.m_ResultingList.Add(SicBo3D.SicBo3DGameClient.SicBo_Game_Resulting);
            // Credits the win through GameEngine. ShowTotalWin carries the same amount to ShowWin
            // for display.
            GameEngine.Instance().addClientMoney((int)TotalWin, null);
            ShowLog("Net Data Add Status5");
        }
        else if (TestModalStatus == 6)
        {
            TestModalCountingTime = -1;
            TestModalStatus = -1;
            SicBo3D.SicBo3DGameClient.SicBo_Update_Bet_Status.m_vecBetID.Clear();
            SicBo3D.SicBo3DGameClient.SicBo_Update_Bet_Status.m_vecBetAmount.Clear();
            SicBo3D.SicBo3DGameClient.SicBo_Update_Bet_Status.m_vecBetPlayer.Clear();
            ShowLog("Net Data Add Status6");
        }


        // One-shot delay between steps. Crossing below zero parks it at -10, so the > 0 test fails
        // until a step sets a new delay.
        if (fCountTime > 0)
        {
            fCountTime -= Time.deltaTime;

            if (fCountTime < 0)
            {
                fCountTime = -10;
                TestModalStatus++;
            }
        }
        #endregion
    }

    /// <summary>
    /// True except between sending a nonzero final bet and receiving its roll ack. SetResult resets
    /// the lobby if it is still false.
    /// </summary>
    bool m_GetRollAck = true;
    /// <summary>
    /// Debug overlay shown only when no TopViewModel exists. It draws the current date and time as
    /// a button.
    /// </summary>
    void OnGUI()
    {
        if (TopViewModel.Instance() != null)
        {
            return;
        }

        string NowDate = DateTime.Now.ToString("yyyy/MM/dd") + "   " + DateTime.Now.ToString("HH:mm:ss");

        if (GUI.Button(new Rect(300, 10, 300, 20), NowDate.ToString()))
        {
            // On the Windows player, clicking appends one line to a log text file on the root of
            // drive C.
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                System.IO.StreamWriter sw;

                System.IO.FileInfo fileInfo = new System.IO.FileInfo(@"c:\" + "log.txt");

                sw = fileInfo.AppendText();
                sw.WriteLine("test");

                sw.Close();
                sw.Dispose();
            }
        }
    }
	
	/// <summary>
	/// Seconds since SetResult, driving the WaitResult schedule. A value of -1 keeps that schedule
	/// idle.
	/// </summary>
	float fResultCountTime = -1f;
	
	void ShowArrayValueLog()
	{
		ShowLog("-----------------------Value-----------------------");
		ShowLog("lastPlayerBet:"+lastPlayerBet.Length.ToString());
		ShowLog("playerBet:"+playerBet.Length.ToString());
		ShowLog("playersBet:"+playersBet.Length.ToString());
		ShowLog("reBetID:"+reBetID.Count.ToString());
		ShowLog("reBetAmount:"+reBetAmount.Count.ToString());
		ShowLog("winList:"+winList.Count.ToString());
		ShowLog("loseList:"+loseList.Count.ToString());

		if(listLastDice != null)
		{
			ShowLog("listLastDice:"+listLastDice.Count.ToString());
		}
		ShowLog("---------------------------------------------------");
	}
    /// <summary>
    /// Seconds since SetStartRoll. WaitRoll hides the spin panel at 1.4 seconds and starts the dice
    /// at 1.5 seconds.
    /// </summary>
    private float fSpinPanelShowcountTime = 0.0f;

    #region 多工用Function
    /// <summary>
    /// Per-round one-shot flags. SetStartBeting resets the camera zoom-in, the "place your bet"
    /// dealer clip and the rolling start. m_ShowWinBox is re-armed at SetResult.
    /// </summary>
    bool CameraMoveIn = false;
    bool ShowWomanPlaceYouBet = false;
    bool m_StartRolling = false;
    bool m_ShowWinBox = false;
    /// <summary>
    /// True only during Betting before a final bet has gone out, i.e. while stakes may still
    /// change.
    /// </summary>
    public bool WorkInBetting()
    {
        if (WorkStatus == MainWorkStatus.Betting && isSendOverBet == false)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Seconds that any message has stayed queued. It is zeroed only when all four queues are
    /// empty.
    /// </summary>
    private float fOrderWaitTimeCount = 0.0f;
    /// <summary>
    /// Moves server messages into the round. Each queue is read only in its matching status or
    /// while waiting, one head element per queue per call. The blocks run in order, so while
    /// waiting a Betting and a PrepareDrawing message can both be taken in one call, leaving
    /// StopBetting as the final status.
    /// </summary>
    public void FameWorkMainThread()
    {
        // A new round's betting message is taken only after the previous result is showing, or at
        // any time while waiting.
        if (WorkStatus == MainWorkStatus.WaitResult || isWaiting)
        {
            if (SicBo3D.SicBo3DGameClient.m_BettingList.Count != 0)
            {
                // Kept as the current round so older drawing and prepare-drawing messages can be
                // discarded below.
                m_uiRoundNo = SicBo3D.SicBo3DGameClient.m_BettingList[0].m_uiRoundNo;
                Debug.Log(m_uiRoundNo.ToString());
                SicBo3D.SicBo3DGameClient.SicBo_Game_Betting = SicBo3D.SicBo3DGameClient.m_BettingList[0];
                SicBo3D.SicBo3DGameClient.m_BettingList.RemoveAt(0);
                WorkStatus = MainWorkStatus.SetStartBeting;
            }
        }

        if (WorkStatus == MainWorkStatus.Betting || isWaiting)
        {
            if (SicBo3D.SicBo3DGameClient.m_PrepareDrawingList.Count != 0)
            {
                SicBo3D.SicBo3DGameClient.SicBo_Game_Prepare_Drawing = SicBo3D.SicBo3DGameClient.m_PrepareDrawingList[0];
                SicBo3D.SicBo3DGameClient.m_PrepareDrawingList.RemoveAt(0);
                WorkStatus = MainWorkStatus.StopBetting;
            }
        }

        // A drawing may arrive during the spin-panel countdown as well as after it. Either way it
        // cuts straight to SetStartRoll.
        if (WorkStatus == MainWorkStatus.WaitOrder || WorkStatus == MainWorkStatus.SetSpinBox || isWaiting)
        {
            if (SicBo3D.SicBo3DGameClient.m_DrawingList.Count != 0)
            {
                SicBo3D.SicBo3DGameClient.SicBo_Game_Drawing = SicBo3D.SicBo3DGameClient.m_DrawingList[0];
                SicBo3D.SicBo3DGameClient.m_DrawingList.RemoveAt(0);
                WorkStatus = MainWorkStatus.SetStartRoll;
            }
        }

        // Results are taken only once the dice are rolling, so the result screen cannot start
        // before the roll.
        if (WorkStatus == MainWorkStatus.WaitRoll || isWaiting)
        {
            if (SicBo3D.SicBo3DGameClient.m_ResultingList.Count != 0)
            {
                SicBo3D.SicBo3DGameClient.SicBo_Game_Resulting = SicBo3D.SicBo3DGameClient.m_ResultingList[0];
                SicBo3D.SicBo3DGameClient.m_ResultingList.RemoveAt(0);
                WorkStatus = MainWorkStatus.SetResult;
            }
        }

        int MsgCount = 0;
        MsgCount += SicBo3D.SicBo3DGameClient.m_ResultingList.Count;
        MsgCount += SicBo3D.SicBo3DGameClient.m_DrawingList.Count;
        MsgCount += SicBo3D.SicBo3DGameClient.m_PrepareDrawingList.Count;
        MsgCount += SicBo3D.SicBo3DGameClient.m_BettingList.Count;

        if (MsgCount != 0)
        {
            // Outside waiting, queued prepare-drawing and drawing messages from rounds older than
            // m_uiRoundNo are dropped, so they cannot drive the current round.
            if (isWaiting == false)
            {
                for (int i = 0; i < SicBo3D.SicBo3DGameClient.m_DrawingList.Count; i++)
                {
                    if (SicBo3D.SicBo3DGameClient.m_DrawingList[i].m_uiRoundNo < m_uiRoundNo)
                    {
                        SicBo3D.SicBo3DGameClient.m_DrawingList.Remove(SicBo3D.SicBo3DGameClient.m_DrawingList[i]);
                    }
                }
                for (int i = 0; i < SicBo3D.SicBo3DGameClient.m_PrepareDrawingList.Count; i++)
                {
                    if (SicBo3D.SicBo3DGameClient.m_PrepareDrawingList[i].m_uiRoundNo < m_uiRoundNo)
                    {
                        SicBo3D.SicBo3DGameClient.m_PrepareDrawingList.Remove(SicBo3D.SicBo3DGameClient.m_PrepareDrawingList[i]);
                    }
                }
            }

            // Watchdog: if messages stay queued for 10 continuous seconds, the lobby is reset and
            // the head of each non-empty queue is logged with the current round and status.
            fOrderWaitTimeCount += Time.deltaTime;
            
            if (fOrderWaitTimeCount >= 10.0f)
            {
                string CheckInfo = "Now m_uiRoundNo=" + m_uiRoundNo.ToString();
                if (GameEngine.Instance() != null)
                {
                    GameEngine.Instance().resetLobby();
                }
                if (SicBo3D.SicBo3DGameClient.m_ResultingList.Count != 0)
                {
                    Debug.LogError("m_ResultingList Net Over Time" + CheckInfo + " " + SicBo3D.SicBo3DGameClient.m_ResultingList[0].m_uiRoundNo.ToString() + " " + WorkStatus);
                }
                if (SicBo3D.SicBo3DGameClient.m_DrawingList.Count != 0)
                {
                    Debug.LogError("m_DrawingList Net Over Time" + CheckInfo + " " + SicBo3D.SicBo3DGameClient.m_DrawingList[0].m_uiRoundNo.ToString() + " " + WorkStatus);
                }
                if (SicBo3D.SicBo3DGameClient.m_PrepareDrawingList.Count != 0)
                {
                    Debug.LogError("m_PrepareDrawingList Net Over Time" + CheckInfo + " " + SicBo3D.SicBo3DGameClient.m_PrepareDrawingList[0].m_uiRoundNo.ToString() + " " + WorkStatus);
                }
                if (SicBo3D.SicBo3DGameClient.m_BettingList.Count != 0)
                {
                    Debug.LogError("m_BettingList Net Over Time" + CheckInfo + " " + SicBo3D.SicBo3DGameClient.m_BettingList[0].m_uiRoundNo.ToString() + " " + WorkStatus);
                }
            }
        }
        else
        {
            fOrderWaitTimeCount = 0.0f;
        }
    }
    #endregion

    /// <summary>
    /// Confirm callback of the idle dialog. It clears the idle count and re-arms the dialog.
    /// </summary>
    void TimeOutCallOk()
    {
        TimeOutCount = 0;
        fTimeCountWaitCheckTime = 0;
    }

    /// <summary>
    /// Used as both the confirm and timeout callback of critical dialogs, so either ends the game.
    /// </summary>
    public static void TimeOutExit()
    {
        GameEngine.Instance().ExitGame();
    }

    /// <summary>
    /// Applies a bet-status update while waiting. It turns each area's server total into other
    /// players' share and redraws their chips, then handles any pending sends. The Betting case
    /// repeats the same steps inline for live rounds.
    /// </summary>
    void UpDateBet()
    {
        InTimeCheckPlayerBet();

        // Both lists belong to SicBo_Update_Bet_Status and are edited in place, so a second pass
        // over the same message works on already reduced amounts.
        List<UInt32> BetIDList = SicBo3D.SicBo3DGameClient.SicBo_Update_Bet_Status.m_vecBetID;
        List<UInt32> AmountIDList = SicBo3D.SicBo3DGameClient.SicBo_Update_Bet_Status.m_vecBetAmount;

        for (int i = 0; i < playerBet.Length; i++)
        {
            lastPlayerBet[i] = playerBet[i];
        }

        for (int i = 0; i < BetIDList.Count; i++)
        {
            if (lastPlayerBet[BetIDList[i]] > 0)
            {
                // The uint difference is cast to int so an own stake larger than the total shows
                // as negative. A total of 700 with an own stake of 200 leaves 500; an own stake of
                // 900 gives -200, clamped to 0.
                int Check = (int)(AmountIDList[i] - lastPlayerBet[BetIDList[i]]);
                if (Check < 0)
                {
                    AmountIDList[i] = 0;
                }
                else
                {
                    AmountIDList[i] -= lastPlayerBet[BetIDList[i]];
                }
            }
            // Stored after removing the own stake but before removing playerBetClear.
            playersBet[BetIDList[i]] = AmountIDList[i];

			// The playerBetClear amount is removed only when it does not exceed the total, which
			// avoids unsigned wrap.
			if(AmountIDList[i] >= playerBetClear[BetIDList[i]])
			{
				AmountIDList[i] -= playerBetClear[BetIDList[i]];
			}
        }

        // Others' chips are cleared before redrawing so each update replaces the previous picture,
        // and stay cleared in single mode.
        UICreatChips.ClearAllOthers();

        if (isSingle == false)
        {
            UICreatChips.CreatAllOther(BetIDList, AmountIDList);
        }

        // One-shot state-0 send, consumed here.
        if (isBettingTimeBet == true)
        {
            isBettingTimeBet = false;
            SendBetMessage(0);
        }

        if (isClickDecisionBetting == true)
        {
            SendBetMessage(1);
        }

        for (int i = 0; i < playerBet.Length; i++)
        {
            lastPlayerBet[i] = playerBet[i];
        }

    }

    /// <summary>
    /// Per-frame round logic keyed on WorkStatus. Set* cases do one frame of setup and then
    /// advance, while Betting, SetSpinBox, WaitRoll and WaitResult run every frame until a timer or
    /// FameWorkMainThread moves on.
    /// </summary>
    void MainThread()
    {
        isBetting = SicBo3D.SicBo3DGameClient.isBetting;
        isStopBetting = SicBo3D.SicBo3DGameClient.isStopBetting;
        isUpdating = SicBo3D.SicBo3DGameClient.isUpdateBetStatus;
        isRolling = SicBo3D.SicBo3DGameClient.isDrawing;
        isResulting = SicBo3D.SicBo3DGameClient.isResulting;
        isBetAck = SicBo3D.SicBo3DGameClient.isRollAck;
        isLeft = SicBo3D.SicBo3DGameClient.isLeft;

        // While waiting in None or Betting, the timer shows a neutral "0" and UpDateBet runs each
        // frame so other players' chips are visible. Other states only clear those chips.
        if (isWaiting)
        {
            if (WorkStatus == MainWorkStatus.None || WorkStatus == MainWorkStatus.Betting)
            {
                showTime.color = showTimeColors[1];
                showTime_Blue.SetActive(false);
                showTime_Orange.SetActive(false);
                showTime_Red.SetActive(false);
                showTime.text = "0";

                UpDateBet();
            }
            else
            {
                UICreatChips.ClearAllOthers();
            }
        }


        switch (WorkStatus)
        {
            case MainWorkStatus.Initial:
                {
                    break;
                }
            case MainWorkStatus.WaitForNext:
                {
                    break;
                }
            // Round start. It resets per-round flags, checks the idle limit, leaves waiting when
            // possible, clears last round's stakes and UI, loads the timer and switches to Betting
            // in the same frame.
            case MainWorkStatus.SetStartBeting:
                {
					m_BonusTotalBet = 0;
					m_CheckLobby = false;

					// The idle check applies outside the editor when m_iIdleRound is nonzero and
					// that many empty rounds have passed. Because this case runs once per round,
					// the dialog appears once and reappears only after TimeOutCallOk zeroes
					// fTimeCountWaitCheckTime.
					if( (Application.isEditor == false) 
					    && (SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iIdleRound != 0)
					    && (TimeOutCount >= SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iIdleRound))
					{
						if(fTimeCountWaitCheckTime == 0f)
						{
							Debug.LogError("m_iIdleRound:" + SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iIdleRound);

							TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,TopViewModel.MessageUI_BtnType.OnlyConfirm,GameErrorCode.instance.GetMsg((uint)GameErrorCode.CLIENT_WARNING_IDLE_TOO_LONG_NEW), TimeOutCallOk,null,30,TimeOutExit);
						}
						fTimeCountWaitCheckTime += Time.deltaTime;
						GameEngine.Instance().mfcGoTop();
					}
				

                    // The client leaves waiting only once the dealer animation has loaded its
                    // pictures. Otherwise this round is also watched without betting.
                    if (isWaiting && woman.LoadPicFinish)
                    {
                        ShowArrayLengthLog = true;
                        ShowLog("Start Betting"+ System.DateTime.Now.ToString("HH:mm:ss"));
                        isWaiting = false;

                        Game_Will_Start.gameObject.SendMessage("StopAnim", SendMessageOptions.DontRequireReceiver);
                        Game_Will_Start.gameObject.SetActive(false);

                        UIDisk.SetButtonLock(0);
                        UIDisk.SetSwitchButtonLock(false, true);
                    }
                    if (isWaiting == false)
                    {
                        soundsCtrl.PlaySoundName(SoundsController.soundsName.PlaceYourBet);
                        Place_Your_Bets.Show();
                        timerCallBackFunc.TimerCallBack(2.2f, Place_Your_Bets.Hide);
                    }

                    
                    UIClearWinBanner();
					// If the camera sits below 3.99 in height, it fades to the pause clip and 1.4
					// seconds later snaps to camera state 2.
					if(CameraAnimation != null)
					{
						Vector3 Check = CameraAnimation.gameObject.transform.position; 
						if(Check.y < 3.99f)
						{
							CameraAnimation.CrossFade("CameraAnimPause");
							timerCallBackFunc.TimerCallBack(1.4f, setCameraFinal,2);
						}

					}
					
					
					if(TopViewModel.Instance() != null)
					{
                        TopViewModel.Instance().SetMessage("Place Your Bet!");
					}

                    diceCup.SetActive(true);

                    // Must run before UIUpdate, which reads reBetID to enable Rebet. It also runs
                    // before the decision flags below are reset, because it judges the previous
                    // round by them.
                    PlayerBetClear();//清空玩家上一局之注碼資訊

                    // Passes every area with signal 0 to the disk, clearing last round's result
                    // marks.
                    ShowBetResult(0);
                    UIUpdate();//作UI更新的動作

                    // Bet time from the lobby settings, e.g. 20 gives a 20-second countdown.
                    Timer = SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiBetTime;
                    musicCtrl.PlayMusicBetting();
                    TimeSoundShowStatus = TimeSoundStatus.Wait;

                    if (GameEngine.Instance() != null)
                    {
                        GameEngine.Instance().SetCanCloseGame(true);
                    }

                    isBetting = SicBo3D.SicBo3DGameClient.isBetting;

                    // A new round starts undecided: nothing sent, nothing acknowledged, no final
                    // send.
                    isClickDecisionBetting = false;
                    isDecisionBetting = false;

                    AutoConfirm = false;

					CameraMoveIn = false;

					ShowWomanPlaceYouBet = false;
					m_StartRolling = false;
                    isSendOverBet = false;
                    
					WorkStatus = MainWorkStatus.Betting;

					// Order and time checks start with the first round actually played.
					// m_CheckStatus is seeded to BETTING for the next message.
					if(isWaiting == false)
					{
						CanCheckNetStatus = true;
						m_CheckStatus = (uint)SicBo3DGameType.GAME_BETTING;
						m_MaxNetOrderTime += 30.0f + (float)SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiBetTime;
					}

					Mulitple_Button.GetComponent<BoxCollider>().enabled = true;
					Single_Button.GetComponent<BoxCollider>().enabled = true;

                    break;
                }
            // Runs every frame of the betting window. It plays the dealer clip, updates the Rebet
            // button, counts down with colour and sound, closes betting when time is up, redraws
            // others' chips and handles the server's answer to the bet.
            case MainWorkStatus.Betting:
                {
					// The "place your bet" dealer clip starts once, after the camera animation
					// started at SetStartBeting has finished.
					if( ShowWomanPlaceYouBet == false &&
					   CameraAnimation.isPlaying == false)
					{
						ShowWomanPlaceYouBet = true;
					    woman.SetAndPlay(2);
					}

                    // Rebet is offered only before any chip is placed and while time remains, and
                    // only if the balance covers the sum. Stakes of 100 + 200 against a balance of
                    // 250 leave it disabled.
                    if (reBetAmount.Count > 0 && TotalBet == 0 && Timer > 0)
                    {
                        int ReBetAmountSum = 0;
                        for (int i = 0; i < reBetAmount.Count; i++)
                        {
                            ReBetAmountSum += reBetAmount[i];
                        }
                        if (TopViewModel.Instance().GetMoney() >= ReBetAmountSum)
                        {
                            UIButtonCtrl.SetRebetButton(true);
                        }
                        else
                        {
                            UIButtonCtrl.SetRebetButton(false);
                        }
                    }
                    canChangeMode = false;

                    if (Timer > 0)
                    {
                        Timer -= Time.deltaTime;

                        // A Timer landing exactly on 0 is nudged to -0.1 so the Timer < 0 branch
                        // below still closes betting.
                        if (Timer == 0)
                        {
                            Timer = -0.1f;
                        }

                        // The int cast truncates, so 7.4 shows "7" and 0.6 shows "0".
                        showTime.text = ((int)Timer).ToString();


                        // Above 10 seconds blue, above 5 orange, otherwise red. For example, 7.4
                        // is orange.
                        if (Timer > 10)
                        {
                            showTime.color = showTimeColors[0];
                            showTime_Blue.SetActive(true);
                            showTime_Orange.SetActive(false);
                            showTime_Red.SetActive(false);

                        }
                        else if (Timer > 5)
                        {
                            showTime.color = showTimeColors[1];
                            showTime_Blue.SetActive(false);
                            showTime_Orange.SetActive(true);
                            showTime_Red.SetActive(false);
                        }
                        else
                        {
                            showTime.color = showTimeColors[2];
                            showTime_Blue.SetActive(false);
                            showTime_Orange.SetActive(false);
                            showTime_Red.SetActive(true);
                        }
                    }
                    if (Timer <= 0)
                    {
                        showTime.color = showTimeColors[2];
                        showTime_Blue.SetActive(false);
                        showTime_Orange.SetActive(false);
                        showTime_Red.SetActive(false);
                    }

                    // While waiting, the rest of the case is skipped: no close-permission changes,
                    // sounds, bet sending or roll-ack handling.
                    if (isWaiting) return;

                    if (GameEngine.Instance() != null)
                    {
                        if (TotalBet == 0)
                        {
                            GameEngine.Instance().SetCanCloseGame(true);
                        }
                        else
                        {
                            GameEngine.Instance().SetCanCloseGame(false);
                        }
                    }
                    // Plays the tick sound as Timer passes 6, 5, 4, 3 and 2, and the final sound
                    // with "no more bet" at 1. A long frame that jumps several seconds catches up
                    // one stage per frame.
                    switch (TimeSoundShowStatus)
                    {
                        case TimeSoundStatus.Wait:
                            {
                                if (Timer <= 6)
                                {
                                    soundsCtrl.PlaySoundName(SoundsController.soundsName.Time5);
                                    TimeSoundShowStatus = TimeSoundStatus.Five;
                                }
                                break;
                            }
                        case TimeSoundStatus.Five:
                            {
                                if (Timer <= 5)
                                {
                                    soundsCtrl.PlaySoundName(SoundsController.soundsName.Time5);
                                    TimeSoundShowStatus = TimeSoundStatus.Four;
                                }
                                break;
                            }
                        case TimeSoundStatus.Four:
                            {
                                if (Timer <= 4)
                                {
                                    soundsCtrl.PlaySoundName(SoundsController.soundsName.Time5);
                                    TimeSoundShowStatus = TimeSoundStatus.Three;
                                }
                                break;
                            }
                        case TimeSoundStatus.Three:
                            {
                                if (Timer <= 3)
                                {
                                    soundsCtrl.PlaySoundName(SoundsController.soundsName.Time5);
                                    TimeSoundShowStatus = TimeSoundStatus.Two;
                                }
                                break;
                            }
                        case TimeSoundStatus.Two:
                            {
                                if (Timer <= 2)
                                {
                                    soundsCtrl.PlaySoundName(SoundsController.soundsName.Time5);
                                    TimeSoundShowStatus = TimeSoundStatus.One;
                                }
                                break;
                            }
                        case TimeSoundStatus.One:
                            {
                                if (Timer <= 1)
                                {
                                    soundsCtrl.PlaySoundName(SoundsController.soundsName.Time0);
                                    soundsCtrl.PlaySoundName(SoundsController.soundsName.NoMoreBet);
                                    woman.SetAndPlay(3);
                                    if (TopViewModel.Instance() != null)
                                    {
                                        TopViewModel.Instance().SetMessage("No More Bet!");
                                    }
                                    TimeSoundShowStatus = TimeSoundStatus.End;
                                }
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                    // When time is up, "no more bet" is shown, the final bet is sent once through
                    // UIClear(true), and the camera moves in once the dealer clip is done.
                    if (Timer < 0)
                    {
                        showTime.text = "0";
                        No_More_Bet.Show();

                        if (AutoConfirm == false)
                        {
                            AutoConfirm = true;
                            UIClear(true);
                        }

                        if (CameraAnimation != null
							&& woman.isPlaying() == false
							&& isWaiting == false
							&& CameraMoveIn == false)
                        {
							CameraMoveIn = true;
                            CameraAnimation.CrossFade("CameraAnim2");
                        }
                    }

                    // Each bet-status message is consumed once here. After time is up it only
                    // clears others' chips; before that it repeats UpDateBet's steps and the
                    // action check below.
                    if (SicBo3D.SicBo3DGameClient.isUpdateBetStatus)
                    {
                        SicBo3D.SicBo3DGameClient.isUpdateBetStatus = false;

						if(Timer < 0)	
						{
							if( isWaiting == false)
							{
                            UICreatChips.ClearAllOthers();
							}
						}
						else
						{
                            InTimeCheckPlayerBet();
                            List<uint> BetIDList = SicBo3D.SicBo3DGameClient.SicBo_Update_Bet_Status.m_vecBetID;
                            List<uint> AmountIDList = SicBo3D.SicBo3DGameClient.SicBo_Update_Bet_Status.m_vecBetAmount;

                            for (int i = 0; i < playerBet.Length; i++)
                            {
                                lastPlayerBet[i] = playerBet[i];
                            }

                            for (int i = 0; i < BetIDList.Count; i++)
                            {
                                if (lastPlayerBet[BetIDList[i]] > 0)
                                {
                                    int Check = (int)(AmountIDList[i] - lastPlayerBet[BetIDList[i]]);
                                    if (Check < 0)
                                    {
                                        AmountIDList[i] = 0;
                                    }
                                    else
                                    {
                                        AmountIDList[i] -= lastPlayerBet[BetIDList[i]];
                                    }
                                }
                                playersBet[BetIDList[i]] = AmountIDList[i];

                                if (AmountIDList[i] >= playerBetClear[BetIDList[i]])
                                {
                                    AmountIDList[i] -= playerBetClear[BetIDList[i]];
                                }
                            }


                            UICreatChips.ClearAllOthers();
                            if (isSingle == false)
                            {
                                UICreatChips.CreatAllOther(BetIDList, AmountIDList);
                            }
                            if (isBettingTimeBet == true)
                            {
                                isBettingTimeBet = false;
                                SendBetMessage(0);
                            }
                            if (isClickDecisionBetting == true)
                            {
                                SendBetMessage(1);
                            }
                            for (int i = 0; i < playerBet.Length; i++)
                            {
                                lastPlayerBet[i] = playerBet[i];
                            }
                            // UIDisk.LastNum is passed to the chip tags after the others' chips
                            // are redrawn.
                            UICreatChips.UpdateTagMessage(UIDisk.LastNum);
                            ShowLog("UICreatChips.UpdateTagMessage");

                            // m_vecActionTime and m_vecActionID are parallel lists. When the
                            // whole-second timer equals a listed time during an update, that
                            // action ID is played if the dealer is idle. With several matches the
                            // last one wins.
                            int TimeVlue = -1;
                            int NowTime = (int)Timer;
                            for (int i = 0; i < SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecActionTime.Count; i++)
                            {
                                if (NowTime == (int)SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecActionTime[i])
                                {
                                    TimeVlue = (int)SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecActionID[i];

                                }
                            }
                            if (woman.isPlaying() == false && TimeVlue != -1)
                            {
                                woman.SetOrderPlay(TimeVlue);
                            }

                        }
                    }

                    // Server answer to the bet. It clears playerBetClear, then either keeps the
                    // stake (state 1 with result 0) or refunds it.
                    if (SicBo3D.SicBo3DGameClient.isRollAck == true)
                    {
						m_GetRollAck = true;
                        Debug.Log("isRollAck");
                        SicBo3D.SicBo3DGameClient.isRollAck = false;

                        if (GameEngine.Instance() != null)
                        {
                            if (TotalBet > 0)
                            {
                                GameEngine.Instance().SetCanCloseGame(false);
                            }
                            else
                            {
                                GameEngine.Instance().SetCanCloseGame(true);
                            }
                        }



                        // With this cleared, later updates no longer subtract anything from other
                        // players' totals.
                        for (int i = 0; i < 50; i++)
                        {
                            playerBetClear[i] = 0;
                        }

                        if (SicBo3D.SicBo3DGameClient.SicBo_Roll_Ack.m_iClientState == 1)
                        {
                            if (SicBo3D.SicBo3DGameClient.SicBo_Roll_Ack.m_iBetResult == 0)
                            {
                                ShowLog("Bet Successfully!" + System.DateTime.Now.ToString("HH:mm:ss"));

                                if (TopViewModel.Instance() != null)
                                {
                                    TopViewModel.Instance().SetMessage("Bet sent Successfully!");
                                }
                                Success_Bet.Show();
                                timerCallBackFunc.TimerCallBack(1.5f, Success_Bet.Hide);

                                isDecisionBetting = true;
                                // The accepted stake total is kept for SetStartRoll only when
                                // TotalBet is positive.
                                int BonusTotal = 0;
                                for (int i = 0; i < 50; i++)
                                {
                                    BonusTotal += (int)playerBet[i];
                                }

                                if (TotalBet > 0)
                                {
                                    m_BonusTotalBet = BonusTotal;
                                }

                            }
                            else
                            {
                                // Rejected bet: the UI is reset and the whole stake is refunded
                                // with one addClientMoney call. m_CheckLobby stays true until
                                // AddMoneyCallBackFunc runs, or drops back at once if nothing was
                                // staked.
                                Failure_Bet.Show();
                                timerCallBackFunc.TimerCallBack(1.5f, Failure_Bet.Hide);
                                TotalBet = 0;
                                isDecisionBetting = true;
                                UINumberCtrl.UpdateBetNumber((0).ToString("0.0"));
                                UINumberCtrl.UpdateWinNumber((0).ToString("0.0"));
                                UICreatChips.ClearAll();
                                InTimeCheckPlayerBet();
                                int BonusTotal = 0;
                                m_CheckLobby = true;
                                // The stake is added to the cached balance and zeroed.
                                // ChangePlayBet(i, 0) also zeroes its check value so the next
                                // InTimeCheckPlayerBet passes.
                                for (int i = 0; i < 50; i++)
                                {
                                    playNowMoney += (int)playerBet[i];
                                    if (GameEngine.Instance() != null)
                                    {
                                        BonusTotal += (int)playerBet[i];
                                    }
                                    lastPlayerBet[i] = 0;
                                    playerBet[i] = 0;
                                    ChangePlayBet(i, 0);
                                }
                                if (BonusTotal > 0)
                                {
                                    GameEngine.Instance().addClientMoney(BonusTotal, AddMoneyCallBackFunc);
                                    Debug.Log("addClientMoney Failure_Bet:" + BonusTotal + " GetMoney:" + TopViewModel.Instance().GetMoney());
                                }
                                else
                                {
                                    m_CheckLobby = false;
                                }
                            }
                        }
                        else
                        {
                            // Any other client state also refunds, here with one addClientMoney
                            // call per area, zero-stake areas included. ChangePlayBet(i, 0) is
                            // what clears each stake.
                            Failure_Bet.Show();
                            timerCallBackFunc.TimerCallBack(1.5f, Failure_Bet.Hide);
                            TotalBet = 0;
                            isDecisionBetting = true;
                            UINumberCtrl.UpdateBetNumber((0).ToString("0.0"));
                            UINumberCtrl.UpdateWinNumber((0).ToString("0.0"));
                            UICreatChips.ClearAll();
                            InTimeCheckPlayerBet();
                            InTimeCheckPlayerBet();
                            for (int i = 0; i < 50; i++)
                            {
                                playNowMoney += (int)playerBet[i];
                                if (GameEngine.Instance() != null)
                                {
                                    m_CheckLobby = true;
                                    GameEngine.Instance().addClientMoney((int)playerBet[i], AddMoneyCallBackFunc);
                                    Debug.Log("addClientMoney Failure_Bet:" + playerBet[i] + " GetMoney:" + TopViewModel.Instance().GetMoney());
                                }
                                lastPlayerBet[i] = 0;
                                ChangePlayBet(i, 0);
                            }
                        }
                    }
                    break;
                }
            // Runs for one frame when the prepare-drawing message arrives. It locks mode buttons,
            // drops pending updates, cancels an unconfirmed bet, tidies the UI and starts the
            // 4-second spin window.
            case MainWorkStatus.StopBetting:
                {
					Mulitple_Button.GetComponent<BoxCollider>().enabled = false;
					Single_Button.GetComponent<BoxCollider>().enabled = false;

                    // Pending bet-status updates are discarded so they are not applied once
                    // betting is closed.
                    SicBo3D.SicBo3DGameClient.isUpdateBetStatus = false;
                    UICreatChips.ClearAllOthers();

                    showTime.color = showTimeColors[2];
                    showTime_Blue.SetActive(false);
                    showTime_Orange.SetActive(false);
                    showTime_Red.SetActive(false);


					if(CameraMoveIn == false && isWaiting == false)
					{
						CameraMoveIn = true;
						CameraAnimation.CrossFade("CameraAnim2");
					}

                    Timer = 0;


                    // No server answer yet: the failure banner shows if chips were placed, and the
                    // bet is cancelled through the button controller.
                    if (isDecisionBetting == false)
                    {
                        if (TotalBet > 0)
                        {
                            Failure_Bet.Show();
                            timerCallBackFunc.TimerCallBack(1.5f, Failure_Bet.Hide);
                        }

						if(TopViewModel.Instance() != null)
						{
							TopViewModel.Instance().SetMessage("No More Bet!");
						}
                        gameButtonCtrl.UI_To_GameClient_CancelBet();
                    }

                    No_More_Bet.Hide();
                    // UIClear without sending counts this round toward the idle limit when
                    // TotalBet is 0.
                    UIClear();
                    showTime.text = ((int)Timer).ToString();

                    PrepareDrawingTimer = 4;
                    WorkStatus = MainWorkStatus.SetSpinBox;
                    break;
                }
            // Shows the spin panel to the roller while the camera is still, and counts down the
            // 4-second window before waiting for the drawing.
            case MainWorkStatus.SetSpinBox:
                {
                    // Called every frame. setCameraFinal re-schedules itself while an animation
                    // plays and does nothing while waiting.
                    setCameraFinal(0);
                    // Only the player chosen as roller, outside waiting, sees the spin panel with
                    // the whole seconds left. Others get background 0.
                    if (SicBo3D.SicBo3DGameClient.SicBo_Game_Prepare_Drawing.m_bIsRollPlayer == true && isWaiting == false)
                    {
						if(PrepareDrawingTimer > 0 && CameraAnimation.isPlaying == false)
						{
							ShowLog("SetSpinPanel 1" + System.DateTime.Now.ToString("HH:mm:ss"));
	                        UIButtonCtrl.SetSpinPanel(true);
	                        UIButtonCtrl.SetSpinBackground(1);
	                        UIButtonCtrl.UpdateSpinTimer(((int)PrepareDrawingTimer).ToString());
							ShowLog("SetSpinPanel 2" + System.DateTime.Now.ToString("HH:mm:ss"));
						}
                    }
                    else
                    {
						if(PrepareDrawingTimer > 0 && CameraAnimation.isPlaying == false)
						{
							UIButtonCtrl.SetSpinBackground(0);
						}
                    }
                    if (PrepareDrawingTimer > 0)
                    {
						PrepareDrawingTimer -= Time.deltaTime;
                    }

                    // When the window runs out the panel is closed and the flow waits for the
                    // drawing. A drawing arriving earlier skips straight to SetStartRoll.
                    if (PrepareDrawingTimer < 0)
                    {
                        PrepareDrawingTimer = 0;
                        UIButtonCtrl.ResetSpinButton();
                        UIButtonCtrl.SetSpinPanel(false);

                        WorkStatus = MainWorkStatus.WaitOrder;
                    }
                    break;
                }
            // Intentionally idle; FameWorkMainThread leaves this state when a drawing message
            // arrives.
            case MainWorkStatus.WaitOrder:
                {
                    break;
                }
            // One-frame setup before rolling. It reports the accepted stake to the lobby once,
            // clears the drawing flag and starts the roll timer.
            case MainWorkStatus.SetStartRoll:
                {
					if(m_BonusTotalBet > 0)
					{
						GameEngine.Instance().notifyLobbyTotalBetMoney(m_BonusTotalBet);
						m_BonusTotalBet = 0;
					}
                    ShowLog("Set Start Rolling");
                    SicBo3D.SicBo3DGameClient.isDrawing = false;
                    PrepareDrawingTimer = 0f;
                    UIButtonCtrl.ResetSpinBackGround();
                    fSpinPanelShowcountTime = 0;
                    
                    WorkStatus = MainWorkStatus.WaitRoll;
                    break;
                }
            // Closes the spin panel after 1.4 seconds, starts the dice once after 1.5 seconds, and
            // advances the roll every frame until a result is taken.
            case MainWorkStatus.WaitRoll:
                {
                    fSpinPanelShowcountTime += Time.deltaTime;

                    if (fSpinPanelShowcountTime >= 1.4f)
                    {
                        PrepareDrawingTimer = 0f;
                        UIButtonCtrl.ResetSpinButton();
                        UIButtonCtrl.SetSpinPanel(false);
                    }
                    if (m_StartRolling == false && fSpinPanelShowcountTime >= 1.5f)
                    {
                        DiceController.StartRolling();
                        GameEngine.Instance().SetMusicWeak(true);
                        m_StartRolling = true;
                    }

                    DiceController.UpdateRolling();
                    break;
                }
            // One-frame result setup. It ends the roll, updates the dice history and marks,
            // refreshes the history panel and starts the WaitResult schedule.
            case MainWorkStatus.SetResult:
                {
					// Still false means a nonzero final bet was sent but never acknowledged, so
					// the lobby is reset.
					if(m_GetRollAck == false)
					{
						GameEngine.Instance().resetLobby();
						Debug.LogError("resetLobby");
					}
                    GameEngine.Instance().SetMusicWeak(false);
                    ShowLog("Resulting");
                    DiceController.DiceShowEndAnimation();
                    m_StartRolling = false;
                    ShowLog("DiceShowEndAnimation" + System.DateTime.Now.ToString("HH:mm:ss"));

                    canChangeMode = true;
                    SicBo3D.SicBo3DGameClient.isResulting = false;
			
					ShowLog("get the dice history" + System.DateTime.Now.ToString("HH:mm:ss"));

                    // Taken once by reference, so later inserts here also change the list inside
                    // SicBo_Join_Room_Ack.
                    if (listLastDice == null)
                    {
                        listLastDice = SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecLastDice;
                    }

					// While waiting, the room's m_iNewDice is used unless it is -1, in which case
					// the drawing's dice are used instead.
					if(isWaiting)
					{
						if( SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_iNewDice != -1 )
						{
							int DiceNumber = SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_iNewDice;
							// Inserting at the front and removing the last keeps the length fixed:
							// [a, b, c] with new roll d becomes [d, a, b].
							listLastDice.Insert(0, DiceNumber);
							listLastDice.RemoveAt(listLastDice.Count - 1);
						}
						else
						{
							int DiceNumber = (int)SicBo3D.SicBo3DGameClient.SicBo_Game_Drawing.m_uiDice;
							listLastDice.Insert(0, DiceNumber);
							listLastDice.RemoveAt(listLastDice.Count - 1);
						}
					}
					else
					{
						int DiceNumber = (int)SicBo3D.SicBo3DGameClient.SicBo_Game_Drawing.m_uiDice;
						listLastDice.Insert(0, DiceNumber);
						listLastDice.RemoveAt(listLastDice.Count - 1);

						// Re-arms the win banner for rounds played outside waiting.
						m_ShowWinBox = false;
					}

                    // Passed false so ShowBetResult schedules no timers; WaitResult steps through
                    // the same presentation by its own clock.
                    ShowBetResult(1,false);
                    ShowHistory();
					
					ShowLog("ShowHistory" + System.DateTime.Now.ToString("HH:mm:ss"));
                    isBettingTimeBet = false;
                    fResultCountTime = 0.0f;
					ShowResultWorkStatus = ShowResultStatus.ShowStart;
                    WorkStatus = MainWorkStatus.WaitResult;
                    break;
                }
            // Result presentation. ShowWin runs after 3.5 seconds, the banner clears at 8.9,
            // losing chips move at 9, winning chips are marked at 10.6 and moved at 12.2. The
            // state then stays here until the next betting message.
            case MainWorkStatus.WaitResult:
                {
                    DiceController.DiceShowEndAnimation();
                    // Still -1 means no SetResult has run yet, so the schedule does not start.
                    if (fResultCountTime != -1)
                    {
                        // Each step waits for the previous one, so at most one step fires per
                        // frame even after a long frame.
                        switch (ShowResultWorkStatus)
                        {
							case ShowResultStatus.ShowStart:
	                            {
									if (m_ShowWinBox == false && fResultCountTime > 3.5f)
		                            {
										m_ShowWinBox = true;
		                                ShowWin();//贏錢結算
		                            }

		                            if (fResultCountTime > 8.9f)
		                            {
		                                UIClearWinBanner();
		                                ShowResultWorkStatus = ShowResultStatus.UIClearWinBanner;
		                            }
		                            break;
	                            }
                            case ShowResultStatus.UIClearWinBanner:
                                {
                                    if (fResultCountTime > 9)
                                    {
                                        UICreatChips.LoseBetMove();
                                        ShowResultWorkStatus = ShowResultStatus.LoseBetMove;
                                    }
                                    break;
                                }
                            case ShowResultStatus.LoseBetMove:
                                {
                                    if (fResultCountTime > 10.6f)
                                    {
                                        UICreatChips.WinBetResult();
                                        ShowResultWorkStatus = ShowResultStatus.WinBetResult;
                                    }
                                    break;
                                }
                            case ShowResultStatus.WinBetResult:
                                {
                                    if (fResultCountTime > 12.2f)
                                    {
                                        UICreatChips.WinBetMove();
                                        ShowResultWorkStatus = ShowResultStatus.WinBetMove;
                                    }
                                    break;
                                }
                            // Nothing more is scheduled after the win move; ShowEnd is a resting
                            // value.
                            case ShowResultStatus.WinBetMove:
                                {
                                    ShowResultWorkStatus = ShowResultStatus.ShowEnd;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        fResultCountTime += Time.deltaTime;
                    }
                    break;
                }
            default:
                {
                    break;
                }
        }
    }
    /// <summary>
    /// Per-frame order matters. Scripted messages are queued first, then dispatched by
    /// FameWorkMainThread, and MainThread runs last so it sees the status set this frame.
    /// </summary>
    void Update()
    {
        AutoTest();

		//底下為測試調金額用
		if(m_bSetMoneyRatio == true)
		{
			// Reapplies the money ratio and hides the factor, "=" and chip sprite objects under UI
			// Set's Other child. The MYR label then shows TopViewModel's money text.
			m_bSetMoneyRatio = false;
			TopViewModel.Instance().SetChangeRate((float)SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio);

			GameObject Other = FindChild(m_UI_Set, "Other");
            GameObject MYR = FindChild(Other, "MYR");
			GameObject MRYSprite = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/Sprite (MYR_籌碼_1)");

			GameObject BottomFactor = FindChild(Other, "Factor");
            GameObject BottomEqual = FindChild(Other, "=");

            BottomFactor.SetActive(false);
            BottomEqual.SetActive(false);
            MRYSprite.SetActive(false);
			if (MYR != null ) 
			{
				UILabel label = MYR.GetComponent<UILabel>();
				if (label != null) 
				{
					label.text = TopViewModel.Instance().GetMoneyText();
				}
			}
		}


        FameWorkMainThread();

		// The order timer runs only once net checks are enabled and is reset by each checked
		// message.
		if(CanCheckNetStatus)
		{
			m_fNetOrderCountTime += Time.deltaTime;
		}

		// Refreshes whether other code may add money this frame, based on chips on the table and
		// waiting.
		CheckAddMoneyStatus();


		// On a disconnect, every nonzero stake is refunded with its own addClientMoney call, then
		// each area is cleared through ChangePlayBet so the checks stay in step.
		if(m_bDisconnectAddMoney == true)
		{
			InTimeCheckPlayerBet();
			for( int i = 0 ; i < 50;i++)
			{
				if( playerBet[i] > 0 )
				{
					m_CheckLobby = true;
					GameEngine.Instance().addClientMoney((int)playerBet[i], AddMoneyCallBackFunc);
					Debug.Log("Disconnect AddMoney BetID:"+ playerBet[i]);
				}
				ChangePlayBet(i,0);
			}




			m_bDisconnectAddMoney = false;
		}

        MainThread();
    }
	/// <summary>
	/// Round number of the last accepted betting message. FameWorkMainThread compares queued
	/// messages against it.
	/// </summary>
	uint m_uiRoundNo;
	#region NET
	/// <summary>
	/// The power always reaches DiceController. The request goes to the server only when this
	/// client is the roller and not waiting.
	/// </summary>
	public void SendRollPowerMessage(int RollPower)
	{
		DiceController.targetRollingPower = RollPower;
           
        if (SicBo3D.SicBo3DGameClient.SicBo_Game_Prepare_Drawing.m_bIsRollPlayer == true && isWaiting == false)
        {
            SicBo3D.SicBo3DGameClient.SendMessage_ROLL_DICE_REQ(SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_uiRoundNo, (uint)RollPower);
        }
	}

    /// <summary>
    /// State 0 sends the current stakes as a non-final update. State 1 marks them final and blocks
    /// later sends until the next round. For stakes 100 on area 3 and 50 on area 10 it sends areas
    /// [3, 10], amounts [100, 50] and total 150.
    /// </summary>
    public void SendBetMessage(int playerState)
	{
		int BetTotal = 0;
		
		List<UInt32> SendBetPlayerID = new List<UInt32>();
		List<UInt32> SendBetAmount = new List<UInt32>();
           
		for (int i = 0; i < 50; i++)
		{
			if (playerBet[i] > 0)
			{
				SendBetPlayerID.Add((UInt32)i);
				SendBetAmount.Add(playerBet[i]);
				BetTotal += (int)playerBet[i];
			}
		}

        // After a final send nothing more goes out.
        if (isSendOverBet)
        {
            return;
        }

        if (playerState == 1)
        {
            isSendOverBet = true;
        }

		SicBo3D.SicBo3DGameClient.SendMessage_Roll_REQ(playerState,SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_uiRoundNo,BetTotal,SendBetPlayerID,SendBetAmount);
        if (playerState == 1)
        {
            DebugConsole.Log("Send Finish Bet" + BetTotal);
        }
	}
    #endregion

	#region Adject
	/// <summary>
	/// True only while chips are on the table and the client is not waiting. CanAddMoney exposes
	/// it.
	/// </summary>
	static bool m_bCanAddMoeny = false;
	/// <summary>
	/// Set from outside through DisconnectAddMoney and consumed by the next Update, which refunds
	/// the stakes.
	/// </summary>
	public static bool m_bDisconnectAddMoney = false;
	/// <summary>
	/// True while a refund through addClientMoney is waiting for AddMoneyCallBackFunc. It is also
	/// set by SetLuckMoneyByLobby and reset at each round start.
	/// </summary>
	static bool m_CheckLobby = false;

	void CheckAddMoneyStatus()
	{
		if(TotalBet == 0 || isWaiting)
		{
			m_bCanAddMoeny = false;
		}
		else
		{
			m_bCanAddMoeny = true;
		}
	}

	public static bool CanAddMoney()
	{
		return m_bCanAddMoeny;
	}

    /// <summary>
    /// Shows the round's win scaled for display and credits the raw amount to the cached balance.
    /// It then ends single mode and re-enables the mode switch.
    /// </summary>
    public void ShowWin()
    {
        // The raw win is divided by the money ratio, e.g. 25000 / 100 = 250.0.
        float WinNum = ((float)SicBo3D.SicBo3DGameClient.ShowTotalWin / (float)SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio);
        UINumberCtrl.UpdateWinNumber(WinNum.ToString("0.0"));

        // The raw amount is credited and then cleared, so a second call shows 0.
        playNowMoney += (int)SicBo3D.SicBo3DGameClient.ShowTotalWin;
        SicBo3D.SicBo3DGameClient.ShowTotalWin = 0;

        if (GameEngine.Instance() != null)
        {
            InTimeCheckPlayerBet();
        }
        if (WinNum > 0)
        {
            if (TopViewModel.Instance() != null)
            {
                TopViewModel.Instance().SetMessage("You Win " + WinNum.ToString("0.0"));
            }
            // At 500 or more the mega-win banner shows; at 100 to 499 the big-win banner and coin
            // effect; above 0 the plain win banner. 250.0 gets the big-win banner.
            if (WinNum >= 500)
            {
                soundsCtrl.PlaySoundName(SoundsController.soundsName.BigWin);
                UINumberCtrl.SetMegaWin(true, WinNum.ToString("0.0"));
                GameEngine.Instance().mfcGoTop();

            }
            else if (WinNum >= 100)
            {
                StarCoinEffect.SetActive(true);
                soundsCtrl.PlaySoundName(SoundsController.soundsName.BigWin);
                UINumberCtrl.SetBigWin(true, WinNum.ToString("0.0"));
                GameEngine.Instance().mfcGoTop();
            }
            else
            {
                soundsCtrl.PlaySoundName(SoundsController.soundsName.Win);
                UINumberCtrl.SetYouWin(true, WinNum.ToString("0.0"));
            }
        }
        UICreatChips.ClearAllOthers();
        isSingle = false;
        UIDisk.SetSwitchButtonLock(false, false);
    }

    /// <summary>
    /// Marks the disk with the latest result. Signal 1 splits the 50 areas into paying and
    /// non-paying; any other signal sends all 50 areas with that signal.
    /// </summary>
    public void ShowBetResult(int signal, bool UseTimeModal = true)
    {
        // Before the first result there is no history, so nothing is marked.
        if (listLastDice == null)
        {
            return;
        }
        if (signal == 1)
        {
            // Index 0 is unused, so dice[1..3] match the three dice. 452 splits into 4, 5 and 2.
            int[] dice = new int[4];
            dice[1] = listLastDice[0] / 100;
            dice[2] = (listLastDice[0] % 100) / 10;
            dice[3] = listLastDice[0] % 10;
            winList = new List<int>();
            loseList = new List<int>();
            for (int i = 0; i < 50; i++)
            {
                if (GameResultCheck.Check(dice[1], dice[2], dice[3], i) > 0)
                {
                    winList.Add(i);
                }
                else
                {
                    loseList.Add(i);
                }
            }

            // Winning areas get +signal and losing areas -signal.
            UIDisk.ReveiveWinMessage(winList, signal);
            UIDisk.ReveiveWinMessage(loseList, -1 * signal);
            // The timed chip animation is scheduled only outside waiting, and only when the caller
            // has not taken over the timing as WaitResult does.
            if (isWaiting == false && UseTimeModal == true)
            {
                timerCallBackFunc.TimerCallBack(6.9f, UIClearWinBanner);
                timerCallBackFunc.TimerCallBack(7f, UICreatChips.LoseBetMove);
                timerCallBackFunc.TimerCallBack(8.6f, UICreatChips.WinBetResult);
                timerCallBackFunc.TimerCallBack(10.2f, UICreatChips.WinBetMove);
            }
        }
        else
        {

            List<int> winNumber = new List<int>();
            for (int i = 0; i < 50; i++)
            {
                winNumber.Add(i);
            }
            UIDisk.ReveiveWinMessage(winNumber, signal);
        }
    }

    /// <summary>
    /// Rebuilds the history panel from every entry in listLastDice. The newest entry also drives
    /// the result panel, the announced dice and the status message.
    /// </summary>
    void ShowHistory()
    {
        List<string> tempHistory = new List<string>();
        List<int> tempBS = new List<int>();

        for (int i = 0; i < listLastDice.Count; i++)
        {
            int[] dice = new int[4];
            dice[1] = listLastDice[i] / 100;
            dice[2] = (listLastDice[i] % 100) / 10;
            dice[3] = listLastDice[i] % 10;
            // Sorts the three dice ascending, so 452 becomes 2, 4, 5 for display and for the
            // result panel.
            for (int j = 1; j < 3; j++)
            {
                for (int k = j + 1; k <= 3; k++)
                {
                    if (dice[j] > dice[k])
                    {
                        int temp = dice[j];
                        dice[j] = dice[k];
                        dice[k] = temp;
                    }
                }
            }
            // For 2, 4, 5 with a total of 11 the history line reads "245  11  B    " and the code
            // is 0. A triple is marked T with code 2, even when its total is 11 or more. A total
            // of 10 or less is marked S with code 1.
            string tempText = dice[1].ToString() + dice[2].ToString() + dice[3].ToString();
            int tempFlag = 0;
            int tempTotal = dice[1] + dice[2] + dice[3];
            if (dice[1] == dice[2] && dice[2] == dice[3])
            {
                tempHistory.Add(tempText + "  " + tempTotal.ToString("00") + "      T");
                tempBS.Add((int)2);
                tempFlag = 2;
            }
            else if (tempTotal >= 11)
            {
                tempHistory.Add(tempText + "  " + tempTotal.ToString("00") + "  B    ");
                tempBS.Add((int)0);
            }
            else if (tempTotal <= 10)
            {
                tempHistory.Add(tempText + "  " + tempTotal.ToString("00") + "    S  ");
                tempBS.Add((int)1);
                tempFlag = 1;
            }

            // Only the newest entry, and only outside waiting, updates the result panel, plays the
            // announcement and sets the message.
            if (i == 0 && isWaiting == false)
            {
                UIResultCtrl.SetActive(true);
                UIResultCtrl.SetResult(dice[1], dice[2], dice[3]);

                PlayResultSound(dice);

                string ResultString = string.Empty;

                if(tempFlag == 0	)
                {
                    ResultString = "Big";
                }
                if(tempFlag == 1)
                {
                    ResultString = "Small";
                }
                if(tempFlag == 2)
				{
					ResultString = "Triple";
				}

				if(TopViewModel.Instance() != null)
				{
                    TopViewModel.Instance().SetMessage(dice[1] + " " + dice[2] + " " + dice[3] + " , " + tempTotal.ToString() + " , " + ResultString);
				}


                // A triple shows its face value; otherwise the Big/Small flag and total are shown.
                if (tempFlag == 2)
                {
                    UIResultCtrl.SetTriple(dice[1]);
                }
                else
                {
                    UIResultCtrl.SetBigOrSmall(tempFlag, tempTotal);
                }
            }
        }
        history.UpdateHistory(tempHistory, tempBS);
    }

    /// <summary>
    /// Clears the previous round's chips from UI and arrays. When that round was decided with a
    /// final send, its nonzero stakes are saved first as the Rebet set.
    /// </summary>
    void PlayerBetClear()
    {
        this.TotalBet = 0;

        UINumberCtrl.UpdateBetNumber((0).ToString("0.0"));
        UINumberCtrl.UpdateWinNumber((0).ToString("0.0"));
        UICreatChips.ClearAll();
        UICreatChips.ClearAllOthers();
        UICreatChips.CreatePointPositionReturn();
        
        // This local total shadows the field, which was just zeroed, and measures the stakes still
        // in playerBet.
        uint TotalBet = 0;
        for (int i = 0; i < 50; i++)
        {
            TotalBet += playerBet[i];
        }
        // Old rebet entries are replaced only when the last round was decided and had stakes;
        // otherwise the previous rebet set is kept.
        if (isDecisionBetting == true)
        {
            if (TotalBet > 0)
            {
                reBetID.Clear();
                reBetAmount.Clear();
            }
        }
        // Each area is cleared through ChangePlayBet so its check value stays in step, then
        // ClearAllPlayerBet draws a new CheckSum.
        for (int i = 0; i < 50; i++)
        {
            if (TotalBet > 0 && playerBet[i] > 0 && isClickDecisionBetting == true)
            {
                reBetID.Add(i);
                reBetAmount.Add((int)playerBet[i]);
            }
            lastPlayerBet[i] = 0;
            ChangePlayBet(i,0);
			playersBet[i] = 0;
        }
        
        ClearAllPlayerBet();
    }

    /// <summary>
    /// Resets the betting UI for a new round and fills the hot/cold numbers and the big/small bar
    /// from the current betting message.
    /// </summary>
    void UIUpdate()
    {
        if (UIButtonCtrl != null)
        {
            UIButtonCtrl.SetConfirmButton(false);
            UIButtonCtrl.SetDoubleButton(false);
        }
        if (gameButtonCtrl != null)
        {
            gameButtonCtrl.hand.SetActive(false);
        }

        // Rebet is offered only when a rebet set exists and the balance covers its sum.
        if (reBetID.Count > 0)
        {
            int ReBetAmountSum = 0;
            for (int i = 0; i < reBetAmount.Count; i++)
            {
                ReBetAmountSum += reBetAmount[i];
            }
            if (TopViewModel.Instance().GetMoney() >= ReBetAmountSum)
            {
                UIButtonCtrl.SetRebetButton(true);
            }
            else
            {
                UIButtonCtrl.SetRebetButton(false);
            }
        }
        else
        {
            UIButtonCtrl.SetRebetButton(false);
        }
        UIButtonCtrl.ResetSpinButton();
        UIButtonCtrl.SetSpinPanel(false);
        UIResultCtrl.SetActive(false);
        UIDisk.SetButtonLock(0);
        UIDisk.SetMode(0);
        isSingle = false;
        UIDisk.SetSwitchButtonLock(false, true);
        UIChipCtrl.Replay();

        List<uint> hotNumber = SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecHotNumber;
        List<uint> coldNumber = SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecColdNumber;
        List<string> tempHotNumber = new List<string>();
        List<string> tempColdNumber = new List<string>();
        List<string> tempHotNumberCount = new List<string>();
        List<string> tempColdNumberCount = new List<string>();
        // The hot and cold lists alternate number and count over their first eight entries.
        // Entries 0, 2, 4 and 6 become the numbers and 1, 3, 5 and 7 their counts.
        for (int i = 0; i < 8; i += 2)
        {
            tempHotNumber.Add(hotNumber[i].ToString());
            tempColdNumber.Add(coldNumber[i].ToString());
            tempHotNumberCount.Add(hotNumber[i + 1].ToString());
            tempColdNumberCount.Add(coldNumber[i + 1].ToString());
        }
        UINumberCtrl.UpdateHotNumber(tempHotNumber);
        UINumberCtrl.UpdateColdNumber(tempColdNumber);
        UINumberCtrl.UpdateHotNumberCount(tempHotNumberCount);
        UINumberCtrl.UpdateColdNumberCount(tempColdNumberCount);

        // Roll counts are read as percentages, e.g. 45 gives 0.45. Index 2 feeds big and index 0
        // feeds small.
        float bigRate = (float)SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecRollCount[2] / 100f;
        float smallRate = (float)SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_vecRollCount[0] / 100f;
        UINumberCtrl.UpdateBar(bigRate, smallRate);
    }

	/// <summary>
	/// Only raises a flag; the refund runs in the next Update on the main loop.
	/// </summary>
	public static void DisconnectAddMoney()
	{
		m_bDisconnectAddMoney = true;
	}

    
    /// <summary>
    /// Locks the betting UI when time runs out. Without SendMsg it only updates the idle count.
    /// With SendMsg it sends the final bet, or refunds a stake below the minimum and sends a zero
    /// total.
    /// </summary>
    public void UIClear(bool SendMsg = false)
    {
        UIButtonCtrl.SetConfirmButton(false);
        UIButtonCtrl.SetDoubleButton(false);
        gameButtonCtrl.hand.SetActive(false);
        UIDisk.SetLastButtonOff();
        UIDisk.SetButtonLock(1);
        UIChipCtrl.StopAnim();
        isBettingTimeBet = false;
        // With chips placed, Clear is disabled; with none, Rebet is disabled.
        if (TotalBet > 0)
        {
            UIButtonCtrl.SetClearButton(false);
        }
        else
        {
            UIButtonCtrl.SetRebetButton(false);
        }
        // Rounds with no chips count toward the idle limit, and any chips reset the count.
        if (SendMsg == false)
        {
            if (TotalBet == 0)
            {
                TimeOutCount++;
            }
            else
            {
                TimeOutCount = 0;
            }
            return;
        }
        int BetTotal = 0;
        List<uint> SendBetPlayerID = new List<uint>();
        List<uint> SendBetAmount = new List<uint>();
        for (int i = 0; i < 50; i++)
        {
            if (playerBet[i] > 0)
            {
                SendBetPlayerID.Add((uint)i);
                SendBetAmount.Add(playerBet[i]);
                BetTotal += (int)playerBet[i];
            }
        }

		// A final bet already sent this round is not sent again.
		if(isSendOverBet)
		{
			return;
		}

        // A stake total at or above m_iMinBet is sent as final and marks the round as decided by a
        // click.
        if (BetTotal >= SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iMinBet)
        {
            SicBo3D.SicBo3DGameClient.SendMessage_Roll_REQ(1, SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_uiRoundNo, BetTotal, SendBetPlayerID, SendBetAmount);
			
            isClickDecisionBetting = true;
			isSendOverBet = true;

			// An acknowledgement is expected only for a nonzero total, so SetResult checks
			// m_GetRollAck only then.
			if(BetTotal != 0)
			{
				m_GetRollAck = false;
			}

			Debug.Log("SendMessage_Roll_REQ 2344");
		}
		else
		{
			// A nonzero total below the minimum is refunded area by area and the round is treated
			// as decided. With a minimum of 200 and stakes of 150, 150 is returned.
			if(BetTotal != 0 && BetTotal < SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iMinBet)
	        {
	            Failure_Bet.Show();
	            timerCallBackFunc.TimerCallBack(1.5f, Failure_Bet.Hide);
	            TotalBet = 0;
	            isDecisionBetting = true;
	            UINumberCtrl.UpdateBetNumber((0).ToString("0.0"));
	            UINumberCtrl.UpdateWinNumber((0).ToString("0.0"));
	            UICreatChips.ClearAll();

	            for (int i = 0; i < 50; i++)
	            {
					playNowMoney += (int)playerBet[i];
					if (GameEngine.Instance() != null)
					{
						m_CheckLobby = true;
						GameEngine.Instance().addClientMoney((int)playerBet[i], AddMoneyCallBackFunc);
						Debug.Log("addClientMoney Failure_Bet:" + playerBet[i] + " GetMoney:" + TopViewModel.Instance().GetMoney());
					}
	                lastPlayerBet[i] = 0;
	                ChangePlayBet(i,0);
	            }
	        }

        	// The final send goes out with a total of 0 while the area and amount lists still hold
        	// the stakes collected above. It also blocks further sends.
        	SicBo3D.SicBo3DGameClient.SendMessage_Roll_REQ(1, SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_uiRoundNo, 0, SendBetPlayerID, SendBetAmount);
			isSendOverBet = true;
		}
    }

    /// <summary>
    /// Hides all three win banners and the coin effect. It is called at round start and during the
    /// result schedule.
    /// </summary>
    void UIClearWinBanner()
    {
        StarCoinEffect.SetActive(false);
        UINumberCtrl.SetYouWin(false, "");
        UINumberCtrl.SetBigWin(false, "");
        UINumberCtrl.SetMegaWin(false, "");
    }

    /// <summary>
    /// Splits the newest history entry into dice[1..3], leaving index 0 unused. It needs
    /// listLastDice, which is set at the first SetResult.
    /// </summary>
    public int[] DiceNum()
    {
        int[] dice = new int[4];
        dice[1] = listLastDice[0] / 100;
        dice[2] = (listLastDice[0] % 100) / 10;
        dice[3] = listLastDice[0] % 10;
        return dice;
    }

	/// <summary>
	/// Sets the same m_CheckLobby flag that refunds raise and AddMoneyCallBackFunc clears.
	/// </summary>
	public void SetLuckMoneyByLobby(bool SetValue = true)
	{

        DebugConsole.Log("SetLuckMoneyByLobby:" + SetValue);
		m_CheckLobby = SetValue;

	}

	public bool GetLuckValue()
	{
		return m_CheckLobby;
	}
    
	/// <summary>
	/// Callback for addClientMoney. It clears m_CheckLobby and, outside the editor, takes
	/// currentMoney as the balance whether or not the call succeeded. In the editor it uses a fixed
	/// balance.
	/// </summary>
	public static void AddMoneyCallBackFunc(bool isSuccess, int currentMoney, int addMoney)
	{
        DebugConsole.Log("AddMoneyCallBackFunc");
		m_CheckLobby = false;

        if( isSuccess )
        {
            if(Application.isEditor == false)
            {
                playNowMoney = currentMoney;
            }
            else
            {
                playNowMoney = 100000000;
            }
        }
		else
        {
            if(Application.isEditor == false)
            {
                 playNowMoney = currentMoney;
            }
            else
            {
                playNowMoney = 100000000;
            }
        }
	}
#endregion
    /// <summary>
    /// Announces the result. A triple plays one sound after 0.6 seconds; otherwise each die's
    /// number plays at 0.6, 1.2 and 1.8 seconds in the order held in dice[1..3]. Values outside
    /// 1..6 play nothing.
    /// </summary>
    void PlayResultSound(int[] dice)
    {
        if (dice[1] == dice[2] && dice[2] == dice[3])
        {
            switch (dice[1])
            {
                case 1:
                    {
                        timerCallBackFunc.TimerCallBack(0.6f, soundsCtrl.PlaySoundName, SoundsController.soundsName.TripleOne);
                        break;
                    }
                case 2:
                    {
                        timerCallBackFunc.TimerCallBack(0.6f, soundsCtrl.PlaySoundName, SoundsController.soundsName.TripleTwo);
                        break;
                    }
                case 3:
                    {
                        timerCallBackFunc.TimerCallBack(0.6f, soundsCtrl.PlaySoundName, SoundsController.soundsName.TripleThree);
                        break;
                    }
                case 4:
                    {
                        timerCallBackFunc.TimerCallBack(0.6f, soundsCtrl.PlaySoundName, SoundsController.soundsName.TripleFour);
                        break;
                    }
                case 5:
                    {
                        timerCallBackFunc.TimerCallBack(0.6f, soundsCtrl.PlaySoundName, SoundsController.soundsName.TripleFive);
                        break;
                    }
                case 6:
                    {
                        timerCallBackFunc.TimerCallBack(0.6f, soundsCtrl.PlaySoundName, SoundsController.soundsName.TripleSix);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        else
        {

            for (int i = 1; i <= 3; i++)
            {
                switch (dice[i])
                {
                    case 1:
                        {
                            timerCallBackFunc.TimerCallBack(i * 0.6f, soundsCtrl.PlaySoundName, SoundsController.soundsName.One);
                            break;
                        }
                    case 2:
                        {
                            timerCallBackFunc.TimerCallBack(i * 0.6f, soundsCtrl.PlaySoundName, SoundsController.soundsName.Two);
                            break;
                        }
                    case 3:
                        {
                            timerCallBackFunc.TimerCallBack(i * 0.6f, soundsCtrl.PlaySoundName, SoundsController.soundsName.Three);
                            break;
                        }
                    case 4:
                        {
                            timerCallBackFunc.TimerCallBack(i * 0.6f, soundsCtrl.PlaySoundName, SoundsController.soundsName.Four);
                            break;
                        }
                    case 5:
                        {
                            timerCallBackFunc.TimerCallBack(i * 0.6f, soundsCtrl.PlaySoundName, SoundsController.soundsName.Five);
                            break;
                        }
                    case 6:
                        {
                            timerCallBackFunc.TimerCallBack(i * 0.6f, soundsCtrl.PlaySoundName, SoundsController.soundsName.Six);
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }
	}

    /// <summary>
    /// Returns the player's stake on area num, 0..49.
    /// </summary>
    public uint GetPlayerBet(int num)
    {
        return playerBet[num];

    }

    /// <summary>
    /// Returns other players' amount on area num, 0..49, as last derived from a bet-status update.
    /// </summary>
    public uint GetPlayersBet(int num)
    {
        return playersBet[num];

    }

    public void SetDiskButtonOff()
    {
        UIDisk.SetLastButtonOff();
    }

	/// <summary>
	/// Snaps the 3D camera to one of three fixed poses, 0, 1 or 2; any other value leaves it
	/// unchanged.
	/// </summary>
	public void setCameraFinal(int state)
	{
		// Does nothing while waiting.
		if(isWaiting)
		{
			return;	
		}

		// While an animation is playing, the same state is retried every 0.1 seconds so the snap
		// is not overridden by the clip.
		if(CameraAnimation.isPlaying)
		{
			timerCallBackFunc.TimerCallBack(0.1f,setCameraFinal,state);
			return;
		}

		if( state == 0)
		{
			Camera3D.transform.position = new Vector3(-3.836f, 1.45f, 1.4125f);
			Camera3D.transform.rotation = new Quaternion(-0.02313234f, 0.9768518f, -0.2126581f, -0.001379384f);
		}
		else if(state == 1)
		{
			Camera3D.transform.position = new Vector3(-3.8495f, 1.6761f, 0.1405f);
			Camera3D.transform.rotation = new Quaternion(-0.01609552f, 0.7600242f, -0.6495664f, -0.01295131f);
		}
		else if(state == 2)
		{
			Camera3D.transform.position = new Vector3(-0.202f, 5.233f, 9.519f);
			Camera3D.transform.rotation = new Quaternion(-4.650639e-09f, 0.994324f, -0.1063942f, -4.346328e-08f);
		}
	}

	/// <summary>
	/// Found under UI Set in Start. Their colliders are enabled for betting and disabled when
	/// betting stops.
	/// </summary>
	GameObject Mulitple_Button;
	GameObject Single_Button;
}
