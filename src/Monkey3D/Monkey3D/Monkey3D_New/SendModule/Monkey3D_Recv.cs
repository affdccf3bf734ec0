/*
 * Handles the game's incoming server messages, reading each payload into the static
 * Monkey3D_GameData and firing the matching delegate for the UI. Handlers check the round number
 * with _chkRoundNo and look at Monkey3D_MainGame's state to choose between playing a phase,
 * showing a missed-bet notice, or marking m_bWaitNextRound and sending a client log. When a phase
 * is not going to be shown, the handler sends the drawing or resulting ack itself so the server
 * can move on. The shared flags m_bWaitNextRound and m_bRecvBetErr carry what happened to the
 * round from one handler to the next.
 */
using UnityEngine;

public class Monkey3D_Join_Recv {
    public delegate void dgCallback();
    public delegate void dgBetCb(bool bSucess, bool bReBet, bool bGsNotRecvBet);

    public dgCallback dgJoinLobbyComplete;
    public dgCallback dgJoinRoomAck;
    public dgCallback dgBetting;
    public dgCallback dgStopBetting;
    public dgCallback dgDrawing;
    public dgCallback dgResulting;
    public dgCallback dgSkipToDrawing;
    public dgCallback dgNotRecvBetting;
    public dgBetCb dgBetAck;

    #region Singleton
    public Monkey3D_Join_Recv() {
    }
    static Monkey3D_Join_Recv m_Instance = new Monkey3D_Join_Recv();
    public static Monkey3D_Join_Recv Instance { get { return m_Instance; } }
    #endregion

    /// <summary>
    /// A nonzero result stops here and nothing is read or sent after it.
    /// </summary>
    public void Recv_JoinLobbyComplete(Bralefen.Common.Command data) {
        int iResult = data.ReadInt32();
        if(iResult == 0) {
            Monkey3D_GameData.m_ThemeSetting = data.ReadObject<iG04_ThemeInfo>();
            if(dgJoinLobbyComplete != null)
                dgJoinLobbyComplete();
            trace("█ Recv_JOIN_LOBBY_COMPLETE -- " + Monkey3D_GameData.m_ThemeSetting.toString());
            // init must run before Send_Join_Room so that iG_cmdSender has its send functions set
            // when the request goes out.
            Monkey3D_Join_Send.Instance.init();
            Monkey3D_Join_Send.Instance.Send_Join_Room();
        }
    }

    public void Recv_JoinRoomAck(Bralefen.Common.Command data) {
        // A nonzero code is turned into its EM_PLAYER_JOINROOM_ERROR name and shown in a confirm
        // dialog that returns to game selection.
        int iResult = data.ReadInt8();
        trace("█ Recv_JOIN_ROOM_ACK = " + iResult);
        if(iResult == 0) {
            Monkey3D_GameData.m_uiRoundNo = data.ReadUint32();
            Monkey3D_GameData.m_iRoomID = data.ReadInt32();
            Monkey3D_GameData.m_iMachineID = data.ReadInt32();
            Monkey3D_GameData.m_cBackGround = data.ReadInt8();
            Monkey3D_GameData.m_cBackMusic = data.ReadInt8();
            Monkey3D_GameData.m_vecHistoryItem = data.ReadVector<iG04_HistoryItem>();
            Monkey3D_GameData.m_vecOddsList = data.ReadVector<int>();
            if(dgJoinRoomAck != null)
                dgJoinRoomAck();
            string szHistory = _historyToString();
            trace("局號 = " + Monkey3D_GameData.m_uiRoundNo +
                "\n房間ID = " + Monkey3D_GameData.m_iRoomID +
                "\n機台ID = " + Monkey3D_GameData.m_iMachineID +
                "\n背景ID = " + Monkey3D_GameData.m_cBackGround +
                "\n背景音樂ID = " + Monkey3D_GameData.m_cBackMusic +
                "\n歷史記錄 = " + szHistory +
                "\n主遊戲的odds = " + iG_ArrayToString.toString(Monkey3D_GameData.m_vecOddsList), false);
        } else {
            TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm,
                System.Enum.GetName(typeof(Monkey3D_Protocol.EM_PLAYER_JOINROOM_ERROR), iResult),
                new TopViewModel.TopMenuEventDelegate(Monkey3D.Monkey3D_Client.Instance.OnReturnSelectGame), null, 0, null);
        }
    }

    public void Recv_GameBetting(Bralefen.Common.Command data) {
        // Betting is only taken up from WAIT or SETTLE, and both of those states also clear the
        // bet-error flag for the new round. Any other state, such as PLAY, marks the client as
        // waiting for the next round.
        switch(Monkey3D_MainGame.Instance.stu) {
            case (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_WAIT:
                Monkey3D_GameData.m_bWaitNextRound = false;
                Monkey3D_GameData.m_bRecvBetErr = false;
                break;
            case (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_SETTLE:
                Monkey3D_GameData.m_bWaitNextRound = false;
                Monkey3D_GameData.m_bRecvBetErr = false;
                break;
            default:
                Monkey3D_GameData.m_bWaitNextRound = true;
                break;
        }
        if(Monkey3D_GameData.m_bWaitNextRound) {
            _sendLogMsg("Recv_GAME_BETTING but waitNextRound");
            // While waiting, an empty bet with total 0 and state 1 is sent, which Send_Bet labels
            // as a final bet. The method returns without reading the payload, so the stored round
            // number is not updated.
            Monkey3D_Join_Send.Instance.Send_Bet(new iG04_BetInfo(), 0, 1);
            return;
        }
        Monkey3D_GameData.m_uiRoundNo = data.ReadUint32();
        Monkey3D_GameData.m_vecHistoryItem = data.ReadVector<iG04_HistoryItem>();
        Monkey3D_GameData.m_vecOddsList = data.ReadVector<int>();
        Monkey3D_GameData.setRandomSeed(data.ReadInt32());
        if(dgBetting != null)
            dgBetting();
        string szHistory = _historyToString();
        trace("█ Recv_GAME_BETTING 開始押注\n局號 = " + Monkey3D_GameData.m_uiRoundNo +
            "\n歷史記錄 = " + szHistory +
            "\n主遊戲的odds = " + iG_ArrayToString.toString(Monkey3D_GameData.m_vecOddsList) +
            "\n視效表現同步亂數 = " + Monkey3D_GameData.m_iRandomSeed);
    }

    public void Recv_BetAck(Bralefen.Common.Command data) {
        uint uiRoundNo = data.ReadUint32();
        if(!_chkRoundNo(uiRoundNo, "MONKEY3D_G2U_BET_ACK"))
            return;
        // Once a bet has failed with an unlisted result, later acks are dropped until
        // Recv_GameBetting clears the flag in WAIT or SETTLE.
        if(Monkey3D_GameData.m_bRecvBetErr)
            return;
        int iBetResult = data.ReadUint8();
        Monkey3D_GameData.m_betInfo = data.ReadObject<iG04_BetInfo>();
        Monkey3D_GameData.m_iTotalBet = data.ReadInt32();
        Monkey3D_GameData.m_cBetState = data.ReadInt8();
        bool bSucess = false;
        bool bReBet = false;
        bool bGsNotRecvBet = false;
        // NO_BET asks for a re-bet and NO_RECIEVE_BET reports that the bet was not received. Any
        // other failure, such as NOMONEY, leaves all three flags false and sets m_bRecvBetErr.
        switch(iBetResult) {
            case (int)Monkey3D_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_SUCCESS:
                bSucess = true;
                break;
            case (int)Monkey3D_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_NO_BET:
                bReBet = true;
                break;
            case (int)Monkey3D_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_NO_RECIEVE_BET:
                bGsNotRecvBet = true;
                break;
            default:
                Monkey3D_GameData.m_bRecvBetErr = true;
                break;
        }
        if(dgBetAck != null)
            dgBetAck(bSucess, bReBet, bGsNotRecvBet);
        if(Monkey3D_MainGame.Instance.stu == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_WAIT && dgNotRecvBetting != null)
            dgNotRecvBetting();
        trace("█ MONKEY3D_G2U_BET_ACK 押注結果\n局號 = " + Monkey3D_GameData.m_uiRoundNo +
            "\n下注結果 = " + iBetResult +
            "\n押注情形 = " + Monkey3D_GameData.m_betInfo.toString() +
            "\n總押注 = " + Monkey3D_GameData.m_iTotalBet +
            "\n押注時機 = " + Monkey3D_GameData.m_cBetState);
    }

    /// <summary>
    /// BETTING ends betting normally. WAIT without the waiting flag fires betting and then
    /// skip-to-drawing, so the spin can still be shown. WAIT with the flag shows the missed-bet
    /// notice. Any other state logs to the server and marks the client as waiting.
    /// </summary>
    public void Recv_StopBetting(Bralefen.Common.Command data) {
        uint uiRoundNo = data.ReadUint32();
        if(!_chkRoundNo(uiRoundNo, "MONKEY3D_G2U_GAME_STOP_BETTING"))
            return;
        int iState = Monkey3D_MainGame.Instance.stu;
        if(iState == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_BETTING) {
            if(dgStopBetting != null)
                dgStopBetting();
        } else if(iState == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_WAIT && !Monkey3D_GameData.m_bWaitNextRound) {
            _sendLogMsg("No bet state to show Spin");
            if(dgBetting != null)
                dgBetting();
            if(dgSkipToDrawing != null)
                dgSkipToDrawing();
        } else if(iState == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_WAIT) {
            if(dgNotRecvBetting != null)
                dgNotRecvBetting();
        } else {
            Monkey3D_Join_Send.Instance.Send_Client_Log("Recv_GAME_STOP_BETTING , " + Monkey3D_MainGame.Instance.stu);
            Monkey3D_GameData.m_bWaitNextRound = true;
        }
        trace("█ MONKEY3D_G2U_GAME_STOP_BETTING 停止押注");
    }

    public void Recv_Drawing(Bralefen.Common.Command data) {
        // The whole payload is read before the round check, so a mismatch still consumes every
        // field.
        uint uiRoundNo = data.ReadUint32();
        iG04_PrizeInfo prizeInfo = data.ReadObject<iG04_PrizeInfo>();
        int iRandomSeed = data.ReadInt32();
        int iBackGround = data.ReadInt8();
        int iBackMusic = data.ReadInt8();
        if(!_chkRoundNo(uiRoundNo, "MONKEY3D_G2U_GAME_DRAWING")) {
            Monkey3D_GameData.m_cBackGround = iBackGround;
            Monkey3D_GameData.m_iRandomSeed = iBackMusic;
            // Even when the round does not match, the drawing ack is still sent so the server does
            // not stall.
            Monkey3D_Join_Send.Instance.Send_Drawing_Ack();
            return;
        }
        Monkey3D_GameData.m_prizeInfo = prizeInfo;
        Monkey3D_GameData.setRandomSeed(iRandomSeed);
        Monkey3D_GameData.setBackGround(iBackGround);
        Monkey3D_GameData.setBackMusic(iBackMusic);
        int iState = Monkey3D_MainGame.Instance.stu;
        // Drawing is shown in BETTING, or in WAIT when the client is waiting for the next round.
        // On that path no ack is sent here.
        if(iState == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_BETTING ||
            (iState == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_WAIT && Monkey3D_GameData.m_bWaitNextRound)) {
            if(dgDrawing != null)
                dgDrawing();
        } else {
            if(iState == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_WAIT) {
                if(dgNotRecvBetting != null)
                    dgNotRecvBetting();
            } else {
                Monkey3D_Join_Send.Instance.Send_Client_Log("Recv_GAME_DRAWING, " + Monkey3D_MainGame.Instance.stu);
                Monkey3D_GameData.m_bWaitNextRound = true;
            }
            // When drawing is not shown, the ack goes out immediately; the local server answers it
            // with a resulting message.
            Monkey3D_Join_Send.Instance.Send_Drawing_Ack();
        }
        trace("█ MONKEY3D_G2U_GAME_DRAWING 開獎(開始跑燈)\n局號 = " + Monkey3D_GameData.m_uiRoundNo +
            "\n開獎資訊 = " + Monkey3D_GameData.m_prizeInfo.toString() +
            "\n視效表現同步亂數 = " + Monkey3D_GameData.m_iRandomSeed +
            "\n背景ID = " + Monkey3D_GameData.m_cBackGround +
            "\n背景音樂ID = " + Monkey3D_GameData.m_cBackMusic);
    }

    public void Recv_Resulting(Bralefen.Common.Command data) {
        uint uiRoundNo = data.ReadUint32();
        if(!_chkRoundNo(uiRoundNo, "MONKEY3D_G2U_GAME_RESULTING"))
            return;
        Monkey3D_GameData.m_iTotalWin = data.ReadInt32();
        Monkey3D_GameData.m_iMainWin = data.ReadInt32();
        Monkey3D_GameData.m_iBaccaratWin = data.ReadInt32();
        Monkey3D_GameData.m_iBonusWin = data.ReadInt32();
        int iState = Monkey3D_MainGame.Instance.stu;
        // Only PLAY shows the result normally. In BETTING, dgResulting is still fired, but the
        // client is then marked as waiting and the ack is sent right away.
        if(iState == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_PLAY) {
            if(dgResulting != null)
                dgResulting();
        } else {
            if(iState == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_WAIT) {
                if(dgNotRecvBetting != null)
                    dgNotRecvBetting();
            } else {
                if(iState == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_BETTING && dgResulting != null)
                    dgResulting();
                Monkey3D_Join_Send.Instance.Send_Client_Log("Recv_GAME_RESULTING, " + Monkey3D_MainGame.Instance.stu);
                Monkey3D_GameData.m_bWaitNextRound = true;
            }
            // With the local server, this ack triggers the next betting message.
            Monkey3D_Join_Send.Instance.Send_Resulting_Ack();
        }
        trace("█ MONKEY3D_G2U_GAME_RESULTING 得獎結果(結算)\n局號 = " + Monkey3D_GameData.m_uiRoundNo +
            "\n總贏分 = " + Monkey3D_GameData.m_iTotalWin +
            "\n主遊戲贏分 = " + Monkey3D_GameData.m_iMainWin +
            "\n百家樂贏分 = " + Monkey3D_GameData.m_iBaccaratWin +
            "\n彩金贏分 = " + Monkey3D_GameData.m_iBonusWin);
    }

    #region privates
    /// <summary>
    /// Joins the entries' toString output with ", ". For example, three items give "a, b, c", and
    /// an empty history gives an empty string.
    /// </summary>
    string _historyToString() {
        string szHistory = string.Empty;
        for(int i = 0, count = Monkey3D_GameData.m_vecHistoryItem.Count; i < count; i++) {
            szHistory += Monkey3D_GameData.m_vecHistoryItem[i].toString();
            if(i < count - 1)
                szHistory += ", ";
        }
        return szHistory;
    }

    /// <summary>
    /// A mismatch is always logged locally. It is sent to the server only when m_iRoundNoErr
    /// differs from the current round, and the method then returns false so the caller drops the
    /// message.
    /// </summary>
    bool _chkRoundNo(uint recvRoundNo, string recvType) {
        uint nowRoundNo = Monkey3D_GameData.m_uiRoundNo;
        if(nowRoundNo != recvRoundNo) {
            trace("██ " + recvType + " uiRoundNo ErrrecvRoundNo = " + recvRoundNo + " now uiRoundNo = " + nowRoundNo, true, DebugConsole.MessageType.WARNING);
            if(Monkey3D_GameData.m_iRoundNoErr != nowRoundNo) {
                _sendLogMsg("RoundNo Err! nowNo = " + nowRoundNo + ", recvNo = " + recvRoundNo + ", state = " +
                    System.Enum.GetName(typeof(Monkey3D_Protocol.EM_GAME_STATE), Monkey3D_MainGame.Instance.stu));
            }
            return false;
        }
        return true;
    }

    void _sendLogMsg(string sz) {
        Monkey3D_Join_Send.Instance.Send_Client_Log(sz);
    }

    /// <summary>
    /// When bShowTime is true, the current local time is put in front of the message.
    /// </summary>
    void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.INPUT) {
        string szLog = (bShowTime ? System.DateTime.Now + " " : string.Empty) + msg;
        DebugConsole.Log(szLog, msgType);
    }
    #endregion
}
