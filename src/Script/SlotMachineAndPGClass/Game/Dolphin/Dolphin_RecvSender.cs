/*
 * Receives server messages for the Dolphin slot game, decodes each payload in a fixed field order
 * into the static Dolphin_GameData fields, and then notifies listeners through parameterless
 * callbacks. One instance, created by a static field initializer, registers OnCommand with
 * iG_cmdSender, which routes each Command by its type to one Recv_ handler. Each handler reads the
 * payload, stores the values, logs them through DebugConsole, and only then calls its delegate, so
 * listeners read the values that just arrived. The join-lobby reply also starts the
 * Dolphin_Join_Send sender.
 */
using System;
using System.Collections.Generic;
using Dolphin;
using Bralefen.Common;
using Bralefen.Serialization;

public class Dolphin_Join_Recv
{
    /// <summary>
    /// Each callback is called directly from its Recv_ handler with no null check, so it must be
    /// assigned before its message can arrive.
    /// </summary>
    public delegateDef dgJoinLobbyComplete;
    public delegateDef dgSpinAck;
    public delegateDef dgChargeFailed;
    public delegateDef dgSpinSettleAck;
    public delegateDef dgFeverSpinAck;
    public delegateDef dgFeverSettleAck;
    public delegateDef dgBonusSpinAck;
    public delegateDef dgBonusSettleAck;

    private static Action<int> fp;

    /// <summary>
    /// While the static initializer is constructing the first instance, m_Instance is still null,
    /// so only that instance registers OnCommand; any instance made later with new skips
    /// registration.
    /// </summary>
    public Dolphin_Join_Recv()
    {
        if (m_Instance == null)
        {
            iG_cmdSender.Instance.setRecvFunc(OnCommand);

        }
    }

    /// <summary>
    /// Built on the class's first static use, and that construction is what hooks this class into
    /// iG_cmdSender.
    /// </summary>
    private static Dolphin_Join_Recv m_Instance = new Dolphin_Join_Recv();
    public static Dolphin_Join_Recv Instance
    {
        get
        {
            return m_Instance;
        }
    }

    /// <summary>
    /// Dispatches on command.type; a type with no case is ignored. Each handler that is called
    /// reads the command's payload itself.
    /// </summary>
    public void OnCommand(Command command)
    {
        switch (command.type)
        {
            case Dolphin_Protocol.DOLPHIN_G2U_JOIN_LOBBY_COMPLETE:      //JoinLobby完成  joinLobbyack
                Dolphin_Join_Recv.Instance.Recv_JoinLobbyComplete(command);
                // init runs only after the lobby data has been stored and dgJoinLobbyComplete has
                // returned, so the sender starts with game data already in place.
                Dolphin_Join_Send.Instance.init();
                break;
            case Dolphin_Protocol.DOLPHIN_G2U_SPIN_ACK:                //Spin開始          spinack
                Dolphin_Join_Recv.Instance.Recv_SpinAck(command);
                break;
            case Dolphin_Protocol.DOLPHIN_G2U_CHARGE_FAILED:                //收錢結果
                Dolphin_Join_Recv.Instance.Recv_ChargeFailed(command);
                break;
            case Dolphin_Protocol.DOLPHIN_G2U_SPIN_SETTLE_ACK:              //Spin  結算          settleack
                Dolphin_Join_Recv.Instance.Recv_SpinSettleAck(command);
                break;
            case Dolphin_Protocol.DOLPHIN_G2U_FEVERGAME_SPIN_ACK:           //開始免費遊戲        feverspinack
                Dolphin_Join_Recv.Instance.Recv_FeverSpinAck(command);
                break;
            case Dolphin_Protocol.DOLPHIN_G2U_FEVERGAME_SETTLE_ACK:         //Spin  結算
                Dolphin_Join_Recv.Instance.Recv_FeverSettleAck(command);
                break;
            // The DB game messages are accepted but not acted on, and their Recv_DBGame handlers
            // are never called from here.
            case Dolphin_Protocol.DOLPHIN_G2U_DBGAME_START_ACK:
                break;
            case Dolphin_Protocol.DOLPHIN_G2U_DBGAME_SPIN_ACK:
                break;
            case Dolphin_Protocol.DOLPHIN_G2U_DBGAME_SETTLE_ACK:
                break;
            case Dolphin_Protocol.DOLPHIN_G2U_DBGAME_CHARGE_FAILED:
                break;
            case Dolphin_Protocol.DOLPHIN_G2U_DBGAME_LEAVE_ACK:
                break;
            case Dolphin_Protocol.DOLPHIN_G2U_BONUSGAME_SPIN_ACK:           //紅包  開始                  bonusspinack
                Dolphin_Join_Recv.Instance.Recv_BonusSpinAck(command);
                break;
            case Dolphin_Protocol.DOLPHIN_G2U_BONUSGAME_SETTLE_ACK:         //紅包  結束
                Dolphin_Join_Recv.Instance.Recv_BonusSettleAck(command);
                break;
        }


    }

    /// <summary>
    /// The payload order is result, theme setting, game setting, recover data, then jackpot board
    /// value; reads must follow that order or every later field is read from the wrong bytes.
    /// </summary>
    public void Recv_JoinLobbyComplete(Command data)
    {
        DebugConsole.Log("===== Recv_JoinLobbyComplete =====", DebugConsole.MessageType.INPUT);

        // The result code is read only to move past it; it is not checked.
        int result = data.ReadInt32();

        Dolphin_GameData.m_ThemeSetting = data.ReadObject<iG01_ThemeSetting>();
        Dolphin_GameData.m_gameSetting = data.ReadObject<iG01_GameSetting>();
        Dolphin_GameData.m_recoverData = data.ReadObject<iG01_RecoverData>();
        Dolphin_GameData.m_curJPBoardValue = data.ReadInt32();

        // The recovered reel face is copied element by element into a new list, so later edits to
        // m_mainReelFace leave m_recoverData.m_mainReelFace unchanged.
        Dolphin_GameData.m_mainReelFace = new List<int>();
        Dolphin_GameData.m_recoverData.m_mainReelFace.ForEach(i => Dolphin_GameData.m_mainReelFace.Add(i));

        dgJoinLobbyComplete();

        //是否收到JoinLobbyCommad
        Dolphin_GameData.m_bJoinLobbyComplete = true;


        DebugConsole.Log(DateTime.Now + " \n===== Recv_JoinLobbyComplete OK =====");
        DebugConsole.Log("\nThemeSetting = " +
            Dolphin_GameData.m_ThemeSetting.toString() +

             "\nm_recoverData = " +
             Dolphin_GameData.m_recoverData.toString(), DebugConsole.MessageType.INPUT);
    }

    /// <summary>
    /// The payload order is result, next status, fever symbol, remaining bonus game times, total
    /// win, reel face vector, then win line vector. Whole lists replace m_mainReelFace and
    /// m_winLines.
    /// </summary>
    public void Recv_SpinAck(Command data)
    {
        DebugConsole.Log("===== Recv_SpinAck =====", DebugConsole.MessageType.INPUT);

        int result = data.ReadInt32();
        Dolphin_GameData.m_nextStatus = data.ReadInt32();
        Dolphin_GameData.m_feverSymbol = data.ReadInt32();
        Dolphin_GameData.m_remainingBonusGameTimes = data.ReadInt32();
        Dolphin_GameData.m_totalWin = data.ReadInt32();

        Dolphin_GameData.m_mainReelFace = data.ReadVector<Int32>();
        Dolphin_GameData.m_winLines = data.ReadVector<iG01_WinLine>();

        DebugConsole.Log("===== Recv_SpinAck OK =====");

        // Builds the log text only; a reel face of 3, 5, 7 becomes "3, 5, 7, " with a trailing
        // separator.
        string str = string.Empty;
        int max = Dolphin_GameData.m_mainReelFace.Count;
        for (int i = 0; i < max; i++)
        {
            str = str + Dolphin_GameData.m_mainReelFace[i] + ", ";
        }

        string str2 = string.Empty;
        max = Dolphin_GameData.m_winLines.Count;
        for (int i = 0; i < max; i++)
        {
            str2 = str2 + Dolphin_GameData.m_winLines[i].toString() + ", ";
        }

        DebugConsole.Log(DateTime.Now + " "
            + "\nnextStatus = " + Dolphin_GameData.m_nextStatus
            + "\nfeverSymbol = " + Dolphin_GameData.m_feverSymbol
            + "\nremainingBonusGameTimes = " + Dolphin_GameData.m_remainingBonusGameTimes
            + "\ntotalWin = " + Dolphin_GameData.m_totalWin
            + "\nmainReelFace = " + str
            + "\nwinLines = " + str2
            , DebugConsole.MessageType.INPUT);

        // Called after all fields are stored and logged, so the listener reads this spin's values.
        dgSpinAck();

    }

    /// <summary>
    /// The four values are read into locals and only the log and callback follow, so
    /// Dolphin_GameData is not changed by a failed charge.
    /// </summary>
    public void Recv_ChargeFailed(Command data)
    {
        DebugConsole.Log("===== Recv_ChargeFailed =====", DebugConsole.MessageType.INPUT);

        int result = data.ReadInt32();
        int insufficientCredit = data.ReadInt32();
        int maxGate = data.ReadInt32();
        int minGate = data.ReadInt32();

        DebugConsole.Log(DateTime.Now + " ===== Recv_ChargeFailed OK =====");

        dgChargeFailed();
    }

    /// <summary>
    /// Only the next status is stored. The result code before it is read and passed over.
    /// </summary>
    public void Recv_SpinSettleAck(Command data)
    {
        DebugConsole.Log("===== Recv_SpinSettleAck =====", DebugConsole.MessageType.INPUT);

        int result = data.ReadInt32();
        Dolphin_GameData.m_nextStatus = data.ReadInt32();

        DebugConsole.Log(DateTime.Now + " ===== Recv_SpinSettleAck OK =====");

        dgSpinSettleAck();
    }

    /// <summary>
    /// Differs from the spin ack in its fields: after next status it carries the fever prize type,
    /// with no remaining bonus game count.
    /// </summary>
    public void Recv_FeverSpinAck(Command data)
    {
        DebugConsole.Log("===== Recv_FeverSpinAck =====", DebugConsole.MessageType.INPUT);

        int result = data.ReadInt32();
        Dolphin_GameData.m_nextStatus = data.ReadInt32();
        Dolphin_GameData.m_feverPrizeType = data.ReadInt32();
        Dolphin_GameData.m_feverSymbol = data.ReadInt32();
        Dolphin_GameData.m_totalWin = data.ReadInt32();

        //reels
        Dolphin_GameData.m_mainReelFace = data.ReadVector<Int32>();
        Dolphin_GameData.m_winLines = data.ReadVector<iG01_WinLine>();

        DebugConsole.Log("===== Recv_FeverSpinAck OK =====");

        string str = string.Empty;
        int max = Dolphin_GameData.m_mainReelFace.Count;
        for (int i = 0; i < max; i++)
        {
            str = str + Dolphin_GameData.m_mainReelFace[i] + ", ";
        }

        string str2 = string.Empty;
        max = Dolphin_GameData.m_winLines.Count;
        for (int i = 0; i < max; i++)
        {
            str2 = str2 + Dolphin_GameData.m_winLines[i].toString() + ", ";
        }

        DebugConsole.Log(DateTime.Now + " "
            + "\nnextStatus = " + Dolphin_GameData.m_nextStatus
            + "\nfeverPrizeType = " + Dolphin_GameData.m_feverPrizeType
            + "\nfeverSymbol = " + Dolphin_GameData.m_feverSymbol
            + "\ntotalWin = " + Dolphin_GameData.m_totalWin
            + "\nmainReelFace = " + str
            + "\nwinLines = " + str2
            , DebugConsole.MessageType.INPUT);

        dgFeverSpinAck();
    }

    /// <summary>
    /// Like the spin settle, it keeps only the next status before it notifies listeners.
    /// </summary>
    public void Recv_FeverSettleAck(Command data)
    {
        DebugConsole.Log("===== Recv_FeverSettleAck =====", DebugConsole.MessageType.INPUT);

        int result = data.ReadInt32();
        Dolphin_GameData.m_nextStatus = data.ReadInt32();

        DebugConsole.Log(DateTime.Now + " ===== Recv_FeverSettleAck OK =====");

        dgFeverSettleAck();
    }

    /// <summary>
    /// Empty; the DB game messages do not reach these methods.
    /// </summary>
    public void Recv_DBGameStartAck(Command data)
    {

    }

    public void Recv_DBGameSpinAck(Command data)
    {

    }

    public void Recv_DBGameSettleAck(Command data)
    {

    }

    public void Recv_DBGameChargeFailed(Command data)
    {

    }

    public void Recv_DBGameLeaveAck(Command data)
    {

    }

    /// <summary>
    /// Reads eight integers in order; bonusResult is logged but not stored, while level, symbol,
    /// odds, bonus win and total win go to Dolphin_GameData.
    /// </summary>
    public void Recv_BonusSpinAck(Command data)
    {
        DebugConsole.Log("===== Recv_BonusSpinAck =====", DebugConsole.MessageType.INPUT);

        int result = data.ReadInt32();
        Dolphin_GameData.m_nextStatus = data.ReadInt32();
        Dolphin_GameData.m_level = data.ReadInt32();
        Dolphin_GameData.m_bonusSymbol = data.ReadInt32();
        int bonusResult = data.ReadInt32();
        Dolphin_GameData.m_bonusOdds = data.ReadInt32();
        Dolphin_GameData.m_bonusWin = data.ReadInt32();
        Dolphin_GameData.m_totalWin = data.ReadInt32();

        DebugConsole.Log("===== Recv_BonusSpinAck OK =====");
        DebugConsole.Log(DateTime.Now + " "
            + "\nnextStatus = " + Dolphin_GameData.m_nextStatus
            + "\nlevel = " + Dolphin_GameData.m_level
            + "\nbonusSymbol = " + Dolphin_GameData.m_bonusSymbol
            + "\nbonusResult = " + bonusResult
            + "\nbonusOdds = " + Dolphin_GameData.m_bonusOdds
            + "\nbonusWin = " + Dolphin_GameData.m_bonusWin
            + "\ntotalWin = " + Dolphin_GameData.m_totalWin
            , DebugConsole.MessageType.INPUT);

        dgBonusSpinAck();
    }

    /// <summary>
    /// Stores the next status and the remaining bonus game count, which the spin ack also writes,
    /// so whichever message comes last sets it.
    /// </summary>
    public void Recv_BonusSettleAck(Command data)
    {
        DebugConsole.Log("===== Recv_BonusSettleAck =====", DebugConsole.MessageType.INPUT);

        int result = data.ReadInt32();
        Dolphin_GameData.m_nextStatus = data.ReadInt32();
        Dolphin_GameData.m_remainingBonusGameTimes = data.ReadInt32();

        DebugConsole.Log("===== Recv_BonusSettleAck OK =====");
        DebugConsole.Log(DateTime.Now + " "
            + "\nnextStatus = " + Dolphin_GameData.m_nextStatus
            + "\nremainingBonusGameTimes = " + Dolphin_GameData.m_remainingBonusGameTimes
            , DebugConsole.MessageType.INPUT);

        dgBonusSettleAck();
    }


    /// <summary>
    /// The one callback shape used by every dg field; it takes no data, so listeners read the
    /// results from Dolphin_GameData.
    /// </summary>
    public delegate void delegateDef();
}
