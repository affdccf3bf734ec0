/*
 * Gathers the shared constants, lookup tables and enums of the sic bo game into one class with no
 * methods. Constants and enums are reached through the class name. The odds and bet-limit arrays
 * are instance fields, so code must create a SicBo3DCommon to read them.
 */
using UnityEngine;

public class SicBo3DCommon
{
    public enum SVRPANEL_MENU
    {
        SVRPANEL_ROOMLIST = 1313,
    }
    public const int SICBO_MAX_MACHINE_NUM = 200;
    public const int SICBO_MAX_PATH_ID = 16;
    public const int SICBO_MAX_ROLL_POWER = 3;

    /// <summary>
    /// Indexed by BET_ID, with 50 entries from BET_ID_BIG through BET_ID_TRIPLE_ALL, matching
    /// BET_ID_SIZE. For example, BET_ID_SUM_4 is 23 and BETID_ODDS[23] is 61, the same as SUM_17 at
    /// index 36. The sum entries mirror around SUM_10 and SUM_11, which are both 7.
    /// </summary>
    public int[] BETID_ODDS =
    {
           2,  2,  2,  2,  2,  2,  2,  2,  6,  6,
           6,  6,  6,  6,  6,  6,  6,  6,  6,  6,
           6,  6,  6, 61, 31, 19, 13,  9,  8,  7,
           7,  8,  9, 13, 19, 31, 61, 11, 11, 11, 
          11, 11, 11, 181, 181, 181, 181, 181, 181, 31
    };

    /// <summary>
    /// Holds 20 entries, each 50, so it does not line up with the 50 BET_ID values, and any index
    /// must stay below 20.
    /// </summary>
    public int[] BETID_MINBET =
    {
        50,
        50,
        50,
        50,
        50,
        50,
        50,
        50,

        50,
        50,
        50,
        50,
        50,
        50,
        50,
        50,
        50,
        50,
        50,
        50,
    };

    /// <summary>
    /// Also holds 20 entries. Indices 3 through 16 rise from 400 to 4150 and fall back to 400,
    /// between 5000 at index 2 and 2500 at index 17.
    /// </summary>
    public int[] BETID_MAXBET =
    {
        25000,

        8350,
        5000,
        400,
        850,
        1450,
        2100,
        3100,
        4150,
        4150,
        4150,
        4150,
        3100,
        2100,
        1450,
        850,
        400,

        2500,

        150,
        850,
    };

    public int[] SINGLE_BET_ODDS = { 2, 3, 11 };

    public const int PERIOD_BET_ADDTIONAL_TIME = 0;
    
    public const int PERIOD_PREPARING_TIME = 10000;
    public const int PERIOD_PREPARE_DRAWING_TIME = 5000;
    public const int PERIOD_DRAW_SHOWRESULT_TIME = 10000;
    public const int PERIOD_RESULT_TIME_WIN = 7000;
    public const int PERIOD_RESULT_TIME_NOWIN = 5000;

    public enum USER_GAME_STATE
    {
        USER_GAME_STATE_OFFLINE,
        USER_GAME_STATE_ONLINE,
        USER_GAME_STATE_NEED_RECOVER,
    };

    public enum LOG_REASON_TYPE : uint
    {
        LOG_REASON_NONE,
        LOG_REASON_NORMAL,
    }

    public enum PLAYER_STATE
    {
        PLAYER_STATE_NONE,
        PLAYER_STATE_BETTING,
        PLAYER_STATE_PREPARE_DRAWING,
        PLAYER_STATE_CHARGING,
        PLAYER_STATE_ONCHARGE,
        PLAYER_STATE_DRAWING,
        PLAYER_STATE_RESULTING,
    }

    public enum ROOM_STATE
    {
        /// <summary>
        /// Starting at -1 shifts the rest: ROOM_STATE_BETTING is 0, PREPARE_DRAWING 1, DRAWING 2,
        /// RESULTING 3 and FINISHRESULTING 4. Using a state as an array index must handle the -1
        /// value.
        /// </summary>
        ROOM_STATE_PREPAREING = -1,
        ROOM_STATE_BETTING,
        ROOM_STATE_PREPARE_DRAWING,
        ROOM_STATE_DRAWING,
        ROOM_STATE_RESULTING,
        ROOM_STATE_FINISHRESULTING,
    }

    public enum BET_RESULT_TYPE : uint
    {
        BET_RESULT_SUCCESS,
        BET_RESULT_NOMONEY,
        BET_RESULT_TOTAL_BET_LIMIT,
        BET_RESULT_SINGLE_BET_LIMIT,
        BET_RESULT_NO_BET,
    }

    /// <summary>
    /// The uint underlying type lets a BET_ID be cast without a sign change into uint lists such as
    /// m_vecBetID. Values run 0 to 49, and BET_ID_SIZE is 50, the length of BETID_ODDS.
    /// </summary>
    public enum BET_ID : uint
    {
        BET_ID_BIG,
        BET_ID_SMALL,
        BET_ID_SINGLE_1,
        BET_ID_SINGLE_2,
        BET_ID_SINGLE_3,
        BET_ID_SINGLE_4,
        BET_ID_SINGLE_5,
        BET_ID_SINGLE_6,
        BET_ID_MATCH_1_2,
        BET_ID_MATCH_1_3,
        BET_ID_MATCH_1_4,
        BET_ID_MATCH_1_5,
        BET_ID_MATCH_1_6,
        BET_ID_MATCH_2_3,
        BET_ID_MATCH_2_4,
        BET_ID_MATCH_2_5,
        BET_ID_MATCH_2_6,
        BET_ID_MATCH_3_4,
        BET_ID_MATCH_3_5,
        BET_ID_MATCH_3_6,
        BET_ID_MATCH_4_5,
        BET_ID_MATCH_4_6,
        BET_ID_MATCH_5_6,
        BET_ID_SUM_4,
        BET_ID_SUM_5,
        BET_ID_SUM_6,
        BET_ID_SUM_7,
        BET_ID_SUM_8,
        BET_ID_SUM_9,
        BET_ID_SUM_10,
        BET_ID_SUM_11,
        BET_ID_SUM_12,
        BET_ID_SUM_13,
        BET_ID_SUM_14,
        BET_ID_SUM_15,
        BET_ID_SUM_16,
        BET_ID_SUM_17,
        BET_ID_DOUBLE_1,
        BET_ID_DOUBLE_2,
        BET_ID_DOUBLE_3,
        BET_ID_DOUBLE_4,
        BET_ID_DOUBLE_5,
        BET_ID_DOUBLE_6,
        BET_ID_TRIPLE_1,
        BET_ID_TRIPLE_2,
        BET_ID_TRIPLE_3,
        BET_ID_TRIPLE_4,
        BET_ID_TRIPLE_5,
        BET_ID_TRIPLE_6,
        BET_ID_TRIPLE_ALL,
        BET_ID_SIZE,
    };

    public const int BROADCAST_WIN_MONEY = 10000;
    public const int BROADCAST_NEW_TEXTID = 0;
    public const int BROADCAST_TEXT_ID = 10;

    public const int HOT_HISTORY_COUNT = 4;
    public const int COLD_HISTORY_COUNT = 4;
    public const int BET_HISTORY_COUNT = 20;
    public const int BET_HISTORY_STAT_COUNT = 150;
    /// <summary>
    /// Defined from BET_HISTORY_STAT_COUNT, so changing that constant changes this one too (both
    /// are 150).
    /// </summary>
    public const int BET_HISTORY_SERVER_COUNT = BET_HISTORY_STAT_COUNT;
    public const int PRIZEHISTORY_WIN_LIMIT = 10000;

    //클라이언트 검색창용 키옥스크 최대 개수
    public const int SEARCH_ROOM_KIOSK_MAX_NUM = 2;

    public enum PLAYER_JOINROOM_ERROR : uint
    {
        PLAYER_JOINROOM_SUCCESS,
        PLAYER_JOINROOM_ERR_ROOMID,
        PLAYER_JOINROOM_ROOM_IS_FULL,
        PLAYER_JOINROOM_ALREADY_IN_ROOM,
        PLAYER_JOINROOM_ALL_ROOM_IS_FULL,
    }
    
    public const int SICBO_CHANCE_VERSION = 1;
}
