/*
 * Bridges the Unity game and its host page or lobby. Outgoing commands and data, and incoming ones
 * from the page, are wrapped as JSDataItem entries in m_DataQueue and drained in Update, so
 * sending and handling run on the main thread in queue order. In a web player build, items go out
 * through Application.ExternalCall, and the page is polled until it reports ready; elsewhere only
 * data items are handled, and sends go to MFCSendData. getAccountInfo runs a retrying request for
 * the login record, paced by a timer flag that Update turns into getAccountTimeout calls, and
 * reports a parsed LoginInfo or a disconnect result through a one-shot event.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Timers;

public class JSCommandCode : MonoBehaviour
{
    /// <summary>
    /// Command keys in the 3xx range; MFC_CPU_INFO_REQ is the one sent, from setJSReady.
    /// </summary>
    public const uint MFC_GO_TOP = 301;
    public const uint MFC_CLOSE_WIN = 302;
    public const uint MFC_LOGOUT = 303;
    public const uint MFC_SET_ACCOUNT = 304;
    public const uint MFC_OPEN_GAME = 305;
    public const uint MFC_GET_FOCUS_STATUS = 306;
    public const uint MFC_GET_FOLDER_EXISTS = 307;
    public const uint MFC_CLOSE_GAME = 308;
    public const uint MFC_GET_MEMORY_SIZE = 309;
    public const uint MFC_READ_DATA = 310;
    public const uint MFC_WRITE_DATA = 311;
    public const uint MFC_OPEN_TRAY = 312;
    public const uint MFC_REG_TRAY = 313;
    public const uint MFC_GET_GAME_VERSION = 314;
    public const uint MFC_GET_MACADDRESS = 315;
    public const uint MFC_PATCH_STOP = 316;
    public const uint MFC_CLOSE_ALL_CHILD = 317;
    public const uint MFC_SHOW_LIVEGAME_BROWSER = 318;
    public const uint MFC_CPU_INFO_REQ = 321;

    /// <summary>
    /// Command keys expected back from the host (5xx plus 1000); OnJSRecieveCmd switches on these
    /// and logs any key it doesn't list as unknown.
    /// </summary>
    public const uint MFC_ASK_CLOSE_GAME = 501;
    public const uint MFC_GET_FOCUS_STATUS_ACK = 502;
    public const uint MFC_ALIVE_ERROR = 503;
    public const uint MFC_GET_FOLDER_EXISTS_ACK = 504;
    public const uint MFC_USER_IDLE = 505;
    public const uint MFC_DEMO_IDLE_TIME_OUT = 506;
    public const uint MFC_USER_NOT_IDLE = 507;
    public const uint MFC_GET_MEMORY_SIZE_ACK = 508;
    public const uint MFC_OPEN_GAME_ACK = 509;
    public const uint MFC_READ_DATA_ACK = 510;
    public const uint MFC_GET_GAME_VERSION_ACK = 511;
    public const uint MFC_GET_MACADDRESS_ACK = 512;
    public const uint MFC_PATCH_MSG = 513;
    public const uint MFC_PATCH_PROGRESS = 514;
    public const uint MFC_PATCH_FINISH = 515;
    public const uint MFC_UPDATE_IDLE = 516;
    public const uint MFC_UPDATE_IDLE_TIME_OUT = 517;
    public const uint MFC_CPU_INFO_ACK = 518;
    public const uint MFC_LOBBY_USERDATA_ACK = 1000;




    /// <summary>
    /// Data keys sent with JSSendData: G2P_GET_ACCOUNT_INFO by the account retry loop, and
    /// G2P_ASK_CLOSE_GAME_ACK in reply to P2G_ASK_CLOSE_GAME.
    /// </summary>
    public const uint G2P_GET_ACCOUNT_DONE = 100;
    public const uint G2P_GET_ACCOUNT_INFO = 101;
    public const uint G2P_ASK_CLOSE_GAME_ACK = 102;
    public const uint G2P_CLOSE_ADD_MONEY_MSG = 103;
    public const uint G2P_ADD_CLIENT_MONEY = 104;
    public const uint G2P_GET_CLIENT_MONEY = 105;
    public const uint G2P_CHECK_ALIVE_ACK = 106;
    public const uint G2P_CHECK_ALIVE = 107;
    public const uint G2P_GET_JP = 108;
    public const uint G2P_REQ_RESET_LOBBY = 109; //lobby reset iGP service
    public const uint G2P_CONFIRMED_BET = 112; // 告訴Lobby強迫下注結束

    /// <summary>
    /// Data keys received and dispatched by OnJSRecieveData.
    /// </summary>
    public const uint P2G_ACCOUNT_INFO = 201;
    public const uint P2G_ASK_CLOSE_GAME = 202;
    public const uint P2G_CLOSE_ADD_MONEY_MSG = 203;
    public const uint P2G_UPDATE_CLIENT_MONEY = 204;
    public const uint P2G_UPDATE_CLIENT_MONEY_FAILED = 205;
    public const uint P2G_CHECK_ALIVE = 206;
    public const uint P2G_CHECK_ALIVE_ACK = 207;
    public const uint P2G_UPDATE_CLIENT_MONEY_SUCCESS = 208;
    public const uint P2G_GET_JP_ACK = 209;



    /// <summary>
    /// 300 and 301 reuse numbers from the MFC_ command range (MFC_GO_TOP is also 301). The two sets
    /// never meet in one switch, because data keys and command keys are dispatched by separate
    /// methods, so a new key only has to be unique within its own channel.
    /// </summary>
    public const uint P2G_GIFT_MODE = 300; //進入GIFEMODE
    public const uint P2G_UPDATE_POINTS = 301;//跟新現金



    /// <summary>
    /// isJsConnect becomes true once setJSReady gets "true"; until then the web player path only
    /// polls isJSReady and leaves the queue untouched.
    /// </summary>
    private bool isJsConnect;
    private bool isJsReady;
    /// <summary>
    /// Counts down by frame time. It starts at 0, so the first alive call goes out on the first
    /// connected frame and then every 10 seconds.
    /// </summary>
    private float UnityAliveTimer;

    /// <summary>
    /// Fires every 2000 ms while started, since System.Timers.Timer repeats by default. Elapsed
    /// runs on a thread-pool thread, so its handler only raises getAccountTimedOut.
    /// </summary>
    private System.Timers.Timer getAccountTimer = new System.Timers.Timer(2000);
    /// <summary>
    /// Remaining account requests: getAccountInfo sets it to 10 when it is 0, and a rejected
    /// account string adds one.
    /// </summary>
    private int getAccountRetry = 0;
    /// <summary>
    /// volatile because the timer thread writes it and Update reads it on the main thread.
    /// </summary>
    private volatile bool getAccountTimedOut = false;
    public delegate void JSCmdEventLoginInfoDelegate(LoginInfo accountInfo);
    /// <summary>
    /// One-shot: each delivery path invokes every subscribed callback and then sets the event to
    /// null, so a later request must subscribe again.
    /// </summary>
    public event JSCmdEventLoginInfoDelegate cb_getLoginInfoEvent;

    /// <summary>
    /// FIFO of pending sends and receives: items are appended at the end and taken from index 0. It
    /// is public, so other code can read or add to it directly.
    /// </summary>
    public List<JSDataItem> m_DataQueue = new List<JSDataItem>();
    /// <summary>
    /// True while Update is draining m_DataQueue, so a second drain never starts inside a running
    /// one.
    /// </summary>
    private bool m_isProcing = false;

    /// <summary>
    /// Collects every ':'-separated value passed to setUnityPara; nothing here clears it.
    /// </summary>
    public List<string> m_Params = new List<string>();

    void Awake()
    {
        // Keeps this component alive across scene loads, so queued items and a pending account
        // request survive a level change.
        DontDestroyOnLoad(this);
    }
    /// <summary>
    /// Looks up the GameObject named "MainEntry" on every call, so this component must sit on that
    /// object. It returns null when the object is missing, and GetComponent gives null when the
    /// object lacks this component.
    /// </summary>
    public static JSCommandCode Instance()
    {
        GameObject go = GameObject.Find("MainEntry");
        if (go != null)
        {
            return go.GetComponent<JSCommandCode>();
        }
        else
        {
            Debug.LogWarning("Error! can not find JSCommandCode GameObject");
            return null;
        }
    }
    void Start()
    {
        // Timer ticks that happen before this subscription are not seen.
        getAccountTimer.Elapsed += new ElapsedEventHandler(onAccountTimerElapsed);

    }

    /// <summary>
    /// Only the exact string "true" counts as ready; anything else, including "True", clears
    /// isJsReady but leaves isJsConnect as it was. On ready it tells the page Unity has loaded and
    /// queues a CPU info request, whose MFC_CPU_INFO_ACK reply is passed to GameEngine.SetCPUInfo.
    /// </summary>
    public void setJSReady(string isReady)
    {
        isJsReady = isReady == "true" ? true : false;
        if (isJsReady)
        {
            // isJsConnect is set before the ExternalCall, so the queue starts draining even if
            // that call throws and is only logged.
            try
            {
                isJsConnect = true;
                Application.ExternalCall("setUnityLoaded", 0);

                mfcJSSendCmd((int)MFC_CPU_INFO_REQ, string.Empty);

            }
            catch (System.Exception e)
            {
                DebugConsole.LogError("JS error!! " + e.StackTrace);
            }
        }
        DebugConsole.Log("isJsReady=" + isJsReady);
    }

    public void setUnityPara(string sParams)
    {
        DebugConsole.Log("MFC Paramaters: " + sParams);
        // Split on ':' keeps empty segments, e.g. "a::b" adds "a", "" and "b"; repeated calls
        // append and never replace.
        string[] arrParam = sParams.Split(':');
        foreach(string s in arrParam)
        {
            m_Params.Add(s);
        }
    }

    private void onAccountTimerElapsed(System.Object source, ElapsedEventArgs e)
    {
        getAccountTimedOut = true;
    }

    void Update()
    {
        // Turns the timer thread's flag into a call on the main thread. The flag is cleared first,
        // so a tick that lands during getAccountTimeout is kept for the next frame.
        if (getAccountTimedOut)
        {
            getAccountTimedOut = false;
            getAccountTimeout(null, null);
        }
        if (Application.isWebPlayer)
        {
            if (isJsConnect)
            {
                if (!m_isProcing)
                {
                    m_isProcing = true;
                    JSDataItem item = null;
                    try
                    {
                        // Handlers may enqueue more items (P2G_ASK_CLOSE_GAME queues its reply).
                        // The loop re-reads Count, so those items go out in the same drain.
                        while (m_DataQueue.Count > 0)
                        {
                            item = m_DataQueue[0];
                            Debug.Log("JSCommand::update::Web Player => m_type: " + item.m_type + ", m_key: " + item.m_key);
                            switch (item.m_type)
                            {
                                // Command sends reach the page as "key:arg1" and data sends as
                                // "key:arg1:arg2", both through ExternalCall.
                                case (uint)JSDataItem.DATA_COMMAND_SEND:
                                    {
                                        JSSendCmdStr(item.m_key, item.m_arg1);
                                        break;
                                    }

                                case (uint)JSDataItem.DATA_COMMAND_RECIEVE:
                                    {
                                        OnJSRecieveCmd(item.m_key, item.m_arg1);
                                        break;
                                    }

                                case (uint)JSDataItem.DATA_TEANSFER_SEND:
                                    {
                                        JSSendDataStr(item.m_key, item.m_arg1, item.m_arg2);
                                        break;
                                    }

                                case (uint)JSDataItem.DATA_TEANSFER_RECIEVE:
                                    {
                                        OnJSRecieveData(item.m_key, item.m_arg1);
                                        break;
                                    }

                                // DATA_OTHER items, from JSSendOther, call the page function named
                                // by m_arg1; the key is not used.
                                default:
                                    Application.ExternalCall(item.m_arg1, 0);
                                    break;

                            }
                            // An item is removed only after it has been handled, so it stays at
                            // index 0 while its handler runs.
                            m_DataQueue.RemoveAt(0);
                            item = null;
                        }
                    }
                    catch (System.Exception e)
                    {
                        // On an exception the head item is dropped and draining stops for this
                        // frame; the remaining items wait for the next Update.
                        DebugConsole.LogError("JSCommandCode update web player error:" + e.Message);
                        m_DataQueue.RemoveAt(0);
                        item = null;
                    }
                    m_isProcing = false;
                }

                // Heartbeat to the page, sent only while connected.
                UnityAliveTimer -= Time.deltaTime;
                if (UnityAliveTimer < 0)
                {
                    Debug.Log("SetUnityAlive" + System.DateTime.Now.ToString("HH:mm:ss"));
                    Application.ExternalCall("setUnityAlive");
                    UnityAliveTimer = 10.0f;
                }
            }
            else
            {
                // Polled every frame until setJSReady receives "true"; queued items wait
                // meanwhile.
                Application.ExternalCall("isJSReady");
            }
        }
        else
        {
            //Non Web Palyer
			//Simulate JS here
            if (!m_isProcing)
            {
                // Off the web player only transfer items are acted on: sends go to
                // MFCSendData.SendDataToLobby and receives go to OnJSRecieveData.
                m_isProcing = true;
                JSDataItem item = null;
                try
                {
                    while (m_DataQueue.Count > 0)
                    {
                        item = m_DataQueue[0];
                        Debug.Log("JSCommand::update::PC Version => m_type: " + item.m_type + ", m_key: " + item.m_key);
                        DebugConsole.Log("JSCommand::update::PC Version => m_type: " + item.m_type + ", m_key: " + item.m_key);
                        switch (item.m_type)
                        {

                            case (uint)JSDataItem.DATA_TEANSFER_SEND:
                                {
                                    MFCSendData.Instance().SendDataToLobby(item.m_key, item.m_arg1, item.m_arg2);
                                    break;
                                }

                            case (uint)JSDataItem.DATA_TEANSFER_RECIEVE:
                                {
                                    OnJSRecieveData(item.m_key, item.m_arg1);
                                    break;
                                }

                            // Other item types are removed without effect here; mfcJSSendCmd and
                            // JSSendOther queue nothing off the web player.
                            default:
                                break;
                        }
                        m_DataQueue.RemoveAt(0);
                        item = null;
                    }
                }
                catch (System.Exception e)
                {
                    // Same failure rule as the web path: drop the head item and resume on the next
                    // frame.
                    DebugConsole.LogError("JSCommandCode update pc version error:" + e.Message);
                    m_DataQueue.RemoveAt(0);
                    item = null;
                }
                m_isProcing = false;
            }
        }
    }
    void FixedUpdate()
    {
    }
    /// <summary>
    /// Queues nothing outside the web player. The key is stored as int in the item and cast back to
    /// uint when dispatched.
    /// </summary>
    public void mfcJSSendCmd(uint key, string val)
    {
        if (!Application.isWebPlayer)
        {
            return;
        }
        JSDataItem item = new JSDataItem(JSDataItem.DATA_COMMAND_SEND, (int)key, val, string.Empty);
        addItem(item);
        item = null;
    }
    /// <summary>
    /// Queued on every platform; off the web player, Update hands the item to MFCSendData instead
    /// of the page.
    /// </summary>
    public void JSSendData(uint key, string arg1, string arg2)
    {
        JSDataItem item = new JSDataItem(JSDataItem.DATA_TEANSFER_SEND, (int)key, arg1, arg2);
        addItem(item);
        item = null;
    }
    public void JSSendOther(uint key, string arg1)
    {
        if (!Application.isWebPlayer)
        {
            return;
        }
        JSDataItem item = new JSDataItem(JSDataItem.DATA_OTHER, (int)key, arg1, string.Empty);
        addItem(item);
        item = null;
    }

    private void addItem(JSDataItem item)
    {
        m_DataQueue.Add(item);
    }
    /// <summary>
    /// Fed by JSRecieveCmdStr; incoming commands share the queue with sends, so Update handles
    /// everything in one order.
    /// </summary>
    private void JSRecieveCmd(int key, string val)
    {
        JSDataItem item = new JSDataItem(JSDataItem.DATA_COMMAND_RECIEVE, key, val, string.Empty);
        addItem(item);
        item = null;
    }

    public void JSRecieveData(int key, string val)
    {
        JSDataItem item = new JSDataItem(JSDataItem.DATA_TEANSFER_RECIEVE, key, val, string.Empty);
        addItem(item);
        item = null;
    }

    /// <summary>
    /// Starts or joins the account request. The budget is reset to 10 only when none is left, so a
    /// call while a request is pending adds a callback without extending the budget. The first
    /// G2P_GET_ACCOUNT_INFO goes out on the first tick, not at once. With no reply, requests go out
    /// at about 2, 4 … 20 s, and the eleventh tick, near 22 s, reports
    /// LOCALCONNECT_DISCONNECT_PLATFORM.
    /// </summary>
    public void getAccountInfo(JSCmdEventLoginInfoDelegate cbFunc)
    {
        if (getAccountRetry == 0)
        {
            getAccountRetry = 10;
        }
        getAccountTimer.Start();
        this.cb_getLoginInfoEvent += cbFunc;
    }

    /// <summary>
    /// Handles the P2G_ACCOUNT_INFO payload. A string that LoginInfo.parse accepts ends the
    /// request: the timer stops, the budget is cleared and the callbacks run once. A rejected
    /// string adds one retry and restarts the 2 s timer, so the next request goes out a full period
    /// later.
    /// </summary>
    private void onGetAccountInfo(string accountInfoStr)
    {
        DebugConsole.Log("onGetAccountInfo()");
        LoginInfo accountInfo = null;
        getAccountTimer.Stop();
        accountInfo = LoginInfo.parse(accountInfoStr);
        if (accountInfo != null)
        {
            DebugConsole.Log("accountInfo.baseip:" + accountInfo.baseip);
            DebugConsole.Log("accountInfo.account:" + accountInfo.account);
            getAccountTimer.Stop();
            getAccountRetry = 0;

            // With no subscriber, the parsed record is discarded.
            if (cb_getLoginInfoEvent != null)
            {
                cb_getLoginInfoEvent(accountInfo);
                cb_getLoginInfoEvent = null;
            }
        }
        else
        {
            getAccountRetry++;
            getAccountTimer.Stop();
            getAccountTimer.Start();
        }
    }

    /// <summary>
    /// Update calls this with null for both arguments. While budget remains, each call spends one
    /// retry and queues another account request. With none left, it stops the timer and reports a
    /// LoginInfo whose result is LOCALCONNECT_DISCONNECT_PLATFORM. Any exception leads to the same
    /// failure report, and an exception thrown by a callback during that report is swallowed.
    /// </summary>
    public void getAccountTimeout(System.Object source, ElapsedEventArgs e)
    {
        DebugConsole.Log("getAccountTimeout(): getAccountRetry" + getAccountRetry);
        LoginInfo localLoginInfo;
        try
        {
            if (getAccountRetry > 0)
            {
                getAccountRetry--;
                JSSendData((int)G2P_GET_ACCOUNT_INFO, string.Empty, string.Empty);
                if (getAccountTimer != null)
                {
                    getAccountTimer.Start();
                }
                else
                {
                    DebugConsole.LogError("getAccountTimeout getAccountTimer Error");
                    localLoginInfo = new LoginInfo();
                    localLoginInfo.result = lannelio.GameErrorCode.LOCALCONNECT_DISCONNECT_PLATFORM;
                    if (cb_getLoginInfoEvent != null)
                    {
                        cb_getLoginInfoEvent(localLoginInfo);
                        cb_getLoginInfoEvent = null;
                    }
                }
            }
            else //over retay count
            {
                DebugConsole.LogError("getAccountTimeout retry too many times");
                if (getAccountTimer != null)
                {
                    getAccountTimer.Stop();
                }
                localLoginInfo = new LoginInfo();
                localLoginInfo.result = lannelio.GameErrorCode.LOCALCONNECT_DISCONNECT_PLATFORM;
                if (cb_getLoginInfoEvent != null)
                {
                    cb_getLoginInfoEvent(localLoginInfo);
                    cb_getLoginInfoEvent = null;
                }

            }
        }
        catch (System.Exception)
        {
            try
            {
                localLoginInfo = new LoginInfo();
                localLoginInfo.result = lannelio.GameErrorCode.LOCALCONNECT_DISCONNECT_PLATFORM;
                if (cb_getLoginInfoEvent != null)
                {
                    cb_getLoginInfoEvent(localLoginInfo);
                    cb_getLoginInfoEvent = null;
                }
            }
            catch (System.Exception)
            {
            }
        }

    }




    /////Communicate with JS/////////////////

    private void JSRecieveCmdStr(string allstring)
    {
        // Expects exactly one ':' in "key:value". A value containing ':' or a missing separator
        // makes the message be ignored, and a non-numeric key makes int.Parse throw to the caller.
        Debug.Log("JSCommand::JSRecieveCmdStr => " + allstring);
        string[] splitStr = allstring.Split(':');
        if (splitStr.Length == 2)
        {
            JSRecieveCmd(int.Parse(splitStr[0]), splitStr[1]);
        }
    }
    /// <summary>
    /// Same "key:value" rule as JSRecieveCmdStr; the value reaches OnJSRecieveData through the
    /// queue.
    /// </summary>
    private void JSRecieveDataStr(string allstring)
    {
        Debug.Log("JSCommand::JSRecieveDataStr => " + allstring);
        string[] splitStr = allstring.Split(':');
        if (splitStr.Length == 2)
        {
            JSRecieveData(int.Parse(splitStr[0]), splitStr[1]); // key, data
        }
    }
    private void JSResize(string allstring)
    {
        Debug.Log("JSCommand::JSResize => " + allstring);
        string[] splitStr = allstring.Split(':');
        if (splitStr.Length == 2)
        {
        }
    }
    /// <summary>
    /// The argument is only logged; every call forwards to GameEngine.OnRightMouseClick.
    /// </summary>
    private void RightClick(string allstring)
    {
        Debug.Log("JSCommand::RightClick => " + allstring);
        GameEngine.Instance().OnRightMouseClick();
    }
    /// <summary>
    /// Called from the Update drain; the page function receives key and arg1 joined by ':'.
    /// </summary>
    private void JSSendCmdStr(int key, string arg1)
    {
        Debug.Log("JSCommand::JSSendCmdStr => " + key.ToString() + ":" + arg1);
        Application.ExternalCall("JSSendCmdStr", key.ToString() + ":" + arg1);
    }

    /// <summary>
    /// Joined as "key:arg1:arg2", so an empty arg2 still leaves a trailing ':'.
    /// </summary>
    private void JSSendDataStr(int key, string arg1, string arg2)
    {
        Debug.Log("JSCommand::JSSendDataStr => " + key.ToString() + ":" + arg1 + ":" + arg2);
        Application.ExternalCall("JSSendDataStr", key.ToString() + ":" + arg1 + ":" + arg2);
    }


    ///////Recieve////

    private void OnJSRecieveCmd(int key, string arg1)
    {
        // Most keys are only logged; GameEngine is called for MFC_ASK_CLOSE_GAME, MFC_CPU_INFO_ACK
        // and MFC_GET_FOCUS_STATUS_ACK. Exceptions are caught here, so a failing handler doesn't
        // stop the queue drain.
        uint ukey = (uint)key;
        try
        {
            switch (ukey)
            {
                
                case MFC_LOBBY_USERDATA_ACK:
                    DebugConsole.Log("OnJSRecieveCmd:MFC_LOBBY_USERDATA_ACK");
                    break;
                case MFC_READ_DATA_ACK:
                    DebugConsole.Log("OnJSRecieveCmd:MFC_READ_DATA_ACK");
                    break;
                case MFC_ASK_CLOSE_GAME:
                    {
                        DebugConsole.Log("OnJSRecieveCmd:MFC_ASK_CLOSE_GAME");
                        GameEngine.Instance().onJSAskCloseGame();
                        break;
                    }
                case MFC_USER_NOT_IDLE:
                    DebugConsole.Log("OnJSRecieveCmd:MFC_USER_NOT_IDLE");
                    break;
                case MFC_USER_IDLE:
                    DebugConsole.Log("OnJSRecieveCmd:MFC_USER_IDLE");
                    break;
                case MFC_DEMO_IDLE_TIME_OUT:
                    DebugConsole.Log("OnJSRecieveCmd:MFC_DEMO_IDLE_TIME_OUT");
                    break;
                case MFC_UPDATE_IDLE:
                    DebugConsole.Log("OnJSRecieveCmd:MFC_UPDATE_IDLE");
                    break;
                case MFC_UPDATE_IDLE_TIME_OUT:
                    DebugConsole.Log("OnJSRecieveCmd:MFC_UPDATE_IDLE_TIME_OUT");
                    break;


                case MFC_OPEN_GAME_ACK:
                    DebugConsole.Log("OnJSRecieveCmd:MFC_OPEN_GAME_ACK");
                    break;

                case MFC_CPU_INFO_ACK:
                    DebugConsole.Log("OnJSRecieveCmd:MFC_CPU_INFO_ACK");
                    GameEngine.Instance().SetCPUInfo(arg1);
                    break;
                case MFC_GET_MEMORY_SIZE_ACK:
                    DebugConsole.Log("OnJSRecieveCmd:MFC_GET_MEMORY_SIZE_ACK");
                    break;
                case MFC_GET_MACADDRESS_ACK:
                    DebugConsole.Log("OnJSRecieveCmd:MFC_GET_MACADDRESS_ACK");
                    break;
                case MFC_GET_FOLDER_EXISTS_ACK:
                    DebugConsole.Log("OnJSRecieveCmd:MFC_GET_FOLDER_EXISTS_ACK");
                    break;
                case MFC_GET_GAME_VERSION_ACK:
                    DebugConsole.Log("OnJSRecieveCmd:MFC_GET_GAME_VERSION_ACK");
                    break;
                case MFC_GET_FOCUS_STATUS_ACK:
                    DebugConsole.Log("OnJSRecieveCmd:MFC_GET_FOCUS_STATUS_ACK");
                    // Only "1" counts as focused; "0", an empty string or any other text calls
                    // OnDeactive.
                    if (arg1 == "1")
                    {
                        GameEngine.Instance().OnActive();
                    }
                    else
                    {
                        GameEngine.Instance().OnDeactive();
                    }
                    break;

                case MFC_ALIVE_ERROR:
                    DebugConsole.Log("OnJSRecieveCmd:MFC_ALIVE_ERROR");
                    break;

                default:
                    DebugConsole.Log("OnJSRecieveCmd:Unknow cmd type" + key.ToString() + ":" + arg1);
                    break;
            }
        }
        catch (System.Exception e)
        {
            DebugConsole.LogError("OnJSRecieveCmd:Exception: " + e.ToString());
        }

    }

    private void OnJSRecieveData(int key, string arg1)
    {
        // Exceptions, including int.Parse failures on bad money text, are logged here, and the
        // queue drain continues with the next item.
        uint ukey = (uint)key;
        try
        {
            switch (ukey)
            {
                case P2G_GET_JP_ACK:
                    {
                        DebugConsole.Log("OnJSRecieveData:P2G_GET_JP_ACK");
                        Debug.Log("OnJSRecieveData:P2G_GET_JP_ACK");
                        break;
                    }
                case P2G_GIFT_MODE:
                {
                    // The payload is ";;"-separated, and Split always returns at least one
                    // element, so the length check never skips. "1;;ABC" shows the lock with tip
                    // "ABC", "1" shows it with an empty tip, and "0" or any other integer hides
                    // it; non-numeric text throws.
                    string[] splitStr = arg1.Split(new string[] { ";;" }, System.StringSplitOptions.None);
                    if (splitStr.Length >= 1)
                    {
                        int iGiftMode = int.Parse(splitStr[0]);
                        bool bIsGiftMode = (iGiftMode == 1 ? true : false);
                        string logKeyStr = string.Empty;
                        if (splitStr.Length >= 2)
                        {
                            logKeyStr = splitStr[1];
                        }
                        if (bIsGiftMode)
                        {
                            TopViewModel.Instance().ShowLock();
                            TopViewModel.Instance().SetLockTipText(logKeyStr);
                        }
                        else
                        {
                            TopViewModel.Instance().HideLock();
                        }
                    }
                    break;
                }
                case P2G_UPDATE_POINTS:
                {
                    DebugConsole.Log("P2G_UPDATE_POINTS:" + arg1);
                    string[] splitStr = arg1.Split(new string[] { ";;" }, System.StringSplitOptions.None);
                    if (splitStr.Length >= 1)
                    {
                        // The first field is passed on as text without being parsed.
                        TopViewModel.Instance().SetPointText(splitStr[0]);
                    }
                    break;
                }
              
                case P2G_CHECK_ALIVE:
                    {
                        DebugConsole.Log("OnJSRecieveData:P2G_CHECK_ALIVE");
                        Debug.Log("OnJSRecieveData:P2G_CHECK_ALIVE");
                    }
                    break;

                case P2G_CHECK_ALIVE_ACK:
                    {
                        DebugConsole.Log("OnJSRecieveData:P2G_CHECK_ALIVE_ACK");
                        Debug.Log("OnJSRecieveData:P2G_CHECK_ALIVE_ACK");
                    }
                    break;

                case P2G_ACCOUNT_INFO:
                    {
                        DebugConsole.Log("OnJSRecieveData:P2G_ACCOUNT_INFO");
                        Debug.Log("OnJSRecieveData:P2G_ACCOUNT_INFO");
                        onGetAccountInfo(arg1);
                    }
                    break;

                case P2G_CLOSE_ADD_MONEY_MSG:
                    {
                        DebugConsole.Log("OnJSRecieveData:P2G_CLOSE_ADD_MONEY_MSG");
                        Debug.Log("OnJSRecieveData:P2G_CLOSE_ADD_MONEY_MSG");
                        GameEngine.Instance().onLobbyAddMoneyMsgClose();
                    }
                    break;

                case P2G_ASK_CLOSE_GAME:
                    {
                        DebugConsole.Log("OnJSRecieveData:P2G_ASK_CLOSE_GAME");
                        Debug.Log("OnJSRecieveData:P2G_ASK_CLOSE_GAME");
                        // The reply is queued rather than sent directly and goes out in the
                        // current drain: "1" when GameEngine allows closing, otherwise "0".
                        JSSendData((int)G2P_ASK_CLOSE_GAME_ACK, GameEngine.Instance().CanCloseGame() ? "1" : "0", string.Empty);
                    }
                    break;

                case P2G_UPDATE_CLIENT_MONEY_SUCCESS:
                    {
                        // arg1 must be a bare integer here, unlike P2G_UPDATE_CLIENT_MONEY; the
                        // balance is updated before the success ack is raised.
                        int iMoney = int.Parse(arg1);
                        GameEngine.Instance().updateClientMoney(iMoney);
                        GameEngine.Instance()._addClientMoneyAck(true, iMoney);
                    }
                    break;
                case P2G_UPDATE_CLIENT_MONEY_FAILED:
                    {
                        DebugConsole.Log("OnJSRecieveData:P2G_UPDATE_CLIENT_MONEY_FAILED");
                        Debug.Log("OnJSRecieveData:P2G_UPDATE_CLIENT_MONEY_FAILED");
                        // The failure ack carries the value from arg1, which must also parse as an
                        // integer.
                        int iPoint = int.Parse(arg1);
                        GameEngine.Instance()._addClientMoneyAck(false, iPoint);
                    }
                    break;

                case P2G_UPDATE_CLIENT_MONEY:
                {
                    //arg1可能傳 金額 or timeout msg
                    string[] splitStr = arg1.Split(new string[] { ";;" }, System.StringSplitOptions.None);
                    // Only the first ";;" field is used, e.g. "500;;x" sets 500. A non-numeric
                    // first field throws and is logged by the catch below, leaving the money
                    // unchanged.
                    if (splitStr.Length >= 1)
                    {
                        int iMoney = int.Parse(splitStr[0]);
                        GameEngine.Instance().updateClientMoney(iMoney);
                    }
                    break;
                }
                default:
                    DebugConsole.Log("OnJSRecieveData:Unknow cmd type" + key.ToString() + ":" + arg1);
                    Debug.Log("OnJSRecieveData:Unknow cmd type" + key.ToString() + ":" + arg1);
                    break;
            }
        }
        catch (System.Exception e)
        {
            DebugConsole.LogError("OnJSRecieveData:Exception: " + e.ToString());
            Debug.Log("OnJSRecieveData:Exception: " + e.ToString());
        }
    }
}

/// <summary>
/// Queue entry for m_DataQueue: m_type picks the branch in Update, m_key holds the command or data
/// key, and m_arg1 and m_arg2 carry the payload (m_arg1 is the page function name for DATA_OTHER).
/// </summary>
public class JSDataItem
{
    public const uint DATA_OTHER = 0;           //Other
    public const uint DATA_TEANSFER_SEND = 1;   //JS_sendData
    public const uint DATA_TEANSFER_RECIEVE = 2;//JS_recieveData
    public const uint DATA_COMMAND_SEND = 3;    //JS_sendCmd
    public const uint DATA_COMMAND_RECIEVE = 4; //JS_recieveCmd

    public uint m_type;
    public int m_key;
    public string m_arg1;
    public string m_arg2;
    public uint m_retry;
    public JSDataItem(uint type, int key, string arg1, string arg2)
    {
        m_type = type;
        m_key = key;
        m_arg1 = arg1;
        m_arg2 = arg2;
        m_retry = 3;
    }
}
