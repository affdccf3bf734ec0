/*
 * Decodes game-server replies for a slot game and copies their fields into the static
 * ThreeKingdom_GameData store. A single shared instance registers OnCommand with iG_cmdSender, and
 * OnCommand routes each command by its type code to one Recv_ method. Each Recv_ method reads its
 * values from the command in a fixed order, writes them into ThreeKingdom_GameData, logs them, and
 * then calls its matching delegate. The UI learns of each reply only through those delegates, so
 * it reads the fresh values from ThreeKingdom_GameData inside its handler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Bralefen.Common;

public class ThreeKingdom_Join_Recv
{
    /// <summary>
    /// Handlers take no arguments. Every reply's data reaches them only through
    /// ThreeKingdom_GameData fields that were written just before the call.
    /// </summary>
    public delegate void delegateDef();
    static private Action<int> fr;

    /// <summary>
    /// This static initializer runs the constructor while m_Instance is still null. That is what
    /// registers OnCommand with the sender exactly once.
    /// </summary>
    private static ThreeKingdom_Join_Recv m_Instance = new ThreeKingdom_Join_Recv();

    public static ThreeKingdom_Join_Recv Instance
    {
        get
        {
            return m_Instance;
        }
    }

    public ThreeKingdom_Join_Recv()
    {
        // Only the first construction, made from the static initializer, sees null here. Any later
        // "new ThreeKingdom_Join_Recv()" skips registration, so a second instance never receives
        // commands.
        if (m_Instance == null)
        {
            iG_cmdSender.Instance.setRecvFunc(OnCommand);
        }
    }

    /// <summary>
    /// Handlers are always called on the shared Instance, whichever object received the call. Types
    /// that no case matches are ignored silently.
    /// </summary>
    public void OnCommand(Command command)
    {
        switch (command.type) {
            case ThreeKingdom_Protocol.TK_G2U_JOIN_LOBBY_COMPLETE:
                Instance.Recv_JoinLobbyComplete(command);
                // Runs only after the lobby data has been stored and dgJoinLobbyComplete has
                // returned, so the sender's init sees a filled ThreeKingdom_GameData.
                ThreeKingdom_Join_Send.Instance.init();
                break;
            case ThreeKingdom_Protocol.TK_G2U_SPIN_ACK:
                Instance.Recv_SpinAck(command);
                break;
            case ThreeKingdom_Protocol.TK_G2U_CHARGE_FAILED:
                Instance.Recv_ChargeFailed(command);
                break;
            case ThreeKingdom_Protocol.TK_G2U_SPIN_SETTLE_ACK:
                Instance.Recv_SpinSettleAck(command);
                break;
            case ThreeKingdom_Protocol.TK_G2U_FEVERGAME_SPIN_ACK:
                Instance.Recv_FeverSpinAck(command);
                break;
            case ThreeKingdom_Protocol.TK_G2U_FEVERGAME_SETTLE_ACK:
                Instance.Recv_FeverSettleAck(command);
                break;
            // These D-book reply types are accepted and dropped without reading the command. The
            // matching Recv_DBGame methods below are not called from here.
            case ThreeKingdom_Protocol.TK_G2U_DBGAME_START_ACK:
                break;
            case ThreeKingdom_Protocol.TK_G2U_DBGAME_SPIN_ACK:
                break;
            case ThreeKingdom_Protocol.TK_G2U_DBGAME_SETTLE_ACK:
                break;
            case ThreeKingdom_Protocol.TK_G2U_DBGAME_CHARGE_FAILED:
                break;
            case ThreeKingdom_Protocol.TK_G2U_DBGAME_LEAVE_ACK:
                break;
            case ThreeKingdom_Protocol.TK_G2U_BONUSGAME_SPIN_ACK:
                Instance.Recv_BonusSpinAck(command);
                break;
            case ThreeKingdom_Protocol.TK_G2U_BONUSGAME_SETTLE_ACK:
                Instance.Recv_BonusSettleAck(command);
                break;
        }
    }

    //!!
    //ログイン完了
    public delegateDef dgJoinLobbyComplete;
    /// <summary>
    /// dgJoinLobbyComplete must be assigned before this reply arrives, because it is invoked
    /// directly with no null check.
    /// </summary>
    public void Recv_JoinLobbyComplete(Command data)
    {
        DebugConsole.Log("===== Recv_JoinLobbyComplete =====", DebugConsole.MessageType.INPUT);
        // Reads run strictly in wire order. Reordering or removing any read, including this error
        // code, shifts every later value onto the wrong bytes.
        int iErrorCode = data.ReadInt32();
        ThreeKingdom_GameData.m_ThemeSetting=data.ReadObject<iG01_ThemeSetting>();
        ThreeKingdom_GameData.m_gameSetting = data.ReadObject<iG01_GameSetting>();
        ThreeKingdom_GameData.m_recoverData = data.ReadObject<iG01_RecoverData>();
        ThreeKingdom_GameData.m_curJPBoardValue = data.ReadInt32();

        // Builds a fresh list and copies the recovered reel face into it. Later changes to
        // m_mainReelFace therefore never touch m_recoverData.m_mainReelFace.
        ThreeKingdom_GameData.m_mainReelFace = new List<int>();
        ThreeKingdom_GameData.m_recoverData.m_mainReelFace.ForEach(delegate(int i) { ThreeKingdom_GameData.m_mainReelFace.Add(i); });

        // The handler runs while m_bJoinLobbyComplete is still false. Code inside the handler that
        // checks the flag will see the pre-join state.
        dgJoinLobbyComplete();
        ThreeKingdom_GameData.m_bJoinLobbyComplete = true;

        DebugConsole.Log(DateTime.Now + " \n===== Recv_JoinLobbyComplete OK =====");
        DebugConsole.Log("\nThemeSetting = " + ThreeKingdom_GameData.m_ThemeSetting.toString()
        + "\nm_recoverData = " + ThreeKingdom_GameData.m_recoverData.toString()
        , DebugConsole.MessageType.INPUT);
    }

    //!!
    //スピン成功
    public delegateDef dgSpinAck;
    /// <summary>
    /// Replaces m_mainReelFace and m_winLines with newly read lists instead of updating them in
    /// place. Code holding the old list references keeps stale data.
    /// </summary>
    public void Recv_SpinAck(Command data)
    {
        DebugConsole.Log("===== Recv_SpinAck =====", DebugConsole.MessageType.INPUT);
        int iErrorCode = data.ReadInt32();        //エラーコード
        ThreeKingdom_GameData.m_nextStatus = data.ReadInt32(); //次の動作
        ThreeKingdom_GameData.m_feverSymbol = data.ReadInt32();  //Feverシンボル
        ThreeKingdom_GameData.m_remainingBonusGameTimes = data.ReadInt32();   //Bonus増加ゲーム回数
        ThreeKingdom_GameData.m_totalWin = data.ReadInt32();          //配当合計額
        // ReadVector is used here, whereas the join reply uses ReadObject plus a copy. The two
        // replies lay out the reel face differently on the wire.
        ThreeKingdom_GameData.m_mainReelFace = data.ReadVector<int>();  //スロット配置
        ThreeKingdom_GameData.m_winLines = data.ReadVector<iG01_WinLine>();     //ライン配当情報

        DebugConsole.Log("===== Recv_SpinAck OK =====");
        // Builds a comma-joined log string with a trailing separator. For example, a reel face of
        // 3, 7, 1 logs as "3, 7, 1, ".
        string tmpstr = string.Empty;
        int count = ThreeKingdom_GameData.m_mainReelFace.Count;
        for (int i = 0; i < count; i++)
        {
            tmpstr += ThreeKingdom_GameData.m_mainReelFace[i] + ", ";
        }

        string tmpWL = string.Empty;
        count = ThreeKingdom_GameData.m_winLines.Count;
        for (int i = 0; i < count; i++)
        {
            tmpWL += ThreeKingdom_GameData.m_winLines[i].toString() + ", ";
        }

        DebugConsole.Log(DateTime.Now + " \nnextStatus = " + ThreeKingdom_GameData.m_nextStatus
                                      + "\nfeverSymbol = " + ThreeKingdom_GameData.m_feverSymbol
                                      + "\nremainingBonusGameTimes = " + ThreeKingdom_GameData.m_remainingBonusGameTimes
                                      + "\ntotalWin = " + ThreeKingdom_GameData.m_totalWin
                                      + "\nmainReelFace = " + tmpstr
                                      + "\nwinLines = " + tmpWL
                                      , DebugConsole.MessageType.INPUT);

        // The delegate fires last, after all GameData writes and logging. A handler can rely on
        // nextStatus, totalWin, reel face and win lines all coming from this same reply.
        dgSpinAck();
    }

    //!!
    //スピン失敗
    public delegateDef dgChargeFailed;
    /// <summary>
    /// The four values are read in this fixed order to consume the reply. None of them is stored in
    /// ThreeKingdom_GameData.
    /// </summary>
    public void Recv_ChargeFailed(Command data)
    {
        DebugConsole.Log("===== Recv_ChargeFailed =====", DebugConsole.MessageType.INPUT);
        int totalbet = data.ReadInt32();      //set投げられ額
        int credit = data.ReadInt32();        //保持額
        int maxBet = data.ReadInt32();        //調整後額
        int ackNo = data.ReadInt32();         //エラーコード


        DebugConsole.Log(DateTime.Now + " ===== Recv_ChargeFailed OK =====");

        // No charge details are passed on. The handler sees only ThreeKingdom_GameData as it was
        // before this reply.
        dgChargeFailed();
    }

    //!!
    //mainGame終了
    public delegateDef dgSpinSettleAck;
    /// <summary>
    /// Main-game settlement updates only m_nextStatus. Win and reel values from the preceding spin
    /// reply stay in place for the handler.
    /// </summary>
    public void Recv_SpinSettleAck(Command data)
    {
        DebugConsole.Log("===== Recv_SpinSettleAck =====", DebugConsole.MessageType.INPUT);
        int iErrorCode = data.ReadInt32();        //エラーコード
        ThreeKingdom_GameData.m_nextStatus = data.ReadInt32(); //次の動作

        DebugConsole.Log(DateTime.Now + " ===== Recv_SpinSettleAck OK =====");

        dgSpinSettleAck();
    }


    //!!
    //Feverゲームスピン終了
    public delegateDef dgFeverSpinAck;
    /// <summary>
    /// The layout matches the spin reply, except that a prize-type value follows next status and no
    /// bonus-count value is present.
    /// </summary>
    public void Recv_FeverSpinAck(Command data)
    {
        DebugConsole.Log("===== Recv_FeverSpinAck =====", DebugConsole.MessageType.INPUT);
        int iErrorCode = data.ReadInt32();        //エラーコード
        ThreeKingdom_GameData.m_nextStatus = data.ReadInt32(); //次の動作
        // Stored before m_feverSymbol because the server sends it second. Swapping these reads
        // would exchange the two values.
        ThreeKingdom_GameData.m_feverPrizeType = data.ReadInt32();//グランド役
        ThreeKingdom_GameData.m_feverSymbol = data.ReadInt32();  //Feverシンボル
        ThreeKingdom_GameData.m_totalWin = data.ReadInt32();          //配当合計額
        ThreeKingdom_GameData.m_mainReelFace = data.ReadVector<int>();  //スロット配置
        ThreeKingdom_GameData.m_winLines = data.ReadVector<iG01_WinLine>();     //ライン配当情報

        DebugConsole.Log("===== Recv_FeverSpinAck OK =====");
        string tmpstr = string.Empty;
        int count = ThreeKingdom_GameData.m_mainReelFace.Count;
        for (int i = 0; i < count; i++)
        {
            tmpstr += ThreeKingdom_GameData.m_mainReelFace[i] + ", ";
        }

        string tmpWL = string.Empty;
        count = ThreeKingdom_GameData.m_winLines.Count;
        for (int i = 0; i < count; i++)
        {
            tmpWL += ThreeKingdom_GameData.m_winLines[i].toString() + ", ";
        }
        DebugConsole.Log(DateTime.Now + " \nnextStatus = " + ThreeKingdom_GameData.m_nextStatus
                                    + "\nfeverPrizeType = " + ThreeKingdom_GameData.m_feverPrizeType
                                    + "\nfeverSymbol = " + ThreeKingdom_GameData.m_feverSymbol
                                    + "\ntotalWin = " + ThreeKingdom_GameData.m_totalWin
                                    + "\nmainReelFace = " + tmpstr
                                    + "\nwinLines = " + tmpWL
                                    , DebugConsole.MessageType.INPUT);


        dgFeverSpinAck();
    }

    //!!
    //Feverゲーム終了
    public delegateDef dgFeverSettleAck;
    /// <summary>
    /// Like the main settle reply, this updates only m_nextStatus before notifying.
    /// </summary>
    public void Recv_FeverSettleAck(Command data)
    {
        DebugConsole.Log("===== Recv_FeverSettleAck =====", DebugConsole.MessageType.INPUT);
        int iErrorCode = data.ReadInt32();        //エラーコード
        ThreeKingdom_GameData.m_nextStatus = data.ReadInt32(); //次の動作

        DebugConsole.Log(DateTime.Now + " ===== Recv_FeverSettleAck OK =====");

        dgFeverSettleAck();
    }


    //!!x
    //Dブックのゲーム開始
    public void Recv_DBGameStartAck(Command data)
    {
    }


    //!!x
    //Dブックゲーム中のスピンOK
    public void Recv_DBGameSpinAck(Command data)
    {
    }


    //!!x
    //Dブックゲーム終了
    public void Recv_DBGameSettleAck(Command data)
    {
    }


    //!!x
    //Dブックゲームが途中で失敗
    public void Recv_DBGameChargeFailed(Command data)
    {
    }

    //!!x
    //Dブックゲームを払戻無しで抜ける
    public void Recv_DBGameLeaveAck(Command data)
    {
    }

    //!!
    //Bonusゲームスピン終了
    public delegateDef dgBonusSpinAck;
    /// <summary>
    /// Bonus spins overwrite m_totalWin with the bonus-game running total. After this reply,
    /// m_totalWin no longer holds the last main or fever spin total.
    /// </summary>
    public void Recv_BonusSpinAck(Command data)
    {
        DebugConsole.Log("===== Recv_BonusSpinAck =====", DebugConsole.MessageType.INPUT);
        int iErrorCode = data.ReadInt32();      //エラーコード
        ThreeKingdom_GameData.m_nextStatus = data.ReadInt32(); //次の動作
        ThreeKingdom_GameData.m_level = data.ReadInt32();        //現在レベル
        ThreeKingdom_GameData.m_bonusSymbol = data.ReadInt32();//Bonusシンボル
        // bonusResult is kept only in this local variable for the log line. Handlers cannot read
        // it from ThreeKingdom_GameData.
        int bonusResult = data.ReadInt32();     //宝箱（ベリー屋の結果）
        ThreeKingdom_GameData.m_bonusOdds = data.ReadInt32();  //オッズ
        ThreeKingdom_GameData.m_bonusWin = data.ReadInt32();   //払戻額
        // Both m_totalWin and m_bonusWin are amounts before item adjustment. Display code must
        // apply any item effect itself.
        ThreeKingdom_GameData.m_totalWin = data.ReadInt32();   //BonusGame合計払戻（調整前） ※Itemかけられてない分の払戻額（m_bonusWinも同様)

        DebugConsole.Log("===== Recv_BonusSpinAck OK =====");
        DebugConsole.Log(DateTime.Now + " \nnextStatus = " + ThreeKingdom_GameData.m_nextStatus
                                      + "\nlevel = " + ThreeKingdom_GameData.m_level
                                      + "\nbonusSymbol = " + ThreeKingdom_GameData.m_bonusSymbol
                                      + "\nbonusResult = " + bonusResult
                                      + "\nbonusOdds = " + ThreeKingdom_GameData.m_bonusOdds
                                      + "\nbonusWin = " + ThreeKingdom_GameData.m_bonusWin
                                      + "\ntotalWin = " + ThreeKingdom_GameData.m_totalWin
                                      , DebugConsole.MessageType.INPUT);

        dgBonusSpinAck();
    }

    //!!
    //Bonusゲーム終了
    public delegateDef dgBonusSettleAck;
    public void Recv_BonusSettleAck(Command data)
    {
        DebugConsole.Log("===== Recv_BonusSettleAck =====", DebugConsole.MessageType.INPUT);
        int iErrorCode = data.ReadInt32();      //エラーコード
        ThreeKingdom_GameData.m_nextStatus = data.ReadInt32(); //次の動作
        // This reply writes m_remainingBonusGameTimes after the spin reply set it, so the last
        // settle value is what handlers see when the bonus game ends.
        ThreeKingdom_GameData.m_remainingBonusGameTimes = data.ReadInt32();//残りのゲーム回数

        DebugConsole.Log("===== Recv_BonusSettleAck OK =====");
        DebugConsole.Log(DateTime.Now + " \nnextStatus = " + ThreeKingdom_GameData.m_nextStatus
                                    + "\nremainingBonusGameTimes = " + ThreeKingdom_GameData.m_remainingBonusGameTimes
                                    , DebugConsole.MessageType.INPUT);

        // As with every delegate here, a missing subscriber throws at this call. That happens
        // after all fields are already stored.
        dgBonusSettleAck();
    }
}
