/*
 * Defines the serializable records sent when a player joins the Dolphin slot lobby. The
 * join-complete envelope holds a result code, theme limits, odds tables, recovery state and a
 * jackpot value. Each class allocates its nested objects and lists in its constructor. Each lists
 * its fields in GetObjectData, in the same sequence that Dolphin_LocalSever writes and
 * Dolphin_Join_Recv reads the join-lobby payload. Two classes add toString helpers used only for
 * debug logging.
 */
using System;
using System.Collections.Generic;
using Bralefen.Common;
using Bralefen.Serialization;

/// <summary>
/// Envelope for the join-lobby reply; its constructor allocates the three nested records, so none
/// of them is null on a fresh instance.
/// </summary>
public class iG01_JoinLobbyComplete : Serializable
{

    public int m_result;

    public iG01_ThemeSetting m_ThemeSetting;
    public iG01_GameSetting m_gameSetting;
    public iG01_RecoverData m_recoverData;
    public int m_curJPBoardValue;

    public iG01_JoinLobbyComplete()
    {
        m_ThemeSetting = new iG01_ThemeSetting();
        m_gameSetting = new iG01_GameSetting();
        m_recoverData = new iG01_RecoverData();
    }
    /// <summary>
    /// The field order here (result, theme, game setting, recover data, jackpot) is the order
    /// Recv_JoinLobbyComplete reads and JoinLocalServer writes. A field added or moved here has to
    /// be added or moved in both of those as well.
    /// </summary>
    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_result);

        info.AddValue(() => m_ThemeSetting);//ThemeSetting opthionally
        info.AddValue(() => m_gameSetting);//GameSetting
        info.AddValue(() => m_recoverData);//recoverdata
        info.AddValue(() => m_curJPBoardValue);//cururrent jackpot

    }
}

/// <summary>
/// One threshold pairing a bet level with a trigger rate; for example m_percent = 250 is 250 /
/// 10000, or 2.5%.
/// </summary>
public class iG01_PJPLevel : Serializable
{
    public int m_bet;                    //玩家下注額達到多少
    public int m_percent;             //觸發率多少以一萬為基準

    public iG01_PJPLevel()
    {

    }
    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_bet);
        info.AddValue(() => m_percent);

    }
}

/// <summary>
/// Payouts for runs of five, four and three matching symbols; GetObjectData emits them from five
/// down to three.
/// </summary>
public class iG01_GameOdds : Serializable
{
    public int m_odds5Symbol;
    public int m_odds4Symbol;
    public int m_odds3Symbol;

    public iG01_GameOdds()
    {

    }
    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_odds5Symbol);
        info.AddValue(() => m_odds4Symbol);
        info.AddValue(() => m_odds3Symbol);
    }
}

public class iG01_ThemeSetting : Serializable
{
    public float m_Ratio;
    public int m_maxBet;
    public int m_minLineBet;
    public int m_maxLineBet;
    public int m_maxGate;
    public int m_minGate;
    public int m_doubleMaxBet;
    public List<Int16> m_vecLineBetRange;
    public List<iG01_PJPLevel> m_pjpLevel;

    public iG01_ThemeSetting()
    {
        m_vecLineBetRange = new List<Int16>();
        m_pjpLevel = new List<iG01_PJPLevel>();
    }
    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_Ratio);
        info.AddValue(() => m_maxBet);
        info.AddValue(() => m_minLineBet);
        info.AddValue(() => m_maxLineBet);
        info.AddValue(() => m_maxGate);
        info.AddValue(() => m_minGate);
        info.AddValue(() => m_doubleMaxBet);
        info.AddValue(() => m_vecLineBetRange);//variable
        info.AddValue(() => m_pjpLevel);
    }

    /// <summary>
    /// Builds a debug text block. The bet-range list is joined with a trailing separator, so {1, 2,
    /// 5} prints as "1, 2, 5, ", and m_pjpLevel is not printed at all.
    /// </summary>
    public string toString()
    {
        string str = string.Empty;
        for (int i = 0; i < m_vecLineBetRange.Count; i++)
        {
            str = str + m_vecLineBetRange[i] + ", ";

        }

        return "\n===== ThemeSetting =====\n" +
            "m_Ratio = " + m_Ratio +
            "\nm_maxBet = " + m_maxBet +
            "\nm_minLineBet = " + m_minLineBet +
            "\nm_maxLineBet = " + m_maxLineBet +
            "\nm_maxGate = " + m_maxGate +
            "\nm_minGate = " + m_minGate +
            "\nm_doubleMaxBet = " + m_doubleMaxBet +
            "\nm_vecLineBetRange = " + str;
    }
}

/// <summary>
/// Five odds tables, all allocated empty in the constructor, so a fresh instance can be counted or
/// iterated without a null check.
/// </summary>
public class iG01_GameSetting : Serializable
{
    public List<iG01_GameOdds> m_vecMainSymbolOdds;
    public List<Int32> m_vecAllSameSymbolOdds;
    public List<Int32> m_vecBonusSymbolOdds;
    public List<Int32> m_vecBonusLevelOdds;
    public List<Int32> m_vecDoubleSymbolOdds;

    public iG01_GameSetting()
    {
        m_vecMainSymbolOdds = new List<iG01_GameOdds>();
        m_vecAllSameSymbolOdds = new List<int>();
        m_vecBonusSymbolOdds = new List<int>();
        m_vecBonusLevelOdds = new List<int>();
        m_vecDoubleSymbolOdds = new List<int>();
    }
    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_vecMainSymbolOdds);
        info.AddValue(() => m_vecAllSameSymbolOdds);
        info.AddValue(() => m_vecBonusSymbolOdds);
        info.AddValue(() => m_vecBonusLevelOdds);
        info.AddValue(() => m_vecDoubleSymbolOdds);

    }
}

/// <summary>
/// Snapshot of status, reel face, bet and line selection, and fever and bonus progress, delivered
/// inside the join-lobby reply; Recv_JoinLobbyComplete copies its reel face into the live reel
/// list.
/// </summary>
public class iG01_RecoverData : Serializable
{
    public int m_status;
    public List<Int32> m_mainReelFace;

    public int m_curLineBet;
    public int m_curSelectLine;
    public int m_feverPrizeType;
    public int m_feverSymbol;
    public int m_feverTotalWin;
 
    public int m_remainingBonusGameTimes;
    public int m_bonusGamePrevResult;
    public int m_bonusGameLevel;
    public int m_bonusGameTotalWin;

    public iG01_RecoverData()
    {
        m_mainReelFace = new List<int>();
    }
    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_status);
        info.AddValue(() => m_mainReelFace);
        info.AddValue(() => m_curLineBet);
        info.AddValue(() => m_curSelectLine);
        info.AddValue(() => m_feverPrizeType);
        info.AddValue(() => m_feverSymbol);
        info.AddValue(() => m_feverTotalWin);
        info.AddValue(() => m_remainingBonusGameTimes);
        info.AddValue(() => m_bonusGamePrevResult);
        info.AddValue(() => m_bonusGameLevel);
        info.AddValue(() => m_bonusGameTotalWin);
    }

    /// <summary>
    /// Prints only m_status and the reel face; with the local server's payload it shows m_status =
    /// 0 followed by the 15 face values, each followed by ", ".
    /// </summary>
    public string toString()
    {
        string str = string.Empty;
        for (int i = 0; i < m_mainReelFace.Count; i++)
        {
            str = str + m_mainReelFace[i] + ", ";

        }

        return "===== RecoverData =====\n"
            + "m_status = " + m_status
             + "\nm_mainReelFace = " + str;
    }

}
