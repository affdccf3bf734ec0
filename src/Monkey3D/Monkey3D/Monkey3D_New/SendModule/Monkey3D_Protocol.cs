/// <summary>
/// Holds the protocol constants shared by the local server and the client handlers. G2U codes are
/// what the server sends and U2G codes are what the client sends. Some values are reused across the
/// two directions, such as 1 for join-room request and ack, 10 for bet request and ack, and 4 and 5
/// for drawing and resulting, so the direction of travel tells them apart. Enum ordinals are
/// compared directly with ints from the wire or from the game state, and EM_PLAYER_JOINROOM_ERROR
/// is turned into a name with Enum.GetName, so reordering members changes their meaning. Bet IDs
/// 0–11 combine four people with three colors, and 12–14 are the baccarat bets.
/// </summary>
public class Monkey3D_Protocol   {
    #region Protocol
    public const int MONKEY3D_G2U_JOIN_LOBBY_COMPLETE = 0;
    public const int MONKEY3D_G2U_JOIN_ROOM_ACK = 1;
    public enum EM_PLAYER_JOINROOM_ERROR{
        PLAYER_JOINROOM_SUCCESS,
        PLAYER_JOINROOM_ERR_ROOMID,
        PLAYER_JOINROOM_ROOM_IS_FULL,
        PLAYER_JOINROOM_ALREADY_IN_ROOM,
        PLAYER_JOINROOM_ALL_ROOM_IS_FULL,
        PLAYER_JOINROOM_CLIENT_VERSION_INVALID,
    }

    public const int MONKEY3D_G2U_BET_ACK = 10;
    public enum EM_BET_RESULT_TYPE{                       // 投注結果類型
        BET_RESULT_SUCCESS,                     //成功
        BET_RESULT_NOMONEY,                     //餘額不足
        BET_RESULT_TOTAL_BET_LIMIT,             //總押注注碼超過進退雙方額度
        BET_RESULT_SINGLE_BET_LIMIT,            //單項成功超過限制
        BET_RESULT_GATE_LIMIT,                  //低於進退碼限制
        BET_RESULT_NO_BET,                      //格與此局不合
        BET_RESULT_ERROR_TIMING,                //停止押注後又押注，押注時機錯誤
        BET_RESULT_NO_RECIEVE_BET,
    }
    public const int MONKEY3D_G2U_UPDATE_BET_STATE = 20;

    public const int MONKEY3D_G2U_GAME_BETTING = 2;

    public const int MONKEY3D_G2U_GAME_STOP_BETTING = 3;

    public const int MONKEY3D_G2U_GAME_DRAWING = 4;
    public const int MONKEY3D_G2U_GAME_RESULTING = 5;

    public const int MONKEY3D_U2G_JOIN_ROOM_REQ = 1;
    public const int MONKEY3D_U2G_BET_REQ = 10;
    public const int MONKEY3D_U2G_GAME_DRAWING_ACK = 4;
    public const int MONKEY3D_U2G_GAME_RESULTING_ACK = 5;
    public const int MONKEY3D_U2G_CHEAT_REQ = 30;
    public const int MONKEY3D_U2G_CLIENT_LOG = 40;

    public enum EM_GAME_STATE {
        GAME_STATE_PREPARE,		// 00 初始化
        GAME_STATE_WAIT,		// 01 等待下一局
        GAME_STATE_BETTING,		// 02 押注中
        GAME_STATE_PLAY,		// 03 主遊戲播放
        GAME_STATE_SETTLE,		// 04 結算中
        GAME_STATE_EXIT,         // 05 結束遊戲
    }

    public const int SYMBOL_BACCARAT_NONE = -1;
    public const int SYMBOL_BACCARAT_BANKER = 0;
    public const int SYMBOL_BACCARAT_DRAW = 1;
    public const int SYMBOL_BACCARAT_PLAYER = 2;

    public const int MAIN_PRIZE_ERROR = -1;
    public const int MAIN_PRIZE_NORMAL = 0;
    public const int MAIN_PRIZE_HIGH_ODDS = 1;
    public const int MAIN_PRIZE_SAME_PEOPLE = 2;
    public const int MAIN_PRIZE_LAST_1 = 3;
    public const int MAIN_PRIZE_LAST_2 = 4;
    public const int MAIN_PRIZE_LAST_3 = 5;
    public const int MAIN_PRIZE_RANDOM = 6;
    public const int MAIN_PRIZE_FOUR_SIDE = 7;
    public const int MAIN_PRIZE_FOUR_PEOPLE = 8;
    public const int MAIN_PRIZE_ALL_BULL = 9;
    public const int MAIN_PRIZE_ALL_MONK = 10;
    public const int MAIN_PRIZE_ALL_PIG = 11;
    public const int MAIN_PRIZE_ALL_MONKEY = 12;
    public const int MAIN_PRIZE_ALL_RED = 13;
    public const int MAIN_PRIZE_ALL_GREEN = 14;
    public const int MAIN_PRIZE_ALL_YELLOW = 15;
    public const int MAIN_PRIZE_ALL_LIGHT = 16;
    public const int MAIN_PRIZE_BONUS = 17;

    public const int PEOPLE_NONE = 0;
    public const int PEOPLE_MONKEY = 1;
    public const int PEOPLE_PIG = 2;
    public const int PEOPLE_MONK = 3;
    public const int PEOPLE_BULL = 4;

    public const int COLOR_ERROR = 0;
    public const int COLOR_RED = 1;
    public const int COLOR_GREEN = 2;
    public const int COLOR_YELLOW = 3;

    public const int ENEMY_NONE = 0;
    public const int ENEMY_GOD = 1;
    public const int ENEMY_DRAGON = 2;
    public const int ENEMY_PRINCESS = 3;
    public const int ENEMY_SPIDER = 4;

    public const int BET_ID_MAIN_MONKEY_RED = 0;
    public const int BET_ID_MAIN_MONKEY_GREEN = 1;
    public const int BET_ID_MAIN_MONKEY_YELLOW = 2;
    public const int BET_ID_MAIN_PIG_RED = 3;
    public const int BET_ID_MAIN_PIG_GREEN = 4;
    public const int BET_ID_MAIN_PIG_YELLOW = 5;
    public const int BET_ID_MAIN_MONK_RED = 6;
    public const int BET_ID_MAIN_MONK_GREEN = 7;
    public const int BET_ID_MAIN_MONK_YELLOW = 8;
    public const int BET_ID_MAIN_BULL_RED = 9;
    public const int BET_ID_MAIN_BULL_GREEN = 10;
    public const int BET_ID_MAIN_BULL_YELLOW = 11;
    public const int BET_ID_BACCARAT_DRAW = 12;
    public const int BET_ID_BACCARAT_BANKER = 13;
    public const int BET_ID_BACCARAT_PLAYER = 14;
    #endregion

}
