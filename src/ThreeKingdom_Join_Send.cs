/*
 * Builds and sends the game's request commands and uses m_iPre to keep them in a valid order. init
 * resets m_iPre and registers the client's SendCommand and the local server's OnRecvClientCommand
 * with iG_cmdSender. Each spin request is refused if the previous request was the same spin, and
 * each settle request is refused unless the matching spin came directly before. The cheat and
 * alive commands bypass m_iPre and iG_cmdSender and go straight to ThreeKingdomClient.SendCommand.
 */
using System;
using UnityEngine;
using Bralefen.Common;

public class ThreeKingdom_Join_Send {
    /// <summary>
    /// Set to true by Send_CheatReq and cleared by the next main, fever or bonus spin request.
    /// </summary>
    public bool m_bSendCheat = false;

    private static ThreeKingdom_Join_Send m_Instance = new ThreeKingdom_Join_Send();
    public static ThreeKingdom_Join_Send Instance {
        get {
            return m_Instance;
        }
    }

    /// <summary>
    /// -1 matches no request type, so after init the first spin of any kind goes through and every
    /// settle is refused.
    /// </summary>
    private int m_iPre = -1;
    public void init() {
        m_iPre = -1;

        iG_cmdSender.Instance.setSendFunc(
            ThreeKingdom.ThreeKingdomClient.Instance.SendCommand,
            ThreeKingdom_LocalSever.Instance.OnRecvClientCommand
            );
    }
    //!!
    //スピン
    public void Send_SpinReq(int totalbet, int lines = 9) {
        // Example: two Send_SpinReq calls with no settle between them leave m_iPre at 10, so the
        // second call only logs a warning and returns; after Send_SettleReq sets 13, the next spin
        // is accepted.
        if (m_iPre == ThreeKingdom_Protocol.TK_U2G_SPIN_REQ) {
            DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
            return;
        }
        m_iPre = ThreeKingdom_Protocol.TK_U2G_SPIN_REQ;

        //game中のスピン
        Command cmd = new Command(ThreeKingdom_Protocol.TK_U2G_SPIN_REQ);
        // The payload is total bet, then line count; lines defaults to 9.
        cmd.WriteInt32(totalbet);  //TotalBet
        cmd.WriteInt32(lines);  //LINE数
        sendCommand(cmd, "Send_SpinReq");

        DebugConsole.Log("◆ Send SpinReq, totalBet = " + totalbet);

		// The bet is recorded only once the request has been sent, so a refused call leaves the
		// previous total bet in place.
		ThreeKingdom_GameData.m_iTotalBet = totalbet;//**add 記録//
        m_bSendCheat = false;
    }

    //!!
    //mainGame終了
    public void Send_SettleReq() {

        // A main settle is allowed only directly after a main spin; after a fever or bonus spin it
        // is refused.
        if (m_iPre != ThreeKingdom_Protocol.TK_U2G_SPIN_REQ) {
            DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
            return;
        }
        m_iPre = ThreeKingdom_Protocol.TK_U2G_SPIN_SETTLE_REQ;//13

        //game中のSettle
        Command cmd = new Command(ThreeKingdom_Protocol.TK_U2G_SPIN_SETTLE_REQ);
        sendCommand(cmd, "Send_SettleReq");
    }


    //!!
    //Feverゲームスピン
    public void Send_FeverSpinReq() {

        if (m_iPre == ThreeKingdom_Protocol.TK_U2G_FEVERGAME_SPIN_REQ) {
            DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
            return;
        }
        m_iPre = ThreeKingdom_Protocol.TK_U2G_FEVERGAME_SPIN_REQ;

        //feverGame開始
        Command cmd = new Command(ThreeKingdom_Protocol.TK_U2G_FEVERGAME_SPIN_REQ);
        sendCommand(cmd, "Send_FeverSpinReq");

        m_bSendCheat = false;
    }

    //!!
    //Feverゲーム終了
    public void Send_FeverSettleReq() {
        // A fever settle needs m_iPre to hold the fever spin request, so a second fever settle in
        // a row is refused.
        if (m_iPre != ThreeKingdom_Protocol.TK_U2G_FEVERGAME_SPIN_REQ) {
            DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
            return;
        }
        m_iPre = ThreeKingdom_Protocol.TK_U2G_FEVERGAME_SETTLE_REQ;

        //feverGame終了
        Command cmd = new Command(ThreeKingdom_Protocol.TK_U2G_FEVERGAME_SETTLE_REQ);
        sendCommand(cmd, "Send_FeverSettleReq");
    }

    //!!
    //Bonusゲームスピン
    public void Send_BonusSpinReq() {
        // Only an immediate repeat is blocked; after a bonus settle sets 41, another bonus spin is
        // accepted.
        if (m_iPre == ThreeKingdom_Protocol.TK_U2G_BONUSGAME_SPIN_REQ) {
            DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
            return;
        }

        Debug.Log("### Send_BonusSpinReq ###");

        m_iPre = ThreeKingdom_Protocol.TK_U2G_BONUSGAME_SPIN_REQ;

        Command cmd = new Command(ThreeKingdom_Protocol.TK_U2G_BONUSGAME_SPIN_REQ);
        sendCommand(cmd, "Send_BonusSpinReq");

        m_bSendCheat = false;
    }

    //!!
    //Bonusゲーム終了
    public void Send_BonusSettleReq() {

        // Bonus settle follows the same rule as the other settles: it needs the bonus spin request
        // to be the last one sent.
        if (m_iPre != ThreeKingdom_Protocol.TK_U2G_BONUSGAME_SPIN_REQ) {
            DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
            return;
        }
        m_iPre = ThreeKingdom_Protocol.TK_U2G_BONUSGAME_SETTLE_REQ;

        Command cmd = new Command(ThreeKingdom_Protocol.TK_U2G_BONUSGAME_SETTLE_REQ);
        sendCommand(cmd, "Send_BonusSettleReq");
    }

    //!!
    //チート要求
    public void Send_CheatReq(int cheatItem) {
        m_bSendCheat = true;
        Command command = new Command(ThreeKingdom_Protocol.TK_U2G_CHEAT_REQ);
        command.WriteInt32(cheatItem);

        // Sent straight through the client, so m_iPre is unchanged and the local server path in
        // iG_cmdSender is not used.
        ThreeKingdom.ThreeKingdomClient.Instance.SendCommand(command);
        DebugConsole.Log("---◆ Send_CheatReq : " + cheatItem + "---", DebugConsole.MessageType.WARNING);
    }

    //!!
    //応答保留
    public void Send_AliveAck(){
        ThreeKingdom.ThreeKingdomClient.Instance.SendCommand(new Command(ThreeKingdom_Protocol.TK_U2G_ALIVE_ACK));
    }

    //送信
    private void sendCommand(Command cmd, string msg){
        // Every guarded request goes through iG_cmdSender, which holds the two functions
        // registered in init.
        iG_cmdSender.Instance.SendToServerCommand(cmd);
        DebugConsole.Log(DateTime.Now + " " + msg, DebugConsole.MessageType.OUTPUT);
    }
}
