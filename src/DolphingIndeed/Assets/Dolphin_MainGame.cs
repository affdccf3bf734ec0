/*
 * Runs the main slot round as a state machine that is checked every frame. Update calls the
 * handler for the current m_stu, and each handler waits for a flag that a network or UI callback
 * sets before it moves on. A spin goes from the spin click to the spin request, then the reel stop
 * and the settle request. After that it goes to the fever game, to loading the bonus scene, or to
 * the result display, and it ends with the money roll-up and a return to INIT. Handlers park the
 * machine in WAIT while a coroutine or callback picks the next state. The reel face, win totals
 * and next status travel between server replies and display through the static fields of
 * Dolphin_GameData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dolphin;
using lannelio;

/// <summary>
/// Needs m_FeverCtrl assigned in the Inspector; Awake only logs an error when it is missing.
/// </summary>
public class Dolphin_MainGame : MonoBehaviour
{
    /// <summary>
    /// Fever overlay: its wheel bubbles mark fever-symbol cells, EnterFeverGame starts the fever
    /// round, and IsEnding is polled to leave it.
    /// </summary>
    public Dolphin_FeverCtrl m_FeverCtrl;

    //// Private
    private enum State
    {
        /// <summary>
        /// NONE has no case in Update, so the machine stays idle until Start sets
        /// WAIT_JOIN_COMPLETE.
        /// </summary>
        NONE = -1,
        /// <summary>
        /// WAIT also has no case in Update, so one-shot handlers set it first to stop themselves
        /// from running again on the next frame while a coroutine or callback is pending.
        /// </summary>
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
        CHANGE_INTO_BONUS,
        
        SHOW_YOU_WIN,
        WAIT_LOOP_CB,

        WAIT_MONEY_ROLLING
    }

    /// <summary>
    /// Number of cells in the reel face list; every loop over faces, dark symbols and wheel bubbles
    /// uses this count.
    /// </summary>
    private const int WHEEL_NUM = 15;
    /// <summary>
    /// Set by _chkHasFakeFever on a Normal spin when one row of m_vecChkFever shows a single
    /// symbol; while it is set, the reels play the fever trigger and the stop button is refused.
    /// </summary>
    private bool m_bFakeFever;
    private int m_iFakeFeverSymbolID;
    /// <summary>
    /// Row index into m_vecChkFever; 0, 1 and other values select the Green, Blue and Red trigger
    /// types in WaitSpinAck.
    /// </summary>
    private int m_iFakeFeverChkIndex;
    /// <summary>
    /// m_preStu is written before each transition but is never read in the shown code.
    /// </summary>
    private State m_stu = State.NONE;
    private State m_preStu = State.NONE;
    private Dolphin_GlobalResource GlobalResource;
    private Dolphin_SlotBtnMgr SlotBtnMgr;
    private DolphinSpinReelGroupCtrl ReelCtrl;
    private Dolphin_MainSoundMgr SndMgr;
    private Dolphin_Join_Send JoinSend;
    /// <summary>
    /// Instance copy of the join flag. The static Dolphin_GameData copy outlives a scene load and
    /// this one does not, so "static true, instance false" means the scene came back from the bonus
    /// game.
    /// </summary>
    private bool m_bJoinLobbyComplete;
    /// <summary>
    /// The ack and display flags below are set by callbacks, polled by the matching Update state,
    /// and reset all together by _initFlag at each INIT.
    /// </summary>
    private bool m_bSpinAck;
    private bool m_bSettleAck;
    private bool m_bFeverSpinAck;
    private bool m_bFeverSettleAck;
    private int m_iTotalBet;
    private bool m_bAutoSpin;
    private bool m_bSpinStartClick;
    private bool m_bSpinStopClick;
    private bool m_bLineResultShow;
    private bool m_bLoopResultShow;
    private bool m_bShowYouWinOK;
    private bool m_bMoneyRolling;
    /// <summary>
    /// Output of SlotBar.SetMoney; onSpinClick refuses to start a spin while it is false.
    /// </summary>
    private bool m_bCanSpinNext;
    /// <summary>
    /// Holds an added amount between onLiveMoneyAdded and the message-box confirm that calls
    /// _addUsrMoney.
    /// </summary>
    private int m_iAddMoney;
    /// <summary>
    /// Passed to SlotBar.SetMoney. It is set to true when a spin starts and is set to the auto-spin
    /// state once the round ends or a charge fails.
    /// </summary>
    private bool m_bIgnoreCheckBtn;
    private List<List<int>> m_vecChkFever = new List<List<int>>();
    private string m_szBefMsg = string.Empty;
    private void Awake()
    {
        // Three rows of five cell indexes, each stepping by two. Rows 0, 1 and 2 map to the Green,
        // Blue and Red fever trigger types.
        m_vecChkFever.Add(new List<int>() { 0, 2, 4, 6, 8 });
        m_vecChkFever.Add(new List<int>() { 3, 5, 7, 9, 11 });
        m_vecChkFever.Add(new List<int>() { 6, 8, 10, 12, 14 });
        if (m_FeverCtrl == null)
        {
            Debug.LogError("請先把FeverCtrl拉進來!!");
        }
    }


    // Use this for initialization
    void Start()
    {
        GlobalResource = Dolphin_GlobalResource.Instance;
        SlotBtnMgr = Dolphin_SlotBtnMgr.Instance;
        ReelCtrl = GlobalResource.SpinReelCtrl;
        SndMgr = GlobalResource.SndMgr;
        JoinSend = Dolphin_Join_Send.Instance;

        // In online mode the server supplies the join state and the reel face. In local mode a
        // local server is joined at once and a random face is made here.
        if (iG_cmdSender.Instance.isLocalMode == false)
        {
            // Registers the client only while the static join flag is false; when the scene is
            // reloaded after a bonus game, the existing registration is kept.
            if(Dolphin_GameData.m_bJoinLobbyComplete == false)
            ClientNetwork.Instance.RegistGameClient(
				Dolphin.DolphinClient.Instance,
                3206,
				"IG_Dolphin");
        }
        else
        {
            // Local mode marks both join flags complete at once, so WaitJoinComplete takes the
            // normal-join path on the first frame.
            Dolphin.DolphinClient.Instance.m_userClient = new iG_LocalUserClient();
            Dolphin_LocalSever.Instance.JoinLocalServer();
            Dolphin_Join_Send.Instance.init();
            Dolphin_GameData.m_bJoinLobbyComplete = true;
            m_bJoinLobbyComplete = true;
            List<int> tmp1 = new List<int>();
            for (int i = 0; i < WHEEL_NUM; i++)
            {
                // Unity's integer Random.Range excludes the upper bound, so each of the 15 cells
                // gets a symbol id from 1 to 8.
                tmp1.Add( Random.Range( 1, 9 ) );
            }
            Dolphin_GameData.m_mainReelFace = tmp1;
        }

        // The top bar's roll-finish callback sets m_bMoneyRolling, which WaitMoneyRolling waits
        // for at the end of each round.
        GlobalResource.TopBar.SetFinishRollingCB(onMoneyAniOK);
        GlobalResource.TopBar.SetAllBtnsDisable(true);

        GlobalResource.TopBar.SetHomeBtnClickedCB(onBtnHomeClick);
        GlobalResource.TopBar.SetInfoBtnClickedCB(onInfoClick);
        GlobalResource.SlotBar.SetSpinBtnClickedCB(onSpinClick);
        GlobalResource.SlotBar.SetChangeAutoSpinStateCB(onAutoSpinStateChg);
        GlobalResource.SlotBar.SetPositiveBtnClickedCB(onNegativeBtnClick);
        GlobalResource.SlotBar.SetNegativeBtnClickedCB(onNegativeBtnClick);
        // The You Win counter's roll-finish callback sets m_bShowYouWinOK, which ShowYouWin polls.
        GlobalResource.YouWinHnd.m_numAniWin.SetFinishRollingCB(onShowYouWinOK);

        //離開的訊息是直接從這裡回傳給DolphinClient的
        Dolphin.DolphinClient.Instance.m_dgExitThemeCB=OnExitThemeCB;

        // From here Update polls for the join to complete; every network-driven step follows from
        // this state.
        m_stu = State.WAIT_JOIN_COMPLETE;
    }

    // Update is called once per frame
    void Update()
    {
        // States without a case (NONE, WAIT) do nothing, so a pending coroutine or callback owns
        // the next transition.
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
            case State.CHANGE_INTO_BONUS:
                ChgIntoBonus();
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

    void OnEnable()
    {
		// Handlers are assigned with "=", which replaces any handler already stored in these
		// fields instead of adding to it.
		Dolphin.DolphinClient.Instance.delegateJoinOK = new Dolphin.DolphinClient.delegateDef(onRecvJoin);
        Dolphin_Join_Recv.Instance.dgJoinLobbyComplete = new Dolphin_Join_Recv.delegateDef(onRecvJoinLobbyComplete);
        Dolphin_Join_Recv.Instance.dgSpinAck = new Dolphin_Join_Recv.delegateDef(onRecvSpinAck);
        Dolphin_Join_Recv.Instance.dgChargeFailed = new Dolphin_Join_Recv.delegateDef(onRecvChargeFailed);
        Dolphin_Join_Recv.Instance.dgSpinSettleAck = new Dolphin_Join_Recv.delegateDef(onRecvSpinSettleAck);

        Dolphin_Join_Recv.Instance.dgFeverSpinAck = new Dolphin_Join_Recv.delegateDef(onRecvFeverSpinAck);
        Dolphin_Join_Recv.Instance.dgFeverSettleAck = new Dolphin_Join_Recv.delegateDef(onRecvFeverSettleAck);

        Dolphin.DolphinClient.Instance.dgOnMoneyChange = new Dolphin.DolphinClient.dgMoneyChange(onMoneyChange);
        Dolphin.DolphinClient.Instance.dgOnMoneyAdded = new Dolphin.DolphinClient.dgMoneyAdd(onMoneyAdded);
        Dolphin.DolphinClient.Instance.dgOnLiveMoneyAdded = new Dolphin.DolphinClient.dgMoneyAdd(onLiveMoneyAdded);
        Dolphin.DolphinClient.Instance.dgOnReconnectNotify = new Dolphin.DolphinClient.delegateDef(onReconnectNotify);
        return;
    }

    void OnDisable()
    {
		// Removing a delegate that has the same target and method as the one OnEnable assigned
		// leaves each field empty again.
		Dolphin.DolphinClient.Instance.delegateJoinOK -= new Dolphin.DolphinClient.delegateDef(onRecvJoin);
        Dolphin_Join_Recv.Instance.dgJoinLobbyComplete -= new Dolphin_Join_Recv.delegateDef(onRecvJoinLobbyComplete);
        Dolphin_Join_Recv.Instance.dgSpinAck -= new Dolphin_Join_Recv.delegateDef(onRecvSpinAck);
        Dolphin_Join_Recv.Instance.dgChargeFailed -= new Dolphin_Join_Recv.delegateDef(onRecvChargeFailed);
        Dolphin_Join_Recv.Instance.dgSpinSettleAck -= new Dolphin_Join_Recv.delegateDef(onRecvSpinSettleAck);

        Dolphin_Join_Recv.Instance.dgFeverSpinAck -= new Dolphin_Join_Recv.delegateDef(onRecvFeverSpinAck);
        Dolphin_Join_Recv.Instance.dgFeverSettleAck -= new Dolphin_Join_Recv.delegateDef(onRecvFeverSettleAck);

        Dolphin.DolphinClient.Instance.dgOnMoneyChange -= new Dolphin.DolphinClient.dgMoneyChange(onMoneyChange);
        Dolphin.DolphinClient.Instance.dgOnMoneyAdded -= new Dolphin.DolphinClient.dgMoneyAdd(onMoneyAdded);
        Dolphin.DolphinClient.Instance.dgOnLiveMoneyAdded -= new Dolphin.DolphinClient.dgMoneyAdd(onLiveMoneyAdded);
        Dolphin.DolphinClient.Instance.dgOnReconnectNotify -= new Dolphin.DolphinClient.delegateDef(onReconnectNotify);
        // SndMgr is set only in Start, so it can still be null if the object is disabled before
        // Start runs.
        if (SndMgr != null)
        {
            SndMgr.StopSound();
            SndMgr.StopMusic();
            trace("(OnDisable) stopSound&Music");
        }
        return;
    }


    private void WaitJoinComplete()
    {
        // Polled every frame until the static join flag turns true; then the reels, bet levels and
        // money are set up once.
        if (Dolphin_GameData.m_bJoinLobbyComplete == true)
        {
            m_preStu = m_stu;
            // Parked in WAIT so that the check at the end of this method can tell whether a
            // recovery branch picked another state.
            m_stu = State.WAIT;

            List<int> c_vReelface = Dolphin_GameData.m_mainReelFace;

            ReelCtrl.setSymbolReelGroupData(c_vReelface.ToArray());

            // Copies the short line-bet range into an int array, because SetBetLevel takes int[].
            List<short> vecBetLV = Dolphin_GameData.m_ThemeSetting.m_vecLineBetRange;
            int __size = vecBetLV.Count;
            int[] arrBetLV = new int[__size];
            for (int i = 0; i < __size; i++)
            {
                arrBetLV[i] = vecBetLV[i];
            }
            GlobalResource.SlotBar.SetBetLevel(arrBetLV);
            _updUsrMoney(Dolphin.DolphinClient.Instance.m_userClient.money, true);

            if (m_bJoinLobbyComplete == true)
            {
                trace("█ WaitForJoinComplete OK", true);
                iG01_RecoverData recoverData = Dolphin_GameData.m_recoverData;
                // Resumes a round the server recorded as unfinished: Fever rebuilds the bubble
                // overlay and goes to SHOW_FEVER_START; Bonus goes straight to loading the bonus
                // scene.
                if (recoverData.m_status == (int)iG01_RecoverType.Fever)
                {
                    trace("--- recovery判斷 = Fever", true);

                    Dolphin_GameData.m_nextStatus = 0;
                    List<int> fakeSettleData = new List<int>();
           
                    m_FeverCtrl.gameObject.SetActive(true);
                    m_FeverCtrl.m_WheelBubble.SetActive(true); 
                    // Builds a per-cell mask for the reels: 0 where a cell holds the fever symbol,
                    // 1 elsewhere. For example, fever symbol 4 on a face starting 4,2,4 gives
                    // 0,1,0.
                    for (int i = 0; i < WHEEL_NUM; i++)
                    {
                        if (recoverData.m_feverSymbol == recoverData.m_mainReelFace[i])
                        {
                            m_FeverCtrl.m_vecWheelBubble[i].gameObject.SetActive(true);
                            fakeSettleData.Add(0);
                        }
                        else
                            fakeSettleData.Add(1);
                    }
                    ReelCtrl.setDolphinFeverRecoverData1(recoverData.m_feverSymbol);
                    ReelCtrl.setDolphinFeverRecoverData2(fakeSettleData.ToArray());

                    m_stu = State.SHOW_FEVER_START;

                    SlotBtnMgr.setSlotBtnStu(10000, m_bAutoSpin);
                    
                    // Only this recovery path reports the loading bar ready; Bonus recovery moves
                    // off WAIT and skips the call below.
                    Dolphin.DolphinClient.Instance.SetLoadingBarReady() ;
                }
                else if (recoverData.m_status == (int)iG01_RecoverType.Bonus)
                {
                    trace("--- recovery判斷 = Bonus", true);
                    Dolphin_GameData.m_nextStatus = 0;
                    m_stu = State.CHANGE_INTO_BONUS;

                    SlotBtnMgr.setSlotBtnStu(10000, m_bAutoSpin);
                }
            }   //normal situation join ok 
            else
            {   // back from bonus game
                trace("█ WaitForJoinComplete -- bonus end to MainGame", true);
               
       
                // Restores the per-line bet from the saved total; for example, a total of 100 with
                // 10 lines gives 10.
                GlobalResource.SlotBar.SetBetForce(Dolphin_GameData.m_iTotalBet / GlobalResource.SlotBar.m_iLines);

            }


            // Still WAIT means neither recovery branch ran, so the normal round starts at INIT
            // with the main music.
            if (m_stu == State.WAIT)
            {
               Dolphin.DolphinClient.Instance.SetLoadingBarReady() ;
                
                m_stu = State.INIT;
                SndMgr.Play(SndMgr.MAIN_BGM, true, 0.5f);
            }
        }
    }





    /// <summary>
    /// Runs once per round: it resets every per-spin flag, shows the spin button as finished, and
    /// sets the buttons by auto-spin mode before waiting for a click.
    /// </summary>
    private void init()
    {
        //判斷接下來可以繼續SPIN
        trace("[init]判斷接下來可以繼續SPIN m_bCanSpinNext = " + m_bCanSpinNext, false);
        m_preStu = m_stu;
        m_stu = State.WAIT;

        trace("█████ ===== INIT ===== █████", true);

        _initFlag();

        GlobalResource.SlotBar.SetSpinState(IG_SlotBar.SpinState.State_SpinFinish);

        // In auto spin the buttons and the top bar stay locked. SlotBar is expected to fire
        // onSpinClick again on its own.
        if (m_bAutoSpin == true)
        {
            SlotBtnMgr.setSlotBtnStu(10000, m_bAutoSpin); 

            GlobalResource.TopBar.SetAllBtnsDisable(true);
        }
        else
        {
            SlotBtnMgr.setSlotBtnStu(10011, m_bAutoSpin); 

            GlobalResource.TopBar.SetAllBtnsDisable(false);
        }
        
        m_stu = State.WAIT_SPIN_CLICK;
    }

    private void WaitSpinClick()
    {
        // m_bSpinStartClick is set only by onSpinClick after the spin-allowed flag and the money
        // gate checks pass.
        if (m_bSpinStartClick == true)
        {
            m_preStu = m_stu;
            m_stu = State.WAIT_SPIN_ACK;
            trace("█ WaitSpinClick Spin按鈕已點擊 to WaitSpinAck", true);

            SlotBtnMgr.setSlotBtnStu(10000, m_bAutoSpin);

            GlobalResource.TopBar.SetAllBtnsDisable(true);

            // Ignore the button check while spinning, so money updates during the round don't
            // change the button state.
            m_bIgnoreCheckBtn = true;
            _initShow();
            // The reels start a placeholder spin before the request is sent, so they already move
            // while the server reply is pending.
            ReelCtrl.startAllReelFakeSpin();
            JoinSend.Send_SpinReq(m_iTotalBet, 9);
            SndMgr.Play(SndMgr.WHEEL_START, false, 0.5f);
        }
    }

    private void WaitSpinAck()
    {
        if (m_bSpinAck == true)
        {
            m_preStu = m_stu;
            m_stu = State.WAIT;
            trace("█ WaitSpinAck OK", true);

            _updUsrMoney(Dolphin.DolphinClient.Instance.m_userClient.money, true);

            // m_nextStatus and m_mainReelFace were filled by the spin reply before the ack flag
            // was raised.
            int cur_stu = Dolphin_GameData.m_nextStatus;
            _chkHasFakeFever();
            // Picks the reel trigger animation. If the server says Green, or the face fakes a
            // fever row, the row index picks the colour (face row {3,5,7,9,11} of one symbol gives
            // index 1, Blue); otherwise None.
            DolphinSpinReelGroupCtrl.emDolphinFeverTriggerType fakeType =
                cur_stu == (int)iG01_FeverStatus.Green || m_bFakeFever == true ?
                (m_iFakeFeverChkIndex == 0 ? DolphinSpinReelGroupCtrl.emDolphinFeverTriggerType.Green :
                    (m_iFakeFeverChkIndex == 1 ? DolphinSpinReelGroupCtrl.emDolphinFeverTriggerType.Blue :  DolphinSpinReelGroupCtrl.emDolphinFeverTriggerType.Red))
                : DolphinSpinReelGroupCtrl.emDolphinFeverTriggerType.None;           


            int[] arrFaceData = Dolphin_GameData.m_mainReelFace.ToArray();

            // The reels stop on their own onto the real face, playing the chosen trigger on the
            // way.
            ReelCtrl.setFakeSpinAllReelAutoStop(fakeType, arrFaceData);

         
            SndMgr.PlayWheelBGM();

            if (fakeType != DolphinSpinReelGroupCtrl.emDolphinFeverTriggerType.None)
            {
                SndMgr.Play(SndMgr.FEVER_APPEAR, true, 0.5f);
            }

            m_stu = State.DO_STOP;
            trace("___ WaitSpinAck to DO_STOP", true);
            
            // During a fever trigger the button code leaves no stop button, matching onSpinClick,
            // which refuses stop clicks in that case.
            if (cur_stu == (int)iG01_FeverStatus.Green || m_bFakeFever == true)
            {
                SlotBtnMgr.setSlotBtnStu(10000, m_bAutoSpin);
                
            }
            else
            {
                SlotBtnMgr.setSlotBtnStu(10012, m_bAutoSpin);
                
            }
        }
    }

    private void DoStop()
    {
        
        // The click flag is cleared right away, so each stop press asks the reels to stop only
        // once.
        if (m_bSpinStopClick)
        {
            m_bSpinStopClick = false;
            
            // The return value of the direct stop picks which button code is shown next.
            if (ReelCtrl.setAllReelDirectFakeSpinStop() != 0)
            {
                SlotBtnMgr.setSlotBtnStu(10012, m_bAutoSpin); 
                
            }
            else
            {
                SlotBtnMgr.setSlotBtnStu(10000, m_bAutoSpin); 
                
            }
            trace("⊙⊙⊙ DoStop 點擊了即停按鈕 ⊙⊙⊙", true);
            
        }
        // Runs every frame while spinning. It moves on only when all reels report they are
        // finished, whether stopped by hand or on their own.
        if (ReelCtrl.getAllReelIsFinishSpin() == true)
        {
            m_preStu = m_stu;
            m_stu = State.WAIT;
            SlotBtnMgr.setSlotBtnStu(10000, m_bAutoSpin);
            
            // On Green the fever symbol's cells get bubbles and the music switches to the fever
            // jingle; otherwise the main music resumes.
            if (Dolphin_GameData.m_nextStatus == (int)iG01_FeverStatus.Green)
            {
                m_FeverCtrl.gameObject.SetActive(true);
                m_FeverCtrl.m_WheelBubble.SetActive(true); 
                for (int i = 0; i < WHEEL_NUM; i++)
                {
                    if (Dolphin_GameData.m_feverSymbol == Dolphin_GameData.m_mainReelFace[i])
                    {
                        m_FeverCtrl.m_vecWheelBubble[i].gameObject.SetActive(true);
                    }
                }
    
                SndMgr.StopMusic();
                SndMgr.Play(SndMgr.FEVER_GET, false, 0.5f);
            }
            else
            {
                SndMgr.Play(SndMgr.MAIN_BGM, true, 0.5f);
            }
            
            m_stu = State.SEND_SETTLE;
            trace("█ DoStop to SEND_SETTLE", true);
        }
    }

    private void SendSettle()
    {
        m_preStu = m_stu;
        // The state changes before the request is sent, so the settle request goes out only once.
        m_stu = State.WAIT_SETTLE_ACK;
        JoinSend.Send_SettleReq();
        trace("█ SendSettle to WAIT_SETTLE_ACK", true);
    }

    private void WaitSettleAck()
    {
        if (m_bSettleAck == true)
        {
            m_preStu = m_stu;

            // Green goes to the fever round; any other status shows line results first.
            if (Dolphin_GameData.m_nextStatus == (int)iG01_FeverStatus.Green)
            {
                m_stu = State.SHOW_FEVER_START;
                trace("█ WaitSettleAck to SHOW_FEVER_START", true);
            }
            else
            {
                // With a win, all reels are darkened and ShowResultMgr plays each line.
                // onPerLineShow counts up the win, and onLineResultOK ends the step.
                if (Dolphin_GameData.m_totalWin > 0)
                {
                    for (int iReelId = 0, iStop = WHEEL_NUM; iReelId < iStop; iReelId++)
                        ReelCtrl.setReelDarkSymbol(iReelId, true);
                    GlobalResource.ShowResultMgr.showLineResult(Dolphin_GameData.m_mainReelFace, Dolphin_GameData.m_winLines, onLineResultOK, onPerLineShow);
                }
                else
                {
                    // With no win there is nothing to play, so the flag is set directly and
                    // ShowResult goes on in the next frame.
                    m_bLineResultShow = true;
                }

                m_stu = State.SHOW_RESULT;
                trace("█ WaitSettleAck to SHOW_RESULT", true);
            }
        }
    }

    //--------------------------------------------------------------
    //fever 結算
    private void ShowFeverStart()
    {
        trace("█ ShowFeverStart", true);
        m_preStu = m_stu;
        m_stu = State.WAIT;
        // After one second the state becomes CHK_FEVER_END, and then EnterFeverGame is called, so
        // the polling starts on the next frame.
        StartCoroutine(_DelayToNextState(1, State.CHK_FEVER_END, m_FeverCtrl.EnterFeverGame));
    }


    private void ChkFeverEnd()
    {
        // Polled until the fever controller reports it is ending; then the final money is rolled
        // up on the top bar.
        if (m_FeverCtrl.IsEnding == true)
        {
            trace("█ ChkFeverEnd to WAIT_MONEY_ROLLING", true);
            m_preStu = m_stu;
            m_stu = State.WAIT_MONEY_ROLLING;
            // Registers the You Win roll-finish callback again before the money wait.
            GlobalResource.YouWinHnd.m_numAniWin.SetFinishRollingCB(onShowYouWinOK);
			GlobalResource.TopBar.SetMoney( Dolphin.DolphinClient.Instance.m_userClient.money );
        }
    }
  
//--------------------------------------------------------------


    private void ShowResult()
    {
        // Waits until the line result display is finished, or until WaitSettleAck marked it done
        // because there was no win.
        if (m_bLineResultShow == true)
        {
            m_preStu = m_stu;
            m_stu = State.WAIT;
            trace("█ ShowResult", true);
			GlobalResource.TopBar.SetMoney( Dolphin.DolphinClient.Instance.m_userClient.money);
            int c_totalWin = Dolphin_GameData.m_totalWin;
            // Only Normal and Bonus are handled; any other status leaves the machine parked in
            // WAIT.
            switch (Dolphin_GameData.m_nextStatus)
            {
                case  (int)iG01_FeverStatus.Normal:
                    if (c_totalWin > 0)
                    {
                        GlobalResource.ShowResultMgr.showLoopResult(Dolphin_GameData.m_mainReelFace, Dolphin_GameData.m_winLines, onLoopResultOK);
                    }
                    // Both operands are int, so the quotient is truncated before it becomes a
                    // float: a win of 250 on a bet of 100 gives 2, not 2.5.
                    float fMul = c_totalWin / Dolphin_GameData.m_iTotalBet;
                    // A multiplier of 10 or more shows the You Win popup, which plays its own
                    // music and waits for its roll-up to finish.
                    if (fMul >= 10.0f)
                    {
                        GlobalResource.YouWinHnd.showYouWin(c_totalWin);
                        SndMgr.Play(SndMgr.YOU_WIN, true, 0.5f);
                        m_stu = State.SHOW_YOU_WIN;

                        trace("___ ShowResult to SHOW_YOU_WIN", true);
                    }
                    else
                    {
                        _chkAutoPlayWaitLoop();
                    }

                    AudioClip resultSpker;
                    // Picks the result sound by multiplier. At 10 or more it passes null (You Win
                    // already plays), then 5 gives big, 3 gives medium, and any win gives small.
                    // For example, 600 on 100 is 6, so RESULT_BIG.
                    resultSpker = fMul >= 10.0f ? null : (fMul >= 5.0f ? SndMgr.RESULT_BIG : (fMul >= 3.0f ? SndMgr.RESULT_MEDIUM : (c_totalWin > 0 ? SndMgr.RESULT_SMALL : null)));
                    SndMgr.Play(resultSpker, false, 0.5f);
                    
                    break;
                case (int)iG01_FeverStatus.Bonus:
                    m_stu = State.SHOW_INTO_BONUS;
                    trace("___ ShowResult to SHOW_INTO_BONUS", true);
                    break;
            }
        }
    }

    private void ShowIntoBonus()
    {
        m_preStu = m_stu;
        m_stu = State.WAIT;

        // Highlights every grid cell whose face symbol is BONUS. Grid positions index
        // m_mainReelFace directly, so the face must have at least as many entries as the grid.
        List<iG_UIResultSymbolHnd> vecResultSymbol = GlobalResource.ShowResultMgr.m_showResultGridHnd.m_vecResultSymbol;
        for (int iPosId = 0, iStop = vecResultSymbol.Count; iPosId < iStop; iPosId++)
        {
            int symbolId = Dolphin_GameData.m_mainReelFace[iPosId];
            if (symbolId == (int)iG01_JacPotSymbol.BONUS)
            {
                vecResultSymbol[iPosId].show(symbolId, true, true);
            }
        }
        SndMgr.Play(SndMgr.BONUS_GET, true, 0.5f);
        // After a six-second delay the audio is stopped and the scene change starts.
        StartCoroutine(_delayToBonus());
    }

    private void ChgIntoBonus()
    {
        m_preStu = m_stu;
        m_stu = State.WAIT;
        _chgIntoBonus();
    }

    private void ShowYouWin()
    {
        // Waits for the You Win number roll to finish, then pauses one second before the auto-play
        // check.
        if (m_bShowYouWinOK == true)
        {
            m_stu = State.WAIT;
            StartCoroutine(_delayShowYouWin());
        }
    }

    private IEnumerator _delayShowYouWin()
    {
        yield return new WaitForSeconds(1.0f);
        _chkAutoPlayWaitLoop();
    }

    private void WaitLoopCb()
    {
        // Reached only in auto spin with a win; it waits until the looping line display reports
        // done.
        if (m_bLoopResultShow == true)
        {
            trace("█ WaitLoopCb to WAIT_MONEY_ROLLING", true);
            m_preStu = m_stu;
            m_stu = State.WAIT_MONEY_ROLLING;
        }
    }

    private void WaitMoneyRolling()
    {
        // Goes on after the top bar money roll finishes, or at once when there was no win, because
        // then no roll-up runs.
        if (m_bMoneyRolling == true || Dolphin_GameData.m_totalWin == 0)
        {
            m_preStu = m_stu;
            m_stu = State.INIT;
            
            // From here on, money updates use the auto-spin state to decide whether to ignore the
            // button check; SetMoney also refreshes m_bCanSpinNext for the next click.
            m_bIgnoreCheckBtn = m_bAutoSpin;
            GlobalResource.SlotBar.SetMoney(Dolphin.DolphinClient.Instance.m_userClient.money, out m_bCanSpinNext, m_bIgnoreCheckBtn);
        }
    }

    private IEnumerator _delayToEnd()
    {   
        trace("(_delayToEnd)");
        // Half a second pause before the money wait; _chkAutoPlayWaitLoop uses it when it does not
        // wait for the loop display.
        yield return new WaitForSeconds(0.5f);
        m_stu = State.WAIT_MONEY_ROLLING;
        trace("___  to WAIT_MONEY_ROLLING", true);
    }

    private IEnumerator _delayToBonus()
    {
        trace("(_delayToBonus)");
        // Six seconds for the bonus symbol highlight and sound, then all audio stops and
        // CHANGE_INTO_BONUS loads the bonus scene.
        yield return new WaitForSeconds(6.0f);
        SndMgr.StopMusic();
        SndMgr.StopSound();
        m_stu = State.CHANGE_INTO_BONUS;
    }

    public delegate void cbFunc();
    /// <summary>
    /// Sets the state before running the callback, so a callback that sets m_stu itself has the
    /// last word.
    /// </summary>
    private IEnumerator _DelayToNextState(float waitTime, State nextState, cbFunc cb = null)
    {
        yield return new WaitForSeconds(waitTime);
        m_stu = nextState;
        if (cb != null)
        {
            cb();
        }
    }


    /// <summary>
    /// Looks for a row of m_vecChkFever whose five cells all show the same symbol, and records the
    /// row index (and, on Normal, the symbol) for the trigger animation.
    /// </summary>
    private void _chkHasFakeFever()
    {
        int __tablenum=3;
        int __tablenum2=5;
        if(Dolphin_GameData.m_nextStatus== (int)iG01_FeverStatus.Normal)
        {
            int i=0,j;
            int c;
            List<int> vecFace=Dolphin_GameData.m_mainReelFace;
            for(;i<__tablenum;i++)
            {
                // The flag is set to true at the start of each row and cleared on the first
                // mismatch, so it stays true only when a full row matches; after the loop it is
                // false if no row matched.
                m_bFakeFever = true;
                c=vecFace[m_vecChkFever[i][0]];
                for(j=1;j<__tablenum2;j++) 
                {
                    if( vecFace[m_vecChkFever[i][j]]!=c)
                    {   
                        m_bFakeFever=false;
                        break;
                    }
                }
                if(m_bFakeFever)
                {
                    m_iFakeFeverSymbolID=c;
                    m_iFakeFeverChkIndex=i;
                    trace("=== FakeFever === \nm_iFakeFeverSymbolID = " + m_iFakeFeverSymbolID);
                    break;
                }
            }
        }
        // On Green only the row index is updated. If no row matches, the index keeps the value it
        // had from an earlier spin.
        if(Dolphin_GameData.m_nextStatus== (int)iG01_FeverStatus.Green)
        {
            int i=0,j;
            for(;i<__tablenum;i++)
            {
                bool jbFakeFever = true;
                int jtempSymbolId = Dolphin_GameData.m_mainReelFace[ m_vecChkFever[i][0] ];
                for (j = 0; j < __tablenum2; j++)
                {
                    if (Dolphin_GameData.m_mainReelFace[ m_vecChkFever[i][j] ] != jtempSymbolId)
                    {
			            jbFakeFever = false; break;
                    }
                }
                if (jbFakeFever == true)
	            {
		            m_iFakeFeverChkIndex = i; break;
	            }
            }
        }
    }

    private void _chkAutoPlayWaitLoop()
    {
        trace("(_chkAutoPlayWaitLoop)");
        // In auto spin with a win, the round waits for the loop display callback; otherwise it
        // moves to the money wait after a short delay.
        if (m_bAutoSpin == true && Dolphin_GameData.m_totalWin > 0)
        {
            m_stu = State.WAIT_LOOP_CB;
            trace("___ to WAIT_LOOP_CB", true);
        }
        else
        {
            StartCoroutine(_delayToEnd());
        }
    }

    /// <summary>
    /// rightNow sets the top bar value at once instead of rolling it. In both cases the slot bar
    /// money is refreshed and m_bCanSpinNext is recomputed.
    /// </summary>
    private void _updUsrMoney(int money, bool rightNow = false)
    {
        trace("(_updUsrMoney)");
        if (rightNow == true)
        {
            GlobalResource.TopBar.SetMoneyNow(money);
        }
        else
        {
            GlobalResource.TopBar.SetMoney(money);
        }
        GlobalResource.SlotBar.SetMoney(money, out m_bCanSpinNext, m_bIgnoreCheckBtn);
    }

    private void _initFlag()
    {
        trace("(initFlag)初始旗標");
        // m_bFakeFever is cleared every round, so fake-fever detection depends only on the face of
        // the current spin.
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
    }

    /// <summary>
    /// Clears everything the last round left on screen: results, win counter, dark reels, the You
    /// Win popup with its music, the fever overlay and its effect entries, and sounds.
    /// </summary>
    private void _initShow()
    {
        trace("(initShow)");
        GlobalResource.ShowResultMgr.clear();
        GlobalResource.SlotBar.SetWinMoneyNow(0);
        for (int iReelId = 0, iStop = WHEEL_NUM; iReelId < iStop; iReelId++)
        {
            ReelCtrl.setReelDarkSymbol(iReelId, false);
        }
        if (GlobalResource.YouWinHnd.isShow == true)
        {
            GlobalResource.YouWinHnd.clear();
            SndMgr.StopMusic();
            SndMgr.Play(SndMgr.MAIN_BGM, true, 0.5f);
        }

        m_FeverCtrl.Clear();

        int psSize = m_FeverCtrl.m_vecPS.Count;
        for (int i = 0; i < psSize; i++)
            m_FeverCtrl.m_vecPS[i].Stop();

        SndMgr.StopSound();
        // Forces a full garbage collection each time the display is cleared, which is before every
        // spin request and on idle bet changes.
        System.GC.Collect();

    }
    //說明：切換Scene
    private void _chgIntoBonus()
    {
        trace("(===== _chgIntoBonus =====)");
        // Loads the bonus scene by name. The static Dolphin_GameData fields carry the state
        // across, and the instance join flag is lost.
        Application.LoadLevel("Dolphin_BG");
    }

    /// <summary>
    /// Checks the player's money against the theme limits. Money below m_minGate fails; m_maxGate
    /// of 0 means no upper limit, otherwise money at or above it fails. For example, with minGate
    /// 1000, money 999 is refused.
    /// </summary>
    private bool _chkMaxMinGate( bool bShowMsg = true )
    {
        iG01_ThemeSetting theme = Dolphin_GameData.m_ThemeSetting;
        int tmp_Usrmoney = Dolphin.DolphinClient.Instance.m_userClient.money;
        if (tmp_Usrmoney < theme.m_minGate )
        {
            if (bShowMsg == true){   
                SlotBtnMgr.setSlotBtnStu(10000, m_bAutoSpin);
                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg(GameErrorCode.JOINGAME_MONEY_IS_BELOW_MINIMUM), _onMsgBoxEnd, null);
            }
            return false;
        }
        if (theme.m_maxGate > 0 && tmp_Usrmoney >= theme.m_maxGate)
        {
            if (bShowMsg == true){
                SlotBtnMgr.setSlotBtnStu(10000, m_bAutoSpin);
                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg(GameErrorCode.JOINGAME_MONEY_IS_ABOVE_MAXIMUM), _onMsgBoxEnd, null);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs after the limit message is confirmed and gives back the idle button state that the
    /// check replaced.
    /// </summary>
    private void _onMsgBoxEnd()
    {
        SlotBtnMgr.setSlotBtnStu(10011, m_bAutoSpin);
    }
    private void trace(string msg, bool bPrintSame = true)
    {
		// Skips a message only when it repeats the last one and bPrintSame is false. The default
		// true always prints, so only calls that pass false are deduplicated.
		if (m_szBefMsg == msg && bPrintSame == false)
		{
			return;
		}
		DebugConsole.Log(msg, Color.white);
		m_szBefMsg = msg;
    }

    //Call from SlotBar
    public void onSpinClick(int totalbet)
    {
        // The same button both starts and stops a spin: the start is taken only while idle, and
        // the stop only while the reels are spinning.
        if (m_stu == State.WAIT_SPIN_CLICK)
        {
            if (m_bCanSpinNext == false || _chkMaxMinGate() == false)
            {
                return;
            }
            m_iTotalBet = totalbet;
            m_bSpinStartClick = true;
            trace("(回回回 onSpinClick - SPIN 回回回)");
        }

        if (m_stu == State.DO_STOP)
        {
            // Stop clicks are ignored during a real or faked fever trigger, so the trigger
            // animation plays out fully.
            if (m_bFakeFever == false && Dolphin_GameData.m_nextStatus != (int)iG01_FeverStatus.Green)
            {
                m_bSpinStopClick = true;
                trace("(回回回 onSpinClick - STOP 回回回)");
            }
        }
    }

    //Call from SlotBar
    public void onAutoSpinStateChg(bool bInAutoSpin)
    {
        trace("(onAutoSpinStateChg) bInAutoSpin = " + bInAutoSpin);
        m_bAutoSpin = bInAutoSpin;
        GlobalResource.SlotBar.SetAutoSpinBtnActive(bInAutoSpin);

        // Turning auto spin on keeps the screen awake.
        if (bInAutoSpin == true)
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
           
    }

    //Call from TopBar
    public void onBtnHomeClick()
    {
        // Leaves the game, then returns to game selection.
        Dolphin.DolphinClient.Instance.Leave();
        Dolphin.DolphinClient.Instance.OnReturnSelectGame();
    }
    void OnExitThemeCB()
    {
        // Clears the static join flag so the next entry to this scene registers the client again.
        Dolphin_GameData.m_bJoinLobbyComplete=false;
    }
    //Call from other
    public void onNegativeBtnClick()
    {
        SndMgr.Play(SndMgr.BET_SE, false, 0.5f);
        // Bet changes clear the previous round's display only while idle, never mid-round.
        if (m_stu == State.WAIT_SPIN_CLICK)
        {
            _initShow();
        }
    }

    //Call from TopBar
    public void onInfoClick()
    {
        GlobalResource.InfoHnd.show();
    }

    //Call from ShwoResultMgr
    public void onLineResultOK()
    {
        m_bLineResultShow = true;
    }

    //Call from ShwoResultMgr
    public void onPerLineShow(int index)
    {
        int tmpWin = 0;
        for (int iLineId = 0; iLineId <= index; iLineId++)
        {
            tmpWin += Dolphin_GameData.m_winLines[iLineId].m_lineWin;
        }
        GlobalResource.SlotBar.SetWinMoneyNow(tmpWin);
        SndMgr.Play(SndMgr.LINE, false, 0.5f);
    }

    public void onLoopResultOK()
    {
        m_bLoopResultShow = true;
    }

    //Call from YouWinHandle
    public void onShowYouWinOK()
    {
        m_bShowYouWinOK = true;
    }

    //Call from YouWinHandle
    public void onMoneyAniOK()
    {
        m_bMoneyRolling = true;
    }

    //Call From DolphinClient
    public void onReconnectNotify()
    {
        // Both join flags are cleared so the returning join takes the normal-join path, and the
        // client is registered again before waiting for the join once more.
        Dolphin_GameData.m_bJoinLobbyComplete=false;
        m_bJoinLobbyComplete = false;

        ClientNetwork.Instance.RegistGameClient(
		Dolphin.DolphinClient.Instance,
            3206,
		"IG_Dolphin");

        m_stu = State.WAIT_JOIN_COMPLETE;
    }

    //Call From Join _recv
    public void onRecvJoin()
    {
        // Shows the joined balance at once and keeps the top bar locked until the round is
        // initialised.
        _updUsrMoney(Dolphin.DolphinClient.Instance.m_userClient.money, true);
        GlobalResource.TopBar.SetAllBtnsDisable(true);
        Debug.LogWarning("setMoneyOK");

    }

    //Call From Join _recv
    public void onRecvJoinLobbyComplete()
    {
        m_bJoinLobbyComplete = true;
    }
    //Call From Join _recv
    public void onRecvSpinAck()
    {
        m_bSpinAck = true;
    }
    //Call From Join _recv: the bet was not charged, so the spin ends on the face before it with the credit the base has
    public void onRecvChargeFailed()
    {
        // Resets the reels to the stored face and jumps straight to INIT from the current state,
        // skipping stop and settle; init then resets all flags and buttons.
        ReelCtrl.setSymbolReelGroupData(Dolphin_GameData.m_mainReelFace.ToArray());
        m_bIgnoreCheckBtn = m_bAutoSpin;
        _updUsrMoney(Dolphin.DolphinClient.Instance.m_userClient.money, true);
        m_stu = State.INIT;
    }
    //Call From Join _recv
    public void onRecvSpinSettleAck()
    {
        trace("(onRecvSpinSettleAck)");
        m_bSettleAck = true;
    }
    //Call From Join _recv
    public void onRecvFeverSpinAck()
    {
        m_bFeverSpinAck = true;
    }
    //Call From Join _recv
    public void onRecvFeverSettleAck()
    {
        m_bFeverSettleAck = true;
    }

    public void onMoneyChange(int money)
    {
    }

    public void onMoneyAdded(int money, int addMoney)
    {
        // The amount is added right away; the live variant instead waits for the player to confirm
        // a message.
        m_iAddMoney = addMoney;
        _addUsrMoney();
    }
    public void onLiveMoneyAdded(int money, int addMoney)
    {
        m_iAddMoney = addMoney;
        // m_iAddMoney holds the amount until the message-box confirm calls _addUsrMoney.
        TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, "LiveMoneyAdded : " + addMoney, _addUsrMoney, null);

    }

    private void _addUsrMoney()
    {
        GlobalResource.TopBar.AddMoney(m_iAddMoney);
        // Zeroed after use, so a second call without a new amount adds nothing.
        m_iAddMoney = 0;
        GlobalResource.SlotBar.SetMoney(Dolphin.DolphinClient.Instance.m_userClient.money, out m_bCanSpinNext, m_bIgnoreCheckBtn);
    }
}
