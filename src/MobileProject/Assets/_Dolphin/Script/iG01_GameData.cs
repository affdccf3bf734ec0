/*
 * Static fields that hold the current Dolphin round's settings, recovery data, jackpot value, reel
 * face, win lines, fever and bonus values, total bet and a lobby-join flag. Since every field is
 * static, all scenes share one copy, and nothing here resets them after their initial values.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dolphin_GameData
{
   	#region 遊戲資料

    // 遊戲設定值

    public static iG01_GameSetting m_gameSetting;

    public static iG01_ThemeSetting m_ThemeSetting = null;

    // 掉線or離開重回遊戲，儲存舊回合資料

    public static iG01_RecoverData m_recoverData;
    
    // 台面JP值(這個是這場剛開始時的值, ui的顯示值會慢慢加到此值)

    public static int m_curJPBoardValue;

    public static int m_nextStatus;

    // 台面贏取金額

    public static int m_totalWin;

    // 主輪盤盤面

    public static List<int> m_mainReelFace;
   	// 獎線

    public static List<iG01_WinLine> m_winLines;

    // Fever關
    public static int m_feverSymbol;
    public static int m_feverPrizeType;
    public static int m_level;

    // Bonus關

    public static int m_bonusSymbol;
    public static int m_bonusOdds;
    public static int m_bonusWin;

    // 剩餘Bonus次數

    public static int m_remainingBonusGameTimes;
    public static int m_iTotalBet = 0;

    #endregion


    #region 系統狀態

    public static bool m_bJoinLobbyComplete;

    #endregion

}
