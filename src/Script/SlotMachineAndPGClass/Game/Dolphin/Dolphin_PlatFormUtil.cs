/*
 * Builds the client's outgoing Dolphin requests in Dolphin_Join_Send and can answer them
 * in-process with fixed replies in Dolphin_LocalSever; both are eagerly created singletons.
 * Dolphin_Join_Send keeps the type of the last gameplay request in m_iPre. It refuses the same
 * kind of spin twice in a row, and refuses a settle that does not directly follow its own spin.
 * Gameplay requests pass through iG_cmdSender, which init wires to both DolphinClient and the
 * local server's handler; cheat and alive messages go straight to DolphinClient.
 */
using System;
using System.Collections.Generic;
using Bralefen.Common;

public class Dolphin_Join_Send
{
    /// <summary>
    /// Holds -1 after init, otherwise the U2G type of the last gameplay request sent; the cheat and
    /// alive sends never change it.
    /// </summary>
    int m_iPre = -1;//上次的指令

    //client側作弊碼
    public bool m_bSendCheat = false;

    public Dolphin_Join_Send()
    {

    }

    /// <summary>
    /// Created once by the static field initializer; the public constructor still allows other
    /// instances, each with its own m_iPre.
    /// </summary>
    private static Dolphin_Join_Send m_Instance = new Dolphin_Join_Send();
    public static Dolphin_Join_Send Instance
    {
        get
        {
            return m_Instance;
        }
    }


    //---------dolphin_Network----------

    public void init()
    {
        // Registers the network send and the local server's receive handler with iG_cmdSender,
        // then clears the guard. Dolphin_Join_Recv calls this after every join-lobby reply, so
        // each new lobby session starts with any request allowed.
        iG_cmdSender.Instance.setSendFunc(
        Dolphin.DolphinClient.Instance.SendCommand,
        Dolphin_LocalSever.Instance.OnRecvClientCommand
        );


        m_iPre = -1;
    }

    /// <summary>
    /// Blocked only when the previous request was also a main spin; after a settle, or after any
    /// fever or bonus request, it goes through. Writes the total bet and then the line count
    /// (default 9), and records the bet in Dolphin_GameData.m_iTotalBet.
    /// </summary>
    public void Send_SpinReq(int totalbet,int lines=9)
    {
        if (m_iPre == Dolphin_Protocol.DOLPHIN_U2G_SPIN_REQ)
        {
            DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
            return;
        }
        // The guard is set before sending, so a second call made while the reply is still
        // outstanding is dropped.
        m_iPre = Dolphin_Protocol.DOLPHIN_U2G_SPIN_REQ;

        Command cmd = new Command((byte)Dolphin_Protocol.DOLPHIN_U2G_SPIN_REQ);
        cmd.WriteInt32(totalbet);
        cmd.WriteInt32(lines);
            sendCommand(cmd, "Send_SpinReq");
        DebugConsole.Log("◆ Send SpinReq, totalBet = " + totalbet);
        Dolphin_GameData.m_iTotalBet = totalbet;
        m_bSendCheat = false;
    }

    /// <summary>
    /// Allowed only straight after a main spin. For example, spin (m_iPre = 10) then settle (m_iPre
    /// = 13) succeeds, but a second settle finds 13 and returns with a warning.
    /// </summary>
    public void Send_SettleReq()
    {
        if (m_iPre != Dolphin_Protocol.DOLPHIN_U2G_SPIN_REQ)
        {
            DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
            return;
        }
        m_iPre = Dolphin_Protocol.DOLPHIN_U2G_SPIN_SETTLE_REQ;

        Command cmd = new Command((byte)Dolphin_Protocol.DOLPHIN_U2G_SPIN_SETTLE_REQ);
        sendCommand(cmd, "Send_SettleReq");
    }

    /// <summary>
    /// Same guard pattern as the main spin, keyed on the fever type 20; the request carries no
    /// fields.
    /// </summary>
    public void Send_FeverSpinReq()
    {
        if (m_iPre == Dolphin_Protocol.DOLPHIN_U2G_FEVERGAME_SPIN_REQ)
        {
            DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
            return;
        }
        m_iPre = Dolphin_Protocol.DOLPHIN_U2G_FEVERGAME_SPIN_REQ;

        Command cmd = new Command((byte)Dolphin_Protocol.DOLPHIN_U2G_FEVERGAME_SPIN_REQ);
        sendCommand(cmd, "Send_FeverSpinReq");
        m_bSendCheat = false;
    }

    /// <summary>
    /// Needs m_iPre to be the fever spin (20); a main spin (10) just before is not enough.
    /// </summary>
    public void Send_FeverSettleReq()
    {
        if (m_iPre != Dolphin_Protocol.DOLPHIN_U2G_FEVERGAME_SPIN_REQ)
        {
            DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
            return;
        }
        m_iPre = Dolphin_Protocol.DOLPHIN_U2G_FEVERGAME_SETTLE_REQ;

        Command cmd = new Command((byte)Dolphin_Protocol.DOLPHIN_U2G_FEVERGAME_SETTLE_REQ);
        sendCommand(cmd, "Send_FeverSettleReq");
    }

    /// <summary>
    /// Bonus variant keyed on type 40; like the fever spin it carries no fields and clears
    /// m_bSendCheat.
    /// </summary>
    public void Send_BonusSpinReq()
    {
        if (m_iPre == Dolphin_Protocol.DOLPHIN_U2G_BONUSGAME_SPIN_REQ)
        {
            DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
            return;
        }
        m_iPre = Dolphin_Protocol.DOLPHIN_U2G_BONUSGAME_SPIN_REQ;

        Command cmd = new Command((byte)Dolphin_Protocol.DOLPHIN_U2G_BONUSGAME_SPIN_REQ);
        sendCommand(cmd, "Send_BonusSpinReq");

        m_bSendCheat = false;
    }

    /// <summary>
    /// Allowed only when the bonus spin (40) was the last request; on success m_iPre becomes 41.
    /// </summary>
    public void Send_BonusSettleReq()
    {
        if (m_iPre != Dolphin_Protocol.DOLPHIN_U2G_BONUSGAME_SPIN_REQ)
        {
            DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
            return;
        }
        m_iPre = Dolphin_Protocol.DOLPHIN_U2G_BONUSGAME_SETTLE_REQ;

        Command cmd = new Command((byte)Dolphin_Protocol.DOLPHIN_U2G_BONUSGAME_SETTLE_REQ);
        sendCommand(cmd, "Send_BonusSettleReq");
    }


    /// <summary>
    /// Goes directly to DolphinClient rather than through iG_cmdSender, and skips the m_iPre guard,
    /// so it can be sent at any point in a round without altering the spin/settle sequence.
    /// </summary>
    public void Send_CheatReq(int cheatItem)
    {
        m_bSendCheat = true;//client側作弊碼

        Command cmd = new Command((byte)Dolphin_Protocol.DOLPHIN_U2G_CHEAT_REQ);
        cmd.WriteInt32(cheatItem);
        Dolphin.DolphinClient.Instance.SendCommand(cmd);
        DebugConsole.Log("---◆ Send_CheatReq : " + cheatItem + "---", DebugConsole.MessageType.WARNING);
    }

    /// <summary>
    /// Also goes straight to DolphinClient, with an empty body, and leaves m_iPre unchanged.
    /// </summary>
    public void Send_AliveAck()
    {
        Command cmd = new Command((byte)Dolphin_Protocol.DOLPHIN_U2G_ALIVE_ACK);
        Dolphin.DolphinClient.Instance.SendCommand(cmd);
    }


    /// <summary>
    /// Shared path for the gameplay requests: hands the command to iG_cmdSender and logs the
    /// caller's label with the current time.
    /// </summary>
    private void sendCommand(Command cmd, string msg)
    {
        iG_cmdSender.Instance.SendToServerCommand(cmd);

        DebugConsole.Log(DateTime.Now + " " + msg, DebugConsole.MessageType.OUTPUT);
    }

}

/// <summary>
/// Answers client requests in-process with fixed payloads whose field order matches what
/// Dolphin_Join_Recv reads, returning each reply through iG_cmdSender.SendToClientCommand.
/// </summary>
public class Dolphin_LocalSever
{
    iG_cmdSender m_cmdSender = null;

    /// <summary>
    /// m_Instance is still null only while the static initializer builds the singleton, so only
    /// that instance gets m_cmdSender. Any later instance keeps a null sender, and its handlers
    /// cannot reply.
    /// </summary>
    public Dolphin_LocalSever()
    {
      
        if (m_Instance == null)
        {
            m_cmdSender = iG_cmdSender.Instance;
        }
    }

    private static Dolphin_LocalSever m_Instance = new Dolphin_LocalSever();
    public static Dolphin_LocalSever Instance
    {
        get
        {
            return m_Instance;
        }
    }

    /// <summary>
    /// Sends a join-lobby reply with result 0, a line bet of 1 to 100, a max bet of 900, the seven
    /// line-bet steps, empty odds tables, a 15-value reel face and jackpot 0. Fields are written in
    /// the order iG01_JoinLobbyComplete declares and Recv_JoinLobbyComplete reads.
    /// </summary>
    public void JoinLocalServer()
    {
        iG01_ThemeSetting theme = new iG01_ThemeSetting();
        theme.m_maxBet = 900;
        theme.m_minLineBet = 1;
        theme.m_maxLineBet = 100;
        theme.m_vecLineBetRange = new List<short>() { 1, 2, 5, 10, 20, 50, 100 };
        iG01_RecoverData recoverData = new iG01_RecoverData();
        recoverData.m_mainReelFace = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 9, 9, 1, 9, 3, 4, 9, 6 };

        Command cmd = new Command((byte)Dolphin_Protocol.DOLPHIN_G2U_JOIN_LOBBY_COMPLETE);
        cmd.WriteInt32(0);
        cmd.WriteObject(theme);
        cmd.WriteObject(new iG01_GameSetting());
        cmd.WriteObject(recoverData);
        cmd.WriteInt32(0);
        m_cmdSender.SendToClientCommand(cmd);
    }

    /// <summary>
    /// Each handled request type gets its matching ack. The DBGAME types, the cheat request and any
    /// unlisted type produce no reply.
    /// </summary>
    public void OnRecvClientCommand(Command cmd)
    {
        switch (cmd.type)
        {
            case Dolphin_Protocol.DOLPHIN_U2G_SPIN_REQ://Spin開始
                m_cmdSender.SendToClientCommand(onRecvSpinReq());
                break;
            case Dolphin_Protocol.DOLPHIN_U2G_SPIN_SETTLE_REQ://Spin結算
                m_cmdSender.SendToClientCommand(onRecvSpinSettleReq());
                break;
            case Dolphin_Protocol.DOLPHIN_U2G_FEVERGAME_SPIN_REQ://開始free遊戲
                m_cmdSender.SendToClientCommand(onRecvFeverSpinReq());
                break;
            case Dolphin_Protocol.DOLPHIN_U2G_FEVERGAME_SETTLE_REQ://free遊戲結算
                m_cmdSender.SendToClientCommand(onRecvFeverSettleReq());
                break;
            case Dolphin_Protocol.DOLPHIN_U2G_DBGAME_START_REQ:
                break;
            case Dolphin_Protocol.DOLPHIN_U2G_DBGAME_SPIN_REQ:
                break;
            case Dolphin_Protocol.DOLPHIN_U2G_DBGAME_SETTLE_REQ:
                break;
            case Dolphin_Protocol.DOLPHIN_U2G_DBGAME_LEAVE_REQ:
                break;
            case Dolphin_Protocol.DOLPHIN_U2G_BONUSGAME_SPIN_REQ://紅包 開始
                m_cmdSender.SendToClientCommand(onRecvBonusSpinReq());
                break;
            case Dolphin_Protocol.DOLPHIN_U2G_BONUSGAME_SETTLE_REQ://紅包 結算
                m_cmdSender.SendToClientCommand(onRecvBonusSettleReq());
                break;
            case Dolphin_Protocol.DOLPHIN_U2G_CHEAT_REQ:
                onRecvCheatReq(cmd);
                break;
        }

    }

    private Command onRecvSpinReq()
    {
        iG01_WinLine winLine = new iG01_WinLine();
        winLine.m_lineWin = 10;
        winLine.m_lineIndex = 0;


        winLine.m_isSymbolWin = new List<byte>() { 0, 0, 1, 1, 1 };

        Command cmd = new Command((byte)Dolphin_Protocol.DOLPHIN_G2U_SPIN_ACK);
        cmd.WriteInt32(0);
        cmd.WriteInt32(0);
        cmd.WriteInt32(0);
        cmd.WriteInt32(0);
        cmd.WriteInt32(0);//winascoin
     
        cmd.WriteVector<Int32>(new List<int>() { 
    1, 2, 3, 4, 5, 6, 7, 9, 9, 1, 9, 3, 4, 9, 6});

        cmd.WriteVector<iG01_WinLine>(
            new List<iG01_WinLine>() { winLine });

        return cmd;

    }

    /// <summary>
    /// Result 0 and next status 0, which equals GAME_STU_MAINGAME.
    /// </summary>
    private Command onRecvSpinSettleReq()
    {
        Command cmd = new Command((byte)Dolphin_Protocol.DOLPHIN_G2U_SPIN_SETTLE_ACK);
        cmd.WriteInt32(0);
        cmd.WriteInt32(0);
        return cmd;
    }

    /// <summary>
    /// This ack, like the fever settle and the two bonus acks below, carries only its command type.
    /// </summary>
    private Command onRecvFeverSpinReq()
    {
        Command cmd = new Command((byte)Dolphin_Protocol.DOLPHIN_G2U_FEVERGAME_SPIN_ACK);

        return cmd;
    }

    private Command onRecvFeverSettleReq()
    {
        Command cmd = new Command((byte)Dolphin_Protocol.DOLPHIN_G2U_FEVERGAME_SETTLE_ACK);
        return cmd;
    }

    private Command onRecvBonusSpinReq()
    {
        Command cmd = new Command((byte)Dolphin_Protocol.DOLPHIN_G2U_BONUSGAME_SPIN_ACK);
        return cmd;
    }

    private Command onRecvBonusSettleReq()
    {
        Command cmd = new Command((byte)Dolphin_Protocol.DOLPHIN_G2U_BONUSGAME_SETTLE_ACK);
        return cmd;
    }

    private void onRecvCheatReq(Command cmd)
    {
    }
}
