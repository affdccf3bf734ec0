/*
 * Static store for values read from game-server commands. The join-lobby handler fills the theme,
 * game and recover settings and the jackpot value. Later spin and settle handlers overwrite the
 * status, win, reel and bonus fields, and the spin sender records the total bet. Every field is
 * static, so each new packet replaces the earlier values and readers see only what arrived last.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------------------------------------
// ゲームサーバーから送られてくるデータを保存する場所
// 要は入れ物
//----------------------------------------------------------------------------
public class ThreeKingdom_GameData {
    public static iG01_ThemeSetting m_ThemeSetting = null;//テーマに関するゲーム設定
    public static iG01_GameSetting m_gameSetting;   //ゲーム設定
    public static iG01_RecoverData m_recoverData;   //状態復帰データ

    public static int m_curJPBoardValue = 0;        //Jackpot累積額
    public static int m_nextStatus = 0;             //状態遷移ID
    public static int m_totalWin = 0;               //winof至幕の合計額

    /// <summary>
    /// Seeded as a copy of the recover data's reel list on join, then replaced outright by the list
    /// read from each spin ack.
    /// </summary>
    public static List<int> m_mainReelFace = null;          //リール配置情報
    public static List<iG01_WinLine> m_winLines = null;             //Line情報

    //Feverゲーム
    public static int m_feverSymbol;                //Feverシンボル
    public static int m_feverPrizeType;             //Fever時のグランド役（MAJOR_PRIZE、FIRST_PRIZE等）

    //Bonusゲーム
    public static int m_level = 0;                  //現在レベル
    public static int m_bonusSymbol;                //Bonusシンボル
    public static int m_bonusOdds;                  //現在オッズ
    public static int m_bonusWin;                   //現在オッズの払戻額
    public static int m_remainingBonusGameTimes;    //Bonus残りゲーム回数

	public static int m_iTotalBet = 0;//**add 今回のTotalBet自記録//

    //------------------------------------
    // クライアント用
    //------------------------------------
    public static bool m_bJoinLobbyComplete = false;    //Lobby参加完了
}
