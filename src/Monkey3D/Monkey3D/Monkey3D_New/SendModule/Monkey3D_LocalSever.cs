/*
 * Simulates the game server inside the client for local play, answering the client's commands
 * without a network. JoinLocalServer opens the flow with a lobby-complete message carrying fixed
 * theme limits. The client then sends a join-room request, which is answered with a join-room ack
 * and the first betting message. After that, OnRecvClientCommand keeps a loop going: a bet request
 * gets a bet ack, a drawing ack gets a resulting message, and a resulting ack starts betting
 * again. Every outgoing command goes through iG_cmdSender.SendToClientCommand, and the ten-item
 * history and the odds list built once in the constructor are reused in every reply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Monkey3D_LocalSever {
    private const int BETTING_TIME = 10;

    #region singleton pattern
    /// <summary>
    /// The constructor runs once, from the static initializer of m_Instance, while m_Instance is
    /// still null, so the guard passes and the shared history and odds are filled.
    /// UnityEngine.Random.Range(int, int) leaves out its upper bound, so the prize type is 0–17,
    /// people 1–4, color 1–3, position 0–23 and the baccarat prize 0–2.
    /// </summary>
    public Monkey3D_LocalSever() {
        if(m_Instance == null) {
            m_cmdSender = iG_cmdSender.Instance;
            m_vecHistoryItem = new List<iG04_HistoryItem>();
            // BETTING_TIME also sets the history length here, so there are 10 random history
            // entries.
            for(int i = 0; i < BETTING_TIME; i++) {
                iG04_HistoryItem itemHistory = new iG04_HistoryItem();
                itemHistory.m_cPrizeType = (sbyte) UnityEngine.Random.Range(0, 18);
                itemHistory.m_cSymbolPeople = (sbyte) UnityEngine.Random.Range(1, 5);
                itemHistory.m_cSymbolColor = (sbyte) UnityEngine.Random.Range(1, 4);
                itemHistory.m_cPosition = (sbyte) UnityEngine.Random.Range(0, 24);
                // Each entry lights exactly one of the 24 slots: 24 zeros are added, then the slot
                // at m_cPosition is set to 1. For example, position 7 gives a 1 only at index 7.
                itemHistory.m_vecHitLight = new List<sbyte>(24);
                for(int j = 0; j < 24; j++) {
                    itemHistory.m_vecHitLight.Add(0);
                }
                itemHistory.m_vecHitLight[itemHistory.m_cPosition] = 1;
                itemHistory.m_cBaccaratPrize = (sbyte) UnityEngine.Random.Range(0, 3);
                m_vecHistoryItem.Add(itemHistory);
            }
            // The list has 15 entries, the same count as the BET_ID constants 0–14 in
            // Monkey3D_Protocol.
            m_vecOddsList = new List<int>() {
                35,31,46,17,15,23,10,9,13,6,
                5,8,8,2,2
            };
        }
    }
    static Monkey3D_LocalSever m_Instance = new Monkey3D_LocalSever();
    public static Monkey3D_LocalSever Instance { get { return m_Instance; } }
    #endregion

    #region private_variable

    iG_cmdSender m_cmdSender;
    /// <summary>
    /// The round number starts at 1 and is written into the join-room ack and every betting
    /// message.
    /// </summary>
    uint m_uiRoundNo = 1;
    List<iG04_HistoryItem> m_vecHistoryItem;
    List<int> m_vecOddsList;
    #endregion
    #region public function
    /// <summary>
    /// Writes result 0 and then the theme object. Recv_JoinLobbyComplete reads the theme only when
    /// that int is 0, so the two values must stay in this order.
    /// </summary>
    public void JoinLocalServer() {
        Bralefen.Common.Command cmdMessage = new Bralefen.Common.Command((byte)Monkey3D_Protocol.MONKEY3D_G2U_JOIN_LOBBY_COMPLETE);
        cmdMessage.WriteInt32(0);
        iG04_ThemeInfo themeInfo = new iG04_ThemeInfo();
        themeInfo.m_iBetTime = BETTING_TIME;    //押注時間10s
        themeInfo.m_iMinGate = 0;
        themeInfo.m_iMaxGate = 300000;
        themeInfo.m_iMinBet = 0;
        themeInfo.m_iMaxBet = 0;
        themeInfo.m_iMainMinBet = 1;
        themeInfo.m_iMainMaxBet = 300;
        themeInfo.m_iBaccaratMinBet = 1;
        themeInfo.m_iBaccaratMaxBet = 1000;
        themeInfo.m_iMoneyRatio = 10;
        themeInfo.m_iIdleRound = 5;
        cmdMessage.WriteObject<iG04_ThemeInfo>(themeInfo);
        m_cmdSender.SendToClientCommand(cmdMessage);
    }


    /// <summary>
    /// Commands of any other type, such as cheat or client-log requests, fall through the switch
    /// and get no reply.
    /// </summary>
    public void OnRecvClientCommand(Bralefen.Common.Command cmd) {
        uint cmdType = cmd.type;
        switch(cmdType) {
            case Monkey3D_Protocol.MONKEY3D_U2G_JOIN_ROOM_REQ: // 00 JoinRoom
                _showLog("MONKEY3D_U2G_JOIN_ROOM_REQ", false);
                // The ack goes out before the betting message so that the client has stored the
                // room data and round number before betting begins.
                m_cmdSender.SendToClientCommand(_Send_JoinRoomAck());
                m_cmdSender.SendToClientCommand(_Send_GameBetting());
                break;
            case Monkey3D_Protocol.MONKEY3D_U2G_BET_REQ: // 02 BetReq
                _showLog("MONKEY3D_U2G_BET_REQ", false);
                m_cmdSender.SendToClientCommand(_Send_BetAck(cmd));
                break;
            case Monkey3D_Protocol.MONKEY3D_U2G_GAME_DRAWING_ACK:
                _showLog("MONKEY3D_U2G_GAME_DRAWING_ACK", false);
                m_cmdSender.SendToClientCommand(_Send_GameResulting());
                break;
            case Monkey3D_Protocol.MONKEY3D_U2G_GAME_RESULTING_ACK:
                _showLog("MONKEY3D_U2G_GAME_RESULTING_ACK", false);
                m_cmdSender.SendToClientCommand(_Send_GameBetting());
                break;
        }
    }

    #endregion

    #region Send

    /// <summary>
    /// The write order must match the reads in Recv_JoinRoomAck: result, round, room ID, machine
    /// ID, background, music, history, odds. The background is a random value % 3, giving 0–2, and
    /// the music is % 6, giving 0–5.
    /// </summary>
    Bralefen.Common.Command _Send_JoinRoomAck() {
        Bralefen.Common.Command cmdMessage = new Bralefen.Common.Command((byte)Monkey3D_Protocol.MONKEY3D_G2U_JOIN_ROOM_ACK);
        cmdMessage.WriteInt8(0);
        cmdMessage.WriteUint32(m_uiRoundNo);
        cmdMessage.WriteInt32(1);
        cmdMessage.WriteInt32(1);
        cmdMessage.WriteInt8((sbyte) (UnityEngine.Random.Range(0, 65535) % 3));
        cmdMessage.WriteInt8((sbyte) (UnityEngine.Random.Range(0, 65535) % 6));
        cmdMessage.WriteVector<iG04_HistoryItem>(m_vecHistoryItem);
        cmdMessage.WriteVector<int>(m_vecOddsList);
        _showLog("MONKEY3D_G2U_JOIN_ROOM_ACK");
        return cmdMessage;
    }
    /// <summary>
    /// The write order must match Recv_GameBetting: round, history, odds, then a seed from 0 to
    /// 65535 that the client passes to setRandomSeed.
    /// </summary>
    Bralefen.Common.Command _Send_GameBetting() {
        Bralefen.Common.Command cmdMessage = new Bralefen.Common.Command((byte)Monkey3D_Protocol.MONKEY3D_G2U_GAME_BETTING);
        cmdMessage.WriteUint32(m_uiRoundNo);
        cmdMessage.WriteVector<iG04_HistoryItem>(m_vecHistoryItem);
        cmdMessage.WriteVector<int>(m_vecOddsList);
        cmdMessage.WriteInt32(UnityEngine.Random.Range(0, 65536));
        _showLog("MONKEY3D_G2U_GAME_BETTING");
        return cmdMessage;
    }
    Bralefen.Common.Command _Send_GameStopBetting() {
        Bralefen.Common.Command cmdMessage = new Bralefen.Common.Command((byte)Monkey3D_Protocol.MONKEY3D_G2U_GAME_STOP_BETTING);
        _showLog("MONKEY3D_G2U_GAME_STOP_BETTING");
        return cmdMessage;
    }
    /// <summary>
    /// The incoming bet command is not read, and the reply carries only the type byte with no
    /// payload.
    /// </summary>
    Bralefen.Common.Command _Send_BetAck(Bralefen.Common.Command cmd) {
        Bralefen.Common.Command cmdMessage = new Bralefen.Common.Command((byte)Monkey3D_Protocol.MONKEY3D_G2U_BET_ACK);
        _showLog("MONKEY3D_G2U_BET_ACK");
        return cmdMessage;
    }
    Bralefen.Common.Command _Send_GameDrawing() {
        Bralefen.Common.Command cmdMessage = new Bralefen.Common.Command((byte)Monkey3D_Protocol.MONKEY3D_G2U_GAME_DRAWING);
        _showLog("MONKEY3D_G2U_GAME_DRAWING");
        return cmdMessage;
    }
    /// <summary>
    /// The reply carries only the type byte, so no round number or win amounts are written.
    /// </summary>
    Bralefen.Common.Command _Send_GameResulting() {
        Bralefen.Common.Command cmdMessage = new Bralefen.Common.Command((byte)Monkey3D_Protocol.MONKEY3D_G2U_GAME_RESULTING);
        _showLog("MONKEY3D_G2U_GAME_RESULTING");
        return cmdMessage;
    }
    #endregion

    #region privates
    /// <summary>
    /// bRes picks the marker: true labels the message as sent, false as received.
    /// </summary>
    void _showLog(string msg, bool bRes = true) {
        if(bRes)
            UnityEngine.Debug.LogWarning("◇ send " + msg);
        else
            UnityEngine.Debug.LogWarning("◆ recv " + msg);
    }
    #endregion
}
