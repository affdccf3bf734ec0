/*
 * Constants shared by the sender, receiver and local server: command type ids for each direction,
 * result and error codes, bonus symbols, client game states and a symbol id. Server-to-client and
 * client-to-server ids reuse the same numbers, so the direction decides which meaning applies.
 * Each switch uses only one direction's set, which is why their equal values never clash as
 * duplicate case labels. Error codes are negative and grouped by tens: spin, charge, double, and
 * join at -101.
 */
using UnityEngine;

public class ThreeKingdom_Protocol {
    //サーバ -> クライアント
    public const int TK_G2U_JOIN_LOBBY_COMPLETE = 0;       //ゲーム開始情報
    public const int TK_G2U_SPIN_ACK            = 10;      //スピン成功
    /// <summary>
    /// Has no client-to-server counterpart; it arrives in reply to a main spin request.
    /// </summary>
    public const int TK_G2U_CHARGE_FAILED       = 11;      //スピン失敗
    public const int TK_G2U_SPIN_SETTLE_ACK     = 13;      //mainゲーム終了
    public const int TK_G2U_FEVERGAME_SPIN_ACK  = 20;      //Feverゲームスピン成功
    /// <summary>
    /// Settles the fever round; per the comment, the bonus games it awarded are what is settled.
    /// </summary>
    public const int TK_G2U_FEVERGAME_SETTLE_ACK= 21;      //Feverゲーム終了（取得BonusGame回数分がSettle対象）
    public const int TK_G2U_DBGAME_START_ACK    = 30;      //dブックゲーム開始成功
    public const int TK_G2U_DBGAME_SPIN_ACK     = 31;      //dブックゲームスピン成功
    public const int TK_G2U_DBGAME_SETTLE_ACK   = 32;      //dブックゲーム終了
    public const int TK_G2U_DBGAME_CHARGE_FAILED= 33;      //dブックスピン失敗
    public const int TK_G2U_DBGAME_LEAVE_ACK    = 34;      //dブックゲームを払戻無しで抜ける
    public const int TK_G2U_BONUSGAME_SPIN_ACK  = 40;      //Bonusゲームスピン成功
    public const int TK_G2U_BONUSGAME_SETTLE_ACK= 41;      //Bonusゲーム終了

    //クライアント -> サーバ
    public const int TK_U2G_SPIN_REQ             = 10;//スピン
    public const int TK_U2G_SPIN_SETTLE_REQ      = 13;//mainゲーム終了
    public const int TK_U2G_FEVERGAME_SPIN_REQ   = 20;//Feverゲームスピン開始
    public const int TK_U2G_FEVERGAME_SETTLE_REQ = 21;//Feverゲーム終了
    public const int TK_U2G_DBGAME_START_REQ     = 30;//dブックゲーム開始
    public const int TK_U2G_DBGAME_SPIN_REQ      = 31;//dブックゲームスピン
    public const int TK_U2G_DBGAME_SETTLE_REQ    = 32;//dブックゲーム終了
    public const int TK_U2G_DBGAME_LEAVE_REQ     = 34;//dブックゲームを払戻無しで抜ける        
    public const int TK_U2G_BONUSGAME_SPIN_REQ   = 40;//Bonusゲームスピン開始
    public const int TK_U2G_BONUSGAME_SETTLE_REQ = 41;//Bonusゲーム終了
    /// <summary>
    /// 0x64 and 0x65 are 100 and 101, outside the ranges used for game rounds. Neither has a
    /// server-to-client id.
    /// </summary>
    public const int TK_U2G_CHEAT_REQ = 0x64;
    public const int TK_U2G_ALIVE_ACK = 0x65;           //サーバーからのハートビート要求に対するレスポンス

    //結果
    public const int RESULT_SUCCESSFUL = 0;                             //成功

    //スピン時エラー
    public const int SPIN_FAILED_UNKNOWN = -1;                          //サーバエラー
    /// <summary>
    /// Spin errors run from -1 to -3.
    /// </summary>
    public const int SPIN_FAILED_OVER_MAXBET = -2;                      //クレジット投入額超えてる。
    public const int SPIN_FAILED_MINUS_BET = -3;                        //投入額がマイナスになっている。

    //solt　ハマり、食い込み系
    public const int CHARGE_FAILED_UNKNOWN = -10;                       //サーバエラー
    /// <summary>
    /// Charge errors run from -10 to -13.
    /// </summary>
    public const int CHARGE_FAILED_INSUFFICIENT_CREDIT = -11;           //所持クレジット超えてる。
    public const int CHARGE_FAILED_OVER_MAXGATE = -12;                  //上限間口を超えてる。
    public const int CHARGE_FAILED_UNDER_MINGATE = -13;                 //下限の間口を下回っている。

    //Double時のエラー
    public const int DOUBLE_FAILED_OVER_MAXDOUBLE = -20;                //上限倍率考慮
    public const int DOUBLE_FAILED_UNKNOW_DOUBLETYPE = -21;             //不明なダブル
    public const int DOUBLE_FAILED_DIFFERENT_DOUBLEBET_FROM_CLIENT = -22;//クライアントからのダブルが不一致だった場合（サーバエラー）

    //Join時のエラー
    public const int JOIN_LOBBY_FAILED_UNFINISHED_BONUS_GAME_WITH_INCORRECT_THEMEID = -101;//中断していたボーナスゲームが、不正なテーマで

    //Bonusゲームシンボル
    public const int BONUS_SYMBOL_EXIT      = 0;                        //BONUSゲーム終了（BONUSゲームの一区切り:３ゲーム終了後）
    public const int BONUS_SYMBOL_COPPER    = 1;                        //銅
    public const int BONUS_SYMBOL_SILVER    = 2;                        //銀
    public const int BONUS_SYMBOL_GOLD      = 3;                        //金
    public const int BONUS_SYMBOL_CORAL     = 4;                        //珊瑚
    public const int BONUS_SYMBOL_PEARL     = 5;                        //真珠
    public const int BONUS_SYMBOL_NEXT      = 6;                        //次レベルへ（白丁）

    // s001 クライアントの状態分け 基本ゲーム名
    public const int GAME_STU_MAINGAME = 0;                             //Fever確率
    public const int GAME_STU_FEVERGAME = 1;  // Bonus確率
    public const int GAME_STU_BONUSGAME = 2;
    
    /// <summary>
    /// Symbol id 8 stands apart from the bonus symbol numbers above.
    /// </summary>
    public const int GAME_SYMBOLID_CHEST = 8;  // SymbolId ベリー
}
