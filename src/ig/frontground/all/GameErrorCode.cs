/*
 * Holds the numeric error codes used across the client and turns a code into display text read
 * from an XML string table. Using the type creates its single instance, and that constructor
 * starts an asynchronous WWW request for ErrorCodeStringTable.xml in the streaming assets folder.
 * When that request is done, OnConfigLoaded must be called to parse the text into the shared
 * XmlDocument and dispose the request. GetMsg then scans that document for a msg element whose
 * code attribute matches. Until a load succeeds, GetMsg returns an undefined-error string instead.
 */
using System;
using UnityEngine;
using System.Xml;





namespace lannelio
{
    public class GameErrorCode
    {
        /// <summary>
        /// Starts empty and only OnConfigLoaded fills it, so lookups made before a successful load
        /// find no msg elements.
        /// </summary>
        private XmlDocument m_xml;
        /// <summary>
        /// Public, so its isDone can be checked from outside before OnConfigLoaded runs;
        /// OnConfigLoaded disposes it on every path.
        /// </summary>
        public WWW xml_file;
        public GameErrorCode()
        {
            m_xml = new XmlDocument();
            // A null resolver stops LoadXml from fetching any external DTDs or entities that the
            // table refers to.
            m_xml.XmlResolver = null;

            string file_path;
            if(Application.platform == RuntimePlatform.WebGLPlayer)
                file_path = Application.streamingAssetsPath + "/ErrorCodeStringTable.xml";
            else
                file_path = "file://"+Application.dataPath + "/StreamingAssets/ErrorCodeStringTable.xml";
            // The request runs asynchronously; its text is read later, in OnConfigLoaded, not
            // here.
            xml_file = new WWW(file_path);


        }
        #region public static int
        /// <summary>
        /// These codes are uint, so they can go straight to GetMsg. Values are not unique across
        /// groups: ACCESSDENIED_UNDEFINED and JOINGAME_ISUCCESS are both 0, so both resolve to the
        /// same table entry.
        /// </summary>
        public static readonly uint ACCESSDENIED_UNDEFINED = 0;
        public static readonly uint ACCESSDENIED_USER_NAME_NOT_FOUND = 1;
        public static readonly uint ACCESSDENIED_DUPLICATE_LOGIN = 2;
        public static readonly uint ACCESSDENIED_PASSWORD_INCORRECT = 3;
        public static readonly uint ACCESSDENIED_USER_NAME_IS_EMPTY = 4;
        public static readonly uint ACCESSDENIED_INVALID_PROTOCOL_VERSION = 5;
        public static readonly uint ACCESSDENIED_NO_BASE = 6;
        public static readonly uint ACCESSDENIED_REGISTER_BASE_FAIL = 7;
        public static readonly uint ACCESSDENIED_L1_REJECT = 8;
        public static readonly uint INVALID_PROTOCOL_VERSION = 9;
        public static readonly uint ACCESSDENIED_NO_NICKNAME = 10;
        public static readonly uint ACCESSDENIED_UNKNOWN = 11;
        public static readonly uint NO_BASE = 27;
        public static readonly uint PERMISSION_TYPE_TIMEOUT = 32;

        public static readonly uint LOGINFAILED_VERIFY_FAILED     = 100; // 验证失败
        public static readonly uint LOGINFAILED_LOGIN_FAILED      = 101; // 登录GPC失败
        public static readonly uint LOGINFAILED_ACCOUNT_HK        = 150; //帳號被鎖
        public static readonly uint LOGINFAILED_UNKNOWN           = 190; // 未知错误

        public static readonly uint DISCONNECTED_NETWORK_FAILED = 200;
        public static readonly uint DISCONNECTED_ACCESS_DENIED = 201;
        public static readonly uint DISCONNECTED_WRONG_PROTOCOL = 202;

        public static readonly uint DISCONNECTED_USER_REQUEST = 203;
        public static readonly uint DISCONNECTED_TIMEOUT = 204;
        public static readonly uint DISCONNECTED_NETWORK_SHUTDOWN = 205;
        public static readonly uint DISCONNECTED_RESET_BY_PEER = 206;
        public static readonly uint DISCONNECTED_STILL_ONLINE = 220;
        public static readonly uint DISCONNECTED_MASTER_KICKED = 222;
        public static readonly uint DISCONNECTED_USER_SHUTDOWN = 224;
        public static readonly uint DISCONNECTED_GAME_SERVER_SHUTDOWN = 225;
        public static readonly uint DISCONNECTED_PACKAGE_OVERLOAD = 226;
        public static readonly uint DISCONNECTED_USING_SPEEDER = 240;
        public static readonly uint DISCONNECTED_TABLE_TIMEOUT = 241;
        public static readonly uint DISCONNECTED_ACCOUNT_DATABASE_ERROR = 242;
        public static readonly uint DISCONNECTED_BILL_DATABASE_EEROR = 243;
        public static readonly uint DISCONNECTED_GAME_DATABASE_ERROR = 244;
        public static readonly uint DISCONNECTED_TRY_PASSWORD_TOO_MANY_TIMES = 245;
        public static readonly uint DISCONNECTED_COMMAND_ERROR = 246;
        public static readonly uint DISCONNECTED_BASE_SERVER_SHUTDOWN = 260;
        public static readonly uint DISCONNECTED_GAME_SERVER_DISCONNECT = 261;
        public static readonly uint DISCONNECTED_USER_LEAVE_GAME = 262;
        public static readonly uint DISCONNECTED_BASE_SERVER_DISCONNECT = 263;
        public static readonly uint DISCONNECTED_BASE_CLEANUP = 264;
        public static readonly uint DISCONNECTED_BASE_CANCEL_JOIN_GAME = 265;
        public static readonly uint DISCONNECTED_JOIN_GAME_SERVER_EXCEPTION = 266;
        public static readonly uint DISCONNECTED_USER_TABLE_IS_FULL = 267;
        public static readonly uint DISCONNECTED_USER_IS_DUPLICATED = 268;
        public static readonly uint DISCONNECTED_UNDISCONNECTED = 270;
        public static readonly uint DISCONNECTED_UNDEFINED = 271;

        public static readonly uint JOINGAME_ISUCCESS = 0;
        public static readonly uint JOINGAME_INVALID_THEME_NAME = 310;
        public static readonly uint JOINGAME_THEME_NOT_ACTIVE = 311;
        public static readonly uint JOINGAME_GAME_SERVER_TIMEOUT = 312;
        public static readonly uint JOINGAME_USER_IP_NOT_ALLOWED = 313;
        public static readonly uint JOINGAME_VERSION_NOT_MATCHED = 314;
        public static readonly uint JOINGAME_USER_ALREADY_JOINED = 315;
        public static readonly uint JOINGAME_CANNOT_JOIN_MORE_GAMES = 316;

        // When the multi routers are enabled, some of them may be disabled temporarily.
        // This error code is used for user asking re-join later.
        public static readonly uint JOINGAME_TEMPORARY_NOT_ALLOW = 317;
        public static readonly uint JOINGAME_PREPARING_SHUTDOWN = 318;

        public static readonly uint JOINGAME_THEME_IS_FULL = 330;
        public static readonly uint JOINGAME_USER_IS_DUPLICATE = 331;
        public static readonly uint JOINGAME_GAME_SERVER_IS_SHUTTINGDOWN = 332;
        public static readonly uint JOINGAME_GAME_SERVER_HAS_EXCEPTION = 333;
        public static readonly uint JOINGAME_GAME_SERVER_BAD_REJECTION = 334;

        public static readonly uint JOINGAME_REJECTED = 380;
        public static readonly uint JOINGAME_MONEY_IS_BELOW_MINIMUM = 381;
        public static readonly uint JOINGAME_MONEY_IS_ABOVE_MAXIMUM = 382;
        public static readonly uint JOINGAME_LEVEL_IS_BELOW_MINIMUM = 383;
        public static readonly uint JOINGAME_LEVEL_IS_ABOVE_MAXIMUM = 384;
        public static readonly uint JOINGAME_REPEATED_DISCONNECT = 385;
        public static readonly uint JOINGAME_CONTEST_FINISHED = 386;
        public static readonly uint JOINGAME_CONTEST_ADMISSION_NOT_PAID = 387;
        public static readonly uint JOINGAME_UNJOINED = 395;
        public static readonly uint JOINGAME_UNDEFINED = 396;

        public static readonly uint LEAVEGAME_USER_REQUEST = 400;
        public static readonly uint LEAVEGAME_GAME_DISCONNECT = 402;
        public static readonly uint LEAVEGAME_BASE_DISCONNECT = 403;
        public static readonly uint LEAVEGAME_MASTER_KICK = 404;
        public static readonly uint LEAVEGAME_USER_DISCONNECT = 407;
        public static readonly uint LEAVEGAME_GAME_SERVER_SHUTDOWN = 425;
        public static readonly uint LEAVEGAME_USING_SPEEDER = 440;
        public static readonly uint LEAVEGAME_TABLE_TIMEOUT = 441;
        public static readonly uint LEAVEGAME_GAME_DATABASE_ERROR = 444;
        public static readonly uint LEAVEGAME_TRY_PASSWORD_TOO_MANY_TIMES = 445;
        public static readonly uint LEAVEGAME_COMMAND_ERROR = 446;
        public static readonly uint LEAVEGAME_JOIN_GAME_EXCEPTION = 466;
        public static readonly uint LEAVEGAME_MONEY_IS_BELOW_MINIMUM = 481;
        public static readonly uint LEAVEGAME_MONEY_IS_ABOVE_MAXIMUM = 482;
        public static readonly uint LEAVEGAME_LEVEL_IS_BELOW_MINIMUM = 483;
        public static readonly uint LEAVEGAME_LEVEL_IS_ABOVE_MAXIMUM = 484;
        public static readonly uint LEAVEGAME_REPEATED_DISCONNECT = 485;
        public static readonly uint LEAVEGAME_CONTEST_FINISHED = 486;
        public static readonly uint LEAVEGAME_CONTEST_ADMISSION_NOT_PAID = 487;
        public static readonly uint LEAVEGAME_UNLEFT = 495;
        public static readonly uint LEAVEGAME_UNDEFINED = 496;

        /// <summary>
        /// The int groups from here on need a cast before they go to GetMsg(uint). Every value is
        /// positive, so the cast keeps the number; for example, 1104 stays 1104.
        /// </summary>
        public static readonly int ERRORID_CLIENT_MONEY_ERROR = 1104;
        public static readonly int ERRORID_PLAYER_ALREADY_IN_ROOM = 1103;
        public static readonly int ERRORID_THIS_ROOM_ID_IS_INVALID = 1102;
        public static readonly int ERRORID_ALL_ROOMS_ARE_FULL = 1101;
        public static readonly int ERRORID_THIS_ROOM_IS_FULL = 1100;
        public static readonly int LOCALCONNECT_GAME_REQ_RESET_LOBBY = 1006;
        public static readonly int LOCALCONNECT_LOBBY_ALIVE_TIMEOUT = 1005;
        public static readonly int LOCALCONNECT_GAME_ALIVE_TIMEOUT = 1004;
        public static readonly int LOCALCONNECT_DISCONNECT_PLATFORM = 1003;
        public static readonly int ERR_GAMENAME_DUPLICATE = 1002;
        public static readonly int ERR_INVALID_GAMENAME = 1001;
        public static readonly int ERR_FAIL_SET_GAMENAME_SUFFIX = 1000;

        /// <summary>
        /// Private base for the block below, where each code is this value plus an offset, so
        /// INSUFFICIENT_AMOUNT is 2001 and ADD_CLIENT_MONEY_TIMEOUT is 2029. Static readonly fields
        /// initialize in textual order, so this line must stay above the fields that add to it.
        /// Otherwise they would read 0 and come out as 1, 2 and so on.
        /// </summary>
        private static readonly int GameErrorSince = 2000;
        public static readonly int INSUFFICIENT_AMOUNT = GameErrorSince + 1;
        public static readonly int SERVER_RESPONSE_ERROR = GameErrorSince + 2;
        public static readonly int WANT_QUIT = GameErrorSince + 3;
        public static readonly int IDLE_TIMEOUT = GameErrorSince + 4;
        public static readonly int CANNOT_BACKTO_THEME = GameErrorSince + 5;
        public static readonly int EXPIRE_MAX_CREDIT = GameErrorSince + 6; // 2006
        public static readonly int BET_ERROR = GameErrorSince + 7;
        public static readonly int SERVER_RESPONSE_DATA_ERROR = GameErrorSince + 8;
        public static readonly int JOIN_LOBBY_FAIL = GameErrorSince + 9;
        public static readonly int SERVER_RESPONSE_ERROR_MAINGAME_SPIN_ACK = GameErrorSince + 10;
        public static readonly int SERVER_DATA_ERROR_MAINGAME_SPIN_ACK = GameErrorSince + 11;
        public static readonly int SERVER_RESPONSE_ERROR_FREEGAME_SPIN_ACK = GameErrorSince + 12;
        public static readonly int SERVER_DATA_ERROR_FREEGAME_SPIN_ACK = GameErrorSince + 13;
        public static readonly int SERVER_RESPONSE_ERROR_DOUBLEGAME_ACK = GameErrorSince + 14;
        public static readonly int SERVER_DATA_ERROR_DOUBLEGAME_ACK = GameErrorSince + 15;
        public static readonly int SERVER_RESPONSE_ERROR_BONUS1_ACK = GameErrorSince + 16;
        public static readonly int SERVER_DATA_ERROR_BONUS1_ACK = GameErrorSince + 17;
        public static readonly int SERVER_RESPONSE_ERROR_BONUS2_ACK = GameErrorSince + 18;
        public static readonly int SERVER_DATA_ERROR_BONUS2_ACK = GameErrorSince + 19;
        public static readonly int SERVER_RESPONSE_ERROR_BONUS3_ACK = GameErrorSince + 20;
        public static readonly int SERVER_DATA_ERROR_BONUS3_ACK = GameErrorSince + 21;
        public static readonly int SERVER_KICKOUT = GameErrorSince + 22;
        public static readonly int SERVER_TOOLONG_NOT_RESPONSE_CLIENT = GameErrorSince + 23;
        public static readonly int SERVER_TOOLONG_NOT_RESPONSE_SERVER = GameErrorSince + 24;
        public static readonly int BET_ERROR_MAX_BET = GameErrorSince + 25;
        public static readonly int BET_ERROR_MIN_BET = GameErrorSince + 26;
        public static readonly int BET_ERROR_DATA = GameErrorSince + 27;
        //Double wild
        public static readonly int DOUBLE_UP_LIMIT_REACHED = GameErrorSince + 28;
        //GetMoney request timeout, for Game Client get Money time out
        public static readonly int ADD_CLIENT_MONEY_TIMEOUT = GameErrorSince + 29;

        public static readonly int CLIENT_WARNING_IDLE_TOO_LONG = 9101;
        public static readonly int CLIENT_WARNING_IDLE_TOO_LONG_NEW = 9102;
        public static readonly int CLIENT_IDLE_TOO_LONG_CLOSED = 9103;
        public static readonly int CLIENT_MSG_IDLE_TOO_LONG = 9201;
        public static readonly int ERRORID_MAX_GAMES_WERE_OPENED = 100101;
        public static readonly int CONFIRM_BACKTO_THEMELIST = 100102;
        public static readonly int CONFIRM_COMPLETE_GAME_BEFORE_QUIT = 100103;
        public static readonly int SYSTEM_LOADER_FAILED = 100104;

        //poker account setting
        public static readonly int ERRORID_COIN_NOT_ENOUGH = 210601;
        public static readonly int ERRORID_SUSPEND_PLAY_TOO_LONG = 210602;
        public static readonly int ERRORID_EXCHANGE_ONLINE_LINK_FAILED = 210603;
        //quality control
        public static readonly int ERRORID_PERFORMANCE_QUALITY = 210604;
        public static readonly int ERRORID_PERFORMANCE_QUALITY_STOP_AUTOPLAY = 210605;
        public static readonly int ERRORID_NET_QUALITY = 210606;
        public static readonly int ERRORID_NET_QUALITY_STOP_AUTOPLAY = 210607;
        public static readonly int ERRORID_COIN_NOT_ENOUGH_MUSEUM = 210608;
        public static readonly int ERRORID_LOADER_FAILED = 210609;
        #endregion public static int
        #region singleton
        /// <summary>
        /// Declared after every code field, so those fields are already set when the constructor
        /// runs. Because this initializer runs at or before the first access to any static field,
        /// reading even a constant starts the XML download.
        /// </summary>
        private static readonly GameErrorCode s_instance = new GameErrorCode();
        public static GameErrorCode instance
        {
            get { return s_instance; }
        }


        /// <summary>
        /// Must be called once, after the request has finished.
        /// </summary>
        public void OnConfigLoaded()
        {
            // A request still in progress and a finished request with an error both take the
            // warning branch. The request is still disposed there, which leaves m_xml empty so
            // GetMsg returns only fallback strings.
            if (xml_file.isDone && xml_file.error == null)
            {
                try
                {
                    // The text is read only after the checks above confirm the download completed
                    // without error.
                    string test = xml_file.text;
                    // Cuts everything before the first <data> tag, such as an XML declaration or a
                    // byte-order mark, so LoadXml starts at that element. If <data> is absent,
                    // IndexOf gives -1, Substring throws, and the catch logs a parse failure.
                    test = test.Substring(test.IndexOf("<data>"));
                    m_xml.LoadXml(test);

                    DebugConsole.Log("load ErrorCodeStringTable.xml success.");
                }
                catch (Exception e)
                {
                    DebugConsole
                        .LogError("ErrorCodeStringTable.xml parse fail: " + e.StackTrace);
                }
            }
            else
            {
                DebugConsole
                    .LogWarning("ErrorCodeStringTable.xml read error![" + xml_file.error + "]");
            }

            // Runs after success and failure alike, so xml_file cannot be read again after this
            // call.
            xml_file.Dispose();
        }

   

        /// <summary>
        /// Walks every msg element in document order on each call and returns the inner text of the
        /// first one whose code attribute parses to the requested value. For example, with no entry
        /// for 203, or before a successful load, it returns "Undefined Error:203". Every msg
        /// element visited must carry a code attribute holding a valid uint, since a missing or
        /// non-numeric one throws out of this method.
        /// </summary>
        public string GetMsg(uint code)
        {
            string ret = "Undefined Error:" + code;
            XmlNodeList nodeList = m_xml.GetElementsByTagName("msg");
            if (nodeList != null)
            {
                foreach (XmlNode node in nodeList)
                {
                    if (uint.Parse(node.Attributes["code"].Value) == code)
                    {
                        ret = node.InnerText;
                        // Stopping at the first match means a code listed twice in the table
                        // resolves to its earlier entry.
                        break;
                    }
                }
            }

            return ret;
        }

        #endregion singleton

    }

}
