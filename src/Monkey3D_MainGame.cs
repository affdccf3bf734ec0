/*
 * Runs the Monkey3D game loop. Start joins either the network or a local server and sends incoming
 * commands to OnCommand. OnCommand compares each command with m_rcBefRecvStu, the last command it
 * accepted. It passes commands that come in order to Monkey3D_Join_Recv and reports some
 * out-of-order ones with a critical message. The join callbacks set flags that Update polls in
 * state 0 before it sets up the UI. After that, Update moves through four state components in a
 * cycle and enables one at a time. Exit, reconnect, timeout and home handlers reset this state or
 * leave the game.
 */
using UnityEngine;
using System.Collections;
using lannelio;

using Monkey3D;

public class Monkey3D_MainGame : MonoBehaviour
{
#region 變數宣告
    /// <summary>
    /// The instance.
    /// </summary>
    static Monkey3D_MainGame m_Instance;
    /// <summary>
    /// State物件參考
    /// </summary>
    public LanraLix_StateWait m_stateWait;
    public LanraLix_StateBetting m_stateBetting;
    public LanraLix_StatePlay m_statePlay;
    public LanraLix_StateResult m_stateResult;
    /// <summary>
    /// GlobalResource.
    /// </summary>
    LanraLix_GlobalResource GlobalResource;
    /// <summary>
    /// 收線狀態
    /// </summary>
    enum RecvCmd
    {
        /// <summary>
        /// NONE has the value 0, so NONE.GetHashCode() gives 0 for onReconnectNotify and
        /// NONE.GetHashCode()-1 gives -1 for OnExitThemeCB.
        /// </summary>
        NONE,
        JOIN_LOBBY_COMPLETE,
        JOIN_ROOM,
        BETTING,
        STOP_BETTING,
        SPIN,
        RESULT,
    }
    /// <summary>
    /// cmd
    /// </summary>
    RecvCmd m_rcBefRecvStu;
    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static Monkey3D_MainGame Instance { get { return m_Instance; } }
    /// <summary>
    /// 狀態
    /// 0 : Non
    /// 1 : state_Wait
    /// 2 : state_Betting
    /// 3 : state_Draw
    /// 4 : state_Result
    /// </summary>
    int m_iStu = -1;
    /// <summary>
    /// Gets the stu.
    /// </summary>
    /// <value>The stu.</value>
    public int stu { get { return m_iStu; } }
    /// <summary>
    /// Set when BET_ACK arrives, or when GAME_STOP_BETTING comes straight after JOIN_ROOM. Cleared
    /// on each accepted GAME_BETTING. A GAME_DRAWING that follows STOP_BETTING is accepted only
    /// while this is true.
    /// </summary>
    bool m_bRecvBetAck;
    /// <summary>
    /// Limits the state-error dialog to one showing. Only OnExitThemeCB clears it.
    /// </summary>
    bool m_bStateErr;
    /// <summary>
    /// Set by onJoinRoom. Together with Monkey3D_GameData.m_bJoinLobbyComplete, it lets
    /// _waitJoinRoom move Update out of state 0.
    /// </summary>
    bool m_bJoinRoom;
#endregion

#region Function
    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // The static Instance points at the object that ran Awake most recently. The null checks
        // below only log, and execution continues.
        m_Instance = this;

        if (m_stateWait == null)
        {
            Debug.LogError("請將Mk3D_StateWait拖進來");
        }
        if (m_stateBetting == null)
        {
            Debug.LogError("請將Mk3D_StateBetting拖進來");
        }
        if (m_statePlay == null)
        {
            Debug.LogError("請將Mk3D_StatePlay拖進來");
        }
        if (m_stateResult == null)
        {
            Debug.LogError("請將Mk3D_StateResult拖進來");
        }
    }
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // The lobby and room acknowledgement callbacks are bound before either join path below
        // starts.
        _setCbFunc();
        // In local mode, commands come through iG_cmdSender, a local user client replaces the user
        // client, and the local server is joined after a one-second coroutine.
        if(iG_cmdSender.Instance.isLocalMode)
        {
            iG_cmdSender.Instance.setRecvFunc(OnCommand);
            Monkey3D_Client.Instance.m_userClient = new iG_LocalUserClient();
            m_bJoinRoom = false;
            StartCoroutine(_delayToJoinLocal());
        }
        else
        {
            // The client registers with the network only if the lobby was not already joined. In
            // every network case, the command delegate is rebound to OnCommand.
            if (!Monkey3D_GameData.m_bJoinLobbyComplete)
            {
                ClientNetwork.Instance.RegistGameClient(Monkey3D_Client.Instance, 3807, "IG_Monkey3D");
                m_bJoinRoom = false;
            }
            Monkey3D_Client.Instance.dgOnCommand = OnCommand;
        }
        GlobalResource = LanraLix_GlobalResource.Instance;
        GlobalResource.TopBar.SetAllBtnsDisable( true);
        GlobalResource.TopBar.SetHomeBtnClickedCB( onBtnHomeClick);
        GlobalResource.TopBar.SetInfoBtnClickedCB( onInfoClick);
        GlobalResource.TimeOutChk.init(150, _OnServerTimeout);
        Monkey3D_Client.Instance.m_dgExitThemeCB = OnExitThemeCB;
        // m_iStu stays at -1 until this line, and no Update case handles -1. The value 0 starts
        // polling for the room join.
        m_iStu = 0;
    }
    void Update()
    {
        // Each case polls the m_sStu of the state component that is currently enabled. When that
        // component reports its next state, Update disables it, enables the next one and advances
        // m_iStu. The order is 1, 2, 3, 4, and from 4 the cycle returns to 1 or goes straight to
        // 2.
        switch(m_iStu)
        {
            case 0:
                _waitJoinRoom();
                break;
            case 1:
                if(m_stateWait.m_sStu == LanraLix_StateWait.State.NEXT_STATE)
                {
                    m_stateWait.enabled = false;
                    m_stateBetting.enabled = true;
                    m_iStu = 2;
                }
                break;
            case 2:
                if(m_stateBetting.m_sStu == LanraLix_StateBetting.State.NEXT_STATE)
                {
                    m_stateBetting.enabled = false;
                    m_statePlay.enabled = true;
                    m_iStu = 3;
                }
                break;
            case 3:
                if(m_statePlay.m_sStu == LanraLix_StatePlay.State.NEXT_STATE)
                {
                    m_statePlay.enabled = false;
                    m_stateResult.enabled = true;
                    m_iStu = 4;
                }
                break;
            case 4:
                // m_sStu can hold only one of the two values checked here, so at most one of the
                // two branches runs.
                if(m_stateResult.m_sStu == LanraLix_StateResult.State.NEXT_STATE_WAIT)
                {
                    m_stateResult.enabled = false;
                    m_stateWait.enabled = true;
                    m_iStu = 1;
                }
                if(m_stateResult.m_sStu == LanraLix_StateResult.State.NEXT_STATE_BETTING)
                {
                    m_stateResult.enabled = false;
                    m_stateBetting.enabled = true;
                    m_iStu = 2;
                }
                break;
        }
    }
    /// <summary>
    /// Raises the enable event.
    /// </summary>
    void OnEnable()
    {
        // These delegates are assigned with =, which replaces any handler bound before. OnDisable
        // removes them with -=.
        Monkey3D_Client.Instance.dgOnMoneyAdded = onMoneyAdded;
        Monkey3D_Client.Instance.dgOnLiveMoneyAdded = onLiveMoneyAdded;
        Monkey3D_Client.Instance.dgOnReconnectNotify = onReconnectNotify;
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    void OnDisable()
    {
        Monkey3D_Client.Instance.dgOnMoneyAdded -= onMoneyAdded;
        Monkey3D_Client.Instance.dgOnLiveMoneyAdded -=  onLiveMoneyAdded;
        Monkey3D_Client.Instance.dgOnReconnectNotify -=  onReconnectNotify;

        if (GlobalResource.SndMgr != null)
        {
            GlobalResource.SndMgr.StopSound();
            GlobalResource.SndMgr.StopMusic();
            DebugConsole.LogWarning("(OnDisable) stopSound&Music");
        }
    }
    /// <summary>
    /// Joins the local server.
    /// </summary>
    IEnumerator _delayToJoinLocal()
    {
        yield return new WaitForSeconds(1.0f);
        Monkey3D_LocalSever.Instance.JoinLocalServer();
    }
    /// <summary>
    /// Runs every frame in state 0. The static lobby flag keeps its value across instances of this
    /// component, but m_bJoinRoom does not.
    /// </summary>
    void _waitJoinRoom()
    {
        if(Monkey3D_GameData.m_bJoinLobbyComplete && m_bJoinRoom)
        {
            // m_iStu changes to 1 first, so this setup runs once for each join.
            m_iStu = 1;
            GlobalResource.BackgroundHnd.play(false);
            GlobalResource.BetPanelMgr.m_txtRoomID.text = Monkey3D_GameData.m_iRoomID.ToString();
            GlobalResource.BetPanelMgr.m_txtMachineID.text = Monkey3D_GameData.m_iMachineID.ToString();

            // Plays the last clip in BGM_NORMAL. An empty list gives index -1 and throws.
            GlobalResource.SndMgr.PlayBGM( GlobalResource.SndMgr.BGM_NORMAL.Count -1 );
            GlobalResource.m_goWaitNextRound.SetActive( true );
            GlobalResource.BetPanelMgr.m_panelBlackScr.gameObject.SetActive( true );
            iG_RatioCtrl.Instance.Ratio = Monkey3D_GameData.m_ThemeSetting.m_iMoneyRatio;
            iG04_ThemeInfo theme = Monkey3D_GameData.m_ThemeSetting;
            // The bet unit comes from the smaller of the main and baccarat minimum bets. It is 1
            // below 10, 10 below 100, and 100 otherwise. For example, main 50 and baccarat 200
            // give a minimum of 50 and a unit of 10.
            int min = (theme.m_iMainMinBet <= theme.m_iBaccaratMinBet) ? (theme.m_iMainMinBet) : (theme.m_iBaccaratMinBet);
            GlobalResource.BetPanelMgr.m_betBarMgr.BetUnit = (min < 10) ? (1) : ( (min < 100) ?(10):(100) );
            // In local mode the top bar money is not set here, but the slot bar below still
            // receives the user client's money.
            if(!iG_cmdSender.Instance.isLocalMode)
            {
                GlobalResource.TopBar.SetMoneyNow(Monkey3D_Client.Instance.m_userClient.money);
            }
            GlobalResource.TopBar.SetAllBtnsDisable( false);

            IG_SlotBar point = GlobalResource.SlotBar;
            // The slot bar gets a single bet level with its spin, auto-spin, take and start
            // buttons off. The bet total is reset before the wait state is enabled.
            point.SetBetLevel(new int[]{1});
            bool moneyResult;
            point.SetMoney( Monkey3D_Client.Instance.m_userClient.money, out moneyResult, false);
            point.SetSpinBtnActive(false);
            point.SetAutoSpinBtnActive(false);
            point.SetTakeBtnActive(false);
            point.SetStartBtnActive(false);
            point.SetPositiveNegativeBtnsDisable( true);
            GlobalResource.BetPanelMgr.m_betBarMgr.totalBet = 0;
            m_stateWait.enabled = true;

            Monkey3D_Client.Instance.SetLoadingBarReady();
        }
    }
    /// <summary>
    /// Raises the command event.
    /// </summary>
    /// <param name="command">Command.</param>
    public void OnCommand(Bralefen.Common.Command command)
    {
        // The usual accepted order is NONE, JOIN_LOBBY_COMPLETE, JOIN_ROOM, BETTING, STOP_BETTING,
        // SPIN, RESULT, and then BETTING again. Commands that do not fit are dropped, and some of
        // them are also reported through _showStateErr.
        switch ((uint)command.type)
        {
            //加入大廳成功Ack
            case (uint)Monkey3D_Common.CommandID.JOIN_LOBBY_COMPLETE:
                // After the first JOIN_LOBBY_COMPLETE, repeats are ignored until the state is
                // reset to NONE.
                if (m_rcBefRecvStu == RecvCmd.NONE)
                {
                    m_rcBefRecvStu = RecvCmd.JOIN_LOBBY_COMPLETE;
                    Monkey3D_Join_Recv.Instance.Recv_JoinLobbyComplete(command);
                }
                break;
            //加入房間成功
            case (uint)Monkey3D_Common.CommandID.JOIN_ROOM_ACK:
                if (m_rcBefRecvStu == RecvCmd.JOIN_LOBBY_COMPLETE)
                {
                    m_rcBefRecvStu = RecvCmd.JOIN_ROOM;
                    Monkey3D_Join_Recv.Instance.Recv_JoinRoomAck(command);
                }
                break;
            //開始下注
            case (uint)Monkey3D_Common.CommandID.GAME_BETTING:
                // && binds tighter than ||, so betting is accepted after JOIN_ROOM, after RESULT
                // while m_iStu is 1, or whenever m_iStu is 4, whatever the previous command was.
                if (m_rcBefRecvStu == RecvCmd.JOIN_ROOM || (m_rcBefRecvStu == RecvCmd.RESULT && m_iStu == 1 || m_iStu == 4))
                {
                    m_rcBefRecvStu = RecvCmd.BETTING;
                    m_bRecvBetAck = false;
                    Monkey3D_Join_Recv.Instance.Recv_GameBetting(command);
                }
                break;
            //下注命令Ack
            case (uint)Monkey3D_Common.CommandID.BET_ACK:
                // BET_ACK does not change m_rcBefRecvStu, so several acknowledgements can be
                // accepted during betting and after stop-betting.
                if (m_rcBefRecvStu == RecvCmd.BETTING || m_rcBefRecvStu == RecvCmd.STOP_BETTING)
                {
                    m_bRecvBetAck = true;
                    Monkey3D_Join_Recv.Instance.Recv_BetAck(command);
                }
                break;
            //停止下注
            case (uint)Monkey3D_Common.CommandID.GAME_STOP_BETTING:
                if (m_rcBefRecvStu == RecvCmd.BETTING || m_rcBefRecvStu == RecvCmd.JOIN_ROOM)
                {
                    // A player who joins just as betting stops has placed no bet, so the ack flag
                    // is set here to let the next GAME_DRAWING through.
                    if (m_rcBefRecvStu == RecvCmd.JOIN_ROOM)
                    {
                        m_bRecvBetAck = true;
                    }
                    m_rcBefRecvStu = RecvCmd.STOP_BETTING;
                    Monkey3D_Join_Recv.Instance.Recv_StopBetting(command);
                }
                else if( m_rcBefRecvStu != RecvCmd.JOIN_ROOM &&
                         m_rcBefRecvStu != RecvCmd.RESULT)
                {
                   // A stop-betting that follows RESULT is dropped without a report. Other
                   // out-of-order cases are reported.
                   _showStateErr(m_rcBefRecvStu, "GAME_STOP_BETTING");
                }
                break;
            //開獎
            case (uint)Monkey3D_Common.CommandID.GAME_DRAWING:
                // Drawing is accepted after STOP_BETTING once the bet ack has arrived, at any time
                // while m_bWaitNextRound is set, or straight after JOIN_ROOM. After RESULT it is
                // dropped without a report.
                if (m_rcBefRecvStu == RecvCmd.STOP_BETTING && m_bRecvBetAck ||
                    Monkey3D_GameData.m_bWaitNextRound ||
                    m_rcBefRecvStu == RecvCmd.JOIN_ROOM)
                {
                    m_rcBefRecvStu = RecvCmd.SPIN;
                    Monkey3D_Join_Recv.Instance.Recv_Drawing(command);
                }
                else if( m_rcBefRecvStu != RecvCmd.RESULT)
                {
                   _showStateErr(m_rcBefRecvStu, "GAME_DRAWING");
                }
                break;
            //開獎結果
            case (uint)Monkey3D_Common.CommandID.GAME_RESULTING:
                // The result is accepted only after SPIN. After JOIN_ROOM or RESULT it is dropped
                // without a report.
                if (m_rcBefRecvStu == RecvCmd.SPIN)
                {
                    m_rcBefRecvStu = RecvCmd.RESULT;
                    Monkey3D_Join_Recv.Instance.Recv_Resulting(command);
                }
                else if( m_rcBefRecvStu != RecvCmd.JOIN_ROOM &&
                         m_rcBefRecvStu != RecvCmd.RESULT)
                {
                   _showStateErr(m_rcBefRecvStu, "GAME_RESULTING");
                }
                break;
        }
    }
    /// <summary>
    /// recv error message.
    /// </summary>
    void _showStateErr(RecvCmd stateID, string recvType)
    {
        // The log is sent to the server on every error. The timeout check is stopped and the
        // dialog shown only for the first error. Confirming the dialog returns to game selection.
        string head = "*** Recv state err!(" + recvType + "), pre:";
        string timeLog = Monkey3D_GameData.getTimeLogMsg();
        Monkey3D_Join_Send.Instance.Send_Client_Log(head + "(" + stateID + ")" + timeLog);
        if(!m_bStateErr)
        {
            m_bStateErr = true;
            GlobalResource.TimeOutChk.Stop();
            TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
                                                  TopViewModel.MessageUI_BtnType.OnlyConfirm, 
                                                  lannelio.GameErrorCode.instance.GetMsg(200)+"(200)",
                                                  Monkey3D_Client.Instance.OnReturnSelectGame);
        }
    }
    /// <summary>
    /// Callback handlers
    /// </summary>
    void _setCbFunc()
    {
        // Both callbacks only set the flags that _waitJoinRoom polls.
        Monkey3D_Join_Recv.Instance.dgJoinLobbyComplete = onJoinLobbyComplete;
        Monkey3D_Join_Recv.Instance.dgJoinRoomAck = onJoinRoom;
    }
    /// <summary>
    /// Ons the btn home click.
    /// </summary>
    public void onBtnHomeClick()
    {
        Monkey3D_Client.Instance.Leave();
        Monkey3D_Client.Instance.OnReturnSelectGame();
    }
    /// <summary>
    /// OnExitThemeCB
    /// </summary>
    void OnExitThemeCB()
    {
        // m_iStu becomes -1, which Update ignores, so the state cycle stops. The lobby flag,
        // command state and all receive flags are cleared.
        Monkey3D_GameData.m_bJoinLobbyComplete = false;
        m_iStu = RecvCmd.NONE.GetHashCode()-1;
        m_rcBefRecvStu = RecvCmd.NONE;
        m_bRecvBetAck = false;
        m_bStateErr = false;
        m_bJoinRoom = false;
    }
    /// <summary>
    /// Ons the info click.
    /// </summary>
    public void onInfoClick()
    {
        // Opens the info panel if it is hidden and clears it otherwise. The button sound plays in
        // both cases.
        if(GlobalResource.InfoHnd.m_goInfo.activeInHierarchy == false)
        {
            GlobalResource.InfoHnd.show();
        }
        else
        {
            GlobalResource.InfoHnd.clear();
        }
        GlobalResource.SndMgr.Play(GlobalResource.SndMgr.NOR_SE_BTN);
    }
    /// <summary>
    /// Callbacks the on join lobby complete.
    /// </summary>
    public void onJoinLobbyComplete()
    {
        Monkey3D_GameData.m_bJoinLobbyComplete = true;
    }

    public void onJoinRoom()
    {
        m_bJoinRoom = true;
    }
    void _OnServerTimeout(float waitTime)
    {
        GlobalResource.TimeOutChk.Stop();
        // Shows the idle-closed error text with its code and the wait time. Confirming the message
        // runs _CloseGame, which goes through the same leave-and-return steps as the home button.
        uint st = (uint)lannelio.GameErrorCode.CLIENT_IDLE_TOO_LONG_CLOSED;
        string msg = lannelio.GameErrorCode.instance.GetMsg(st)+ "\n(" + st + ") - TimeOut " + waitTime;
        TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
                                              TopViewModel.MessageUI_BtnType.OnlyConfirm, 
                                              msg,
                                              _CloseGame);
    }
    void _CloseGame()
    {
        onBtnHomeClick();
    }
    public void onReconnectNotify()
    {
        // Registers with the network again and sets m_iStu to 0, so Update polls for the room join
        // again. Unlike OnExitThemeCB, this does not reset m_bRecvBetAck or m_bStateErr.
        Monkey3D_GameData.m_bJoinLobbyComplete = false;
        ClientNetwork.Instance.RegistGameClient(Monkey3D_Client.Instance, 3807, "IG_Monkey3D");
        m_bJoinRoom = false;
        m_rcBefRecvStu = RecvCmd.NONE;
        m_iStu = RecvCmd.NONE.GetHashCode();
    }
    /// <summary>
    /// Both money handlers ignore the total and add only the change to the top bar.
    /// </summary>
    public void onMoneyAdded(int money, int addMoney)
    {
        GlobalResource.TopBar.AddMoney(addMoney);
    }
    public void onLiveMoneyAdded(int money, int addMoney)
    {
        GlobalResource.TopBar.AddMoney(addMoney);
    }
#endregion
}
