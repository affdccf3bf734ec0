/*
 * Builds and sends the client's commands: join room, bet, drawing and resulting acks, cheat keys
 * and log text. Each one writes its fields in a fixed order and goes through sendCommand, which
 * logs with a timestamp and hands the command to iG_cmdSender.SendToServerCommand. The receive
 * handlers call init and then the ack methods, and init must run first so the sender knows its
 * send functions. Bets and acks carry Monkey3D_GameData.m_uiRoundNo, which the receiving side
 * checks against its own round.
 */
using UnityEngine;

public class Monkey3D_Join_Send {
	/// <summary>
	/// The labels are used only in Send_Cheat's log text, indexed by the key that is sent.
	/// </summary>
	readonly string[] ARR_SZ_CHEAT_KEY = {"一般獎", "七十二變", "封神", "二連", "三連", "四連", "仙女散花", "縱橫四海", "四大天王", "牛魔王全中", "悟淨全中",
        "八戒全中", "悟空全中", "紅色全中", "綠色全中", "黃色全中", "四海歸一", "連線彩金", "打輸二郎神", "打輸海龍王", "打輸鐵扇公主", "打輸蜘蛛精" };

    #region Singleton
    public Monkey3D_Join_Send() {
    }
    static Monkey3D_Join_Send m_Instance = new Monkey3D_Join_Send();
    public static Monkey3D_Join_Send Instance { get { return m_Instance; } }

    #endregion
    /// <summary>
    /// Init this instance.   Assign the send functions.
    /// </summary>
    public void init() {
        // Gives iG_cmdSender both the real client send function and the local server's receive
        // handler.
        iG_cmdSender.Instance.setSendFunc(Monkey3D.Monkey3D_Client.Instance.SendCommand, Monkey3D_LocalSever.Instance.OnRecvClientCommand);
    }

    public void Send_Join_Room() {
        Bralefen.Common.Command cmdMessage = new Bralefen.Common.Command((byte)Monkey3D_Protocol.MONKEY3D_U2G_JOIN_ROOM_REQ);
        // int.Parse throws a FormatException if COUNTER is not a whole number, in which case no
        // request is sent.
        cmdMessage.WriteInt32(int.Parse(lannelio.Version.COUNTER));
        sendCommand(cmdMessage, "Send_Join_Room");
    }

    /// <summary>
    /// The write order is round, bet info, total and state. A state of 0 is logged as an ordinary
    /// bet and any other value as a final bet.
    /// </summary>
    public void Send_Bet(iG04_BetInfo betInfo, int iTotalBet, sbyte cBetState) {
        Bralefen.Common.Command cmdMessage = new Bralefen.Common.Command((byte)Monkey3D_Protocol.MONKEY3D_U2G_BET_REQ);
        cmdMessage.WriteUint32(Monkey3D_GameData.m_uiRoundNo);
        cmdMessage.WriteObject<iG04_BetInfo>(betInfo);
        cmdMessage.WriteInt32(iTotalBet);
        cmdMessage.WriteInt8(cBetState);
        sendCommand(cmdMessage, "--- Send_Bet 傳送押注數 ---" +
            "\n押注情形 = " + betInfo.toString() +
            "\n總押注 = " + iTotalBet +
            "\n時機 = " + (cBetState == 0 ? "一般押注" : "最終押注"));
    }

    public void Send_Drawing_Ack() {
        Bralefen.Common.Command cmdMessage = new Bralefen.Common.Command((byte)Monkey3D_Protocol.MONKEY3D_U2G_GAME_DRAWING_ACK);
        cmdMessage.WriteUint32(Monkey3D_GameData.m_uiRoundNo);
        sendCommand(cmdMessage, "--- MONKEY3D_U2G_GAME_DRAWING_ACK 傳送跑燈(&戰鬥)流程顯示完畢 ---");
    }

    public void Send_Resulting_Ack() {

        Bralefen.Common.Command cmdMessage = new Bralefen.Common.Command((byte)Monkey3D_Protocol.MONKEY3D_U2G_GAME_RESULTING_ACK);
        cmdMessage.WriteUint32(Monkey3D_GameData.m_uiRoundNo);
        sendCommand(cmdMessage, "--- MONKEY3D_U2G_GAME_RESULTING_ACK 傳送結算流程顯示完畢 ---");
    }

    /// <summary>
    /// The wire carries only the raw key. A key of -1 is logged as "no cheat key", and any other
    /// value picks its label from ARR_SZ_CHEAT_KEY.
    /// </summary>
    public void Send_Cheat(sbyte cheatKey) {
        Bralefen.Common.Command cmdMessage = new Bralefen.Common.Command((byte)Monkey3D_Protocol.MONKEY3D_U2G_CHEAT_REQ);
        cmdMessage.WriteInt8(cheatKey);
        string szCheaytKey = (cheatKey == -1) ? ("無cheatkey") : (ARR_SZ_CHEAT_KEY[cheatKey]);
        sendCommand(cmdMessage, "--- MONKEY3D_U2G_CHEAT_REQ --- ♥ " + szCheaytKey + " ♥", DebugConsole.MessageType.WARNING);
    }

    public void Send_Client_Log(string sz) {
        Bralefen.Common.Command cmdMessage = new Bralefen.Common.Command((byte)Monkey3D_Protocol.MONKEY3D_U2G_CLIENT_LOG);
        // The text is written as WIDE_UTF8, so the server log keeps the Chinese messages.
        cmdMessage.WriteString(sz, Bralefen.Serialization.StringType.WIDE_UTF8);
        sendCommand(cmdMessage, "--- MONKEY3D_U2G_CLIENT_LOG --- " + sz, DebugConsole.MessageType.WARNING);
    }

    #region privates
    //Helper
    void sendCommand(Bralefen.Common.Command cmd, string msg, DebugConsole.MessageType msgType = DebugConsole.MessageType.OUTPUT) {
        DebugConsole.Log(System.DateTime.Now + " " + msg, msgType);
        iG_cmdSender.Instance.SendToServerCommand(cmd);
    }
    #endregion

}
