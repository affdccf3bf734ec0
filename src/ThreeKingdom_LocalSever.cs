/*
 * Emulates the game server's side of the protocol locally. JoinLocalServer builds a join-lobby
 * command with a fixed theme and reel face and hands it to iG_cmdSender.SendToClientCommand.
 * OnRecvClientCommand maps each client request to a canned ack and sends it back the same way.
 * Each ack is written in the order the matching ThreeKingdom_Join_Recv method reads it; the fever
 * and bonus acks carry only their type.
 */
using UnityEngine;
using System.Collections.Generic;
using Bralefen.Common;

//クライアント通信をエミュレートしてレスポンスで初期情報を渡す用
public class ThreeKingdom_LocalSever {

    private static ThreeKingdom_LocalSever m_Instance = new ThreeKingdom_LocalSever();
    public static ThreeKingdom_LocalSever Instance {
        get {
            return m_Instance;
        }
    }

    private iG_cmdSender m_cmdSender;
    public ThreeKingdom_LocalSever() {
        // As in ThreeKingdom_Join_Recv, only the singleton built by the static initializer sees
        // m_Instance as null, so any other instance keeps m_cmdSender null.
        if (m_Instance == null) {
            m_cmdSender = iG_cmdSender.Instance;
        }
    }

    /// <summary>
    /// Lobby参加完了: テーマ設定と状態復帰データを返す
    /// </summary>
    public void JoinLocalServer() {
        iG01_ThemeSetting theme = new iG01_ThemeSetting();
        // 900 equals the maximum line bet of 100 times 9, the default line count in Send_SpinReq.
        theme.m_maxBet = 900;
        theme.m_minLineBet = 1;
        theme.m_maxLineBet = 100;
        theme.m_minGate = 100;
        theme.m_vecLineBetRange = new List<short>() { 1, 2, 5, 10, 20, 50, 100 };
        iG01_RecoverData recoverData = new iG01_RecoverData();
        // The same 15 reel values as the canned spin ack, which Recv_JoinLobbyComplete copies into
        // ThreeKingdom_GameData.m_mainReelFace.
        recoverData.m_mainReelFace = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 9, 9, 1, 9, 3, 4, 9, 6 };

        Command command = new Command(ThreeKingdom_Protocol.TK_G2U_JOIN_LOBBY_COMPLETE);
        // The write order here (error, theme, game setting, recover data, jackpot) must match the
        // reads in Recv_JoinLobbyComplete.
        command.WriteInt32(0);                  //エラーコード
        command.WriteObject(theme);
        command.WriteObject(new iG01_GameSetting());
        command.WriteObject(recoverData);
        command.WriteInt32(0);                  //Jackpot累積額
        m_cmdSender.SendToClientCommand(command);
    }

    /// <summary>
    /// 送られてきた※command を確認して、
    /// 処理を行い、 新しくコマンドを作って
    /// クライアントにコマンドを返す
    /// </summary>
    /// <param name="cmd">クライアントからサーバに送られてくるコマンド</param>
    public void OnRecvClientCommand(Command cmd) {
        // D-book requests and unknown types get no reply, and a cheat request is passed on without
        // a reply.
        switch (cmd.type) {
            case ThreeKingdom_Protocol.TK_U2G_SPIN_REQ:
                m_cmdSender.SendToClientCommand(onRecvSpinReq());
                break;
            case ThreeKingdom_Protocol.TK_U2G_SPIN_SETTLE_REQ:
                m_cmdSender.SendToClientCommand(onRecvSpinSettleReq());
                break;
            case ThreeKingdom_Protocol.TK_U2G_FEVERGAME_SPIN_REQ:
                m_cmdSender.SendToClientCommand(onRecvFeverSpinReq());
                break;
            case ThreeKingdom_Protocol.TK_U2G_FEVERGAME_SETTLE_REQ:
                m_cmdSender.SendToClientCommand(onRecvFeverSettleReq());
                break;
            case ThreeKingdom_Protocol.TK_U2G_DBGAME_START_REQ:
                break;
            case ThreeKingdom_Protocol.TK_U2G_DBGAME_SPIN_REQ:
                break;
            case ThreeKingdom_Protocol.TK_U2G_DBGAME_SETTLE_REQ:
                break;
            case ThreeKingdom_Protocol.TK_U2G_DBGAME_LEAVE_REQ:
                break;
            case ThreeKingdom_Protocol.TK_U2G_BONUSGAME_SPIN_REQ:
                m_cmdSender.SendToClientCommand(onRecvBonusSpinReq());
                break;
            case ThreeKingdom_Protocol.TK_U2G_BONUSGAME_SETTLE_REQ:
                m_cmdSender.SendToClientCommand(onRecvBonusSettleReq());
                break;
            case ThreeKingdom_Protocol.TK_U2G_CHEAT_REQ:
                onRecvCheatReq(cmd);
                break;
        }
    }

    /// <summary>
    /// !!
    /// スピン成功
    /// 新しくコマンドに入れる変数を用意し
    /// client 側のc# code で代入される型に注意する
    /// </summary>
    private Command onRecvSpinReq() {
        //WinLines 作成
        iG01_WinLine winline = new iG01_WinLine{
            m_lineWin = 10,
            m_lineIndex = 0,
            m_isSymbolWin = new List<byte>() { 0, 0, 1, 1, 1},
        };

        // cmdを作る
        Command command = new Command(ThreeKingdom_Protocol.TK_G2U_SPIN_ACK);
        // Seven fields in the order Recv_SpinAck reads them. All the numbers are zero, so next
        // status and total win are 0 even though the single win line carries m_lineWin 10.
        command.WriteInt32(0);                  //エラーコード
        command.WriteInt32(0);                  //次の状態
        command.WriteInt32(0);                  //Fever シンボル
        command.WriteInt32(0);                  //Bonus増加回数
        command.WriteInt32(0);                  //配当合計額
        // 15 values, the same list used for the join-lobby recover data.
        command.WriteVector(new List<int>() 
            { 1, 2, 3, 4, 5, 6, 7, 9, 9, 1, 
                9, 3, 4, 9, 6 } );              //スロット配置
        // One win line on line index 0 whose flags mark the last three of five symbols.
        command.WriteVector(new List<iG01_WinLine>() { winline });     //ライン配当情報

        return command;
    }

    /// <summary>
    /// !!
    /// mainゲーム終了
    /// </summary>
    private Command onRecvSpinSettleReq() {
        Command command = new Command(ThreeKingdom_Protocol.TK_G2U_SPIN_SETTLE_ACK);
        // Only the error code and next status, which is all Recv_SpinSettleAck reads.
        command.WriteInt32(0);                  //エラーコード
        command.WriteInt32(0);                  //次の状態
        return command;
    }

    /// <summary>
    /// !!
    /// Feverゲームスピン
    /// </summary>
    private Command onRecvFeverSpinReq() {
        // The ack has a type and no fields, though Recv_FeverSpinAck reads seven values from it.
        Command command = new Command(ThreeKingdom_Protocol.TK_G2U_FEVERGAME_SPIN_ACK);
        return command;
    }

    /// <summary>
    /// !!
    /// Feverゲーム終了
    /// </summary>
    private Command onRecvFeverSettleReq() {
        // The ack has a type and no fields; Recv_FeverSettleAck reads two.
        Command command = new Command(ThreeKingdom_Protocol.TK_G2U_FEVERGAME_SETTLE_ACK);
        return command;
    }


    /// <summary>
    /// Bonusゲームスピン
    /// </summary>
    private Command onRecvBonusSpinReq() {
        // The ack has a type and no fields; Recv_BonusSpinAck reads eight.
        Command command = new Command(ThreeKingdom_Protocol.TK_G2U_BONUSGAME_SPIN_ACK);
        return command;
    }

    /// <summary>
    /// Bonusゲーム終了
    /// </summary>
    private Command onRecvBonusSettleReq() {
        // The ack has a type and no fields; Recv_BonusSettleAck reads three.
        Command command = new Command(ThreeKingdom_Protocol.TK_G2U_BONUSGAME_SETTLE_ACK);
        return command;
    }

    /// <summary>
    /// チート要求
    /// </summary>
    private void onRecvCheatReq(Command cmd) {
    }
}
