/// <summary>
/// Holds the Dolphin command numbers and result codes shared by sender, receiver and local server.
/// Server-to-client (G2U) and client-to-server (U2G) types use the same value for a request and its
/// reply: spin 10, settle 13, fever 20 and 21, bonus 40 and 41. A switch can therefore list only
/// one direction's set, or it gets duplicate case labels. Result codes are negative and grouped by
/// range: -1 to -3 spin, -10 to -13 charge, -20 to -22 double, -101 join lobby. GAME_STU values 0
/// to 2 name the main, fever and bonus states.
/// </summary>
public class Dolphin_Protocol
{
    public const int DOLPHIN_G2U_JOIN_LOBBY_COMPLETE = 0;        //JoinLobby完成  joinLobbyack
    public const int DOLPHIN_G2U_SPIN_ACK = 10;                //Spin開始          spinack
    public const int DOLPHIN_G2U_CHARGE_FAILED = 11;           //收錢結果
    public const int DOLPHIN_G2U_SPIN_SETTLE_ACK = 13;         //Spin  結算          settleack
    public const int DOLPHIN_G2U_FEVERGAME_SPIN_ACK = 20;      //開始免費遊戲        feverspinack
    public const int DOLPHIN_G2U_FEVERGAME_SETTLE_ACK = 21;    //Spin  結算        
    public const int DOLPHIN_G2U_DBGAME_START_ACK = 30;
    public const int DOLPHIN_G2U_DBGAME_SPIN_ACK = 31;
    public const int DOLPHIN_G2U_DBGAME_SETTLE_ACK = 32;
    public const int DOLPHIN_G2U_DBGAME_CHARGE_FAILED = 33;
    public const int DOLPHIN_G2U_DBGAME_LEAVE_ACK = 34;
    public const int DOLPHIN_G2U_BONUSGAME_SPIN_ACK = 40;        //紅包  開始                  bonusspinack
    public const int DOLPHIN_G2U_BONUSGAME_SETTLE_ACK = 41;      //紅包  結束

    public const int DOLPHIN_U2G_SPIN_REQ = 10;             //一般遊戲Spin
    public const int DOLPHIN_U2G_SPIN_SETTLE_REQ = 13;      //Spin結算
    public const int DOLPHIN_U2G_FEVERGAME_SPIN_REQ = 20;      //免費遊戲Spin
    public const int DOLPHIN_U2G_FEVERGAME_SETTLE_REQ = 21;    //Spin結算
    public const int DOLPHIN_U2G_DBGAME_START_REQ = 30;
    public const int DOLPHIN_U2G_DBGAME_SPIN_REQ = 31;
    public const int DOLPHIN_U2G_DBGAME_SETTLE_REQ = 32;
    public const int DOLPHIN_U2G_DBGAME_LEAVE_REQ = 34;
    public const int DOLPHIN_U2G_BONUSGAME_SPIN_REQ = 40;    //紅包遊戲Spin
    public const int DOLPHIN_U2G_BONUSGAME_SETTLE_REQ = 41;  //Spin結算

    public const int DOLPHIN_U2G_CHEAT_REQ = 100;                //作弊指令
    public const int DOLPHIN_U2G_ALIVE_ACK = 101;

    #region common

    //error code
    public const int RESULT_SUCCESSFUL = 0;
    public const int SPIN_FAILED_UNKNOWN = -1,
                    SPIN_FAILED_OVER_MAXBET = -2,
                    SPIN_FAILED_MINUS_BET = -3;
    public const int CHARGE_FAILED_UNKNOWN = -10,
                     CHARGE_FAILED_INSUFFICIENT_CREDIT = -11,
                     CHARGE_FAILED_OVER_MAXGATE = -12,
                     CHARGE_FAILED_UNDER_MINGATE = -13;
    public const int DOUBLE_FAILED_OVER_MAXDOUBLE = -20,
                     DOUBLE_FAILED_UNKNOW_DOUBLETYPE = -21,
                     DOUBLE_FAILED_DIFFERENT_DOUBLEBET_FROM_CLIENT = -22;

    //joinlobby
    public const int JOIN_LOBBY_FAILED_UNFINISHED_BONUS_GAME_WITH_INCORRECT_THEMEID = -101;

    public const int BONUS_SYMBOL_EXIT = 0,
                     BONUS_SYMBOL_COPPER = 1,
                     BONUS_SYMBOL_SILVER = 2,
                     BONUS_SYMBOL_GOLD = 3,
                     BONUS_SYMBOL_CORAL = 4,
                     BONUS_SYMBOL_PEARL = 5,
                     BONUS_SYMBOL_NEXT = 6;

    public const int GAME_STU_MAINGAME = 0, GAME_STU_FEVERGAME = 1, GAME_STU_BONUSGAME = 2;

    #endregion

    #region iG01  SLOTGAME
    public const int GAME_SYMBOLID_CHEST = 8;

    #endregion
}
