/*
 * Runs as the persistent MonoBehaviour on the MainEntry object: it sequences config loading,
 * tracks the player's balance and relays messages between the game and its host page or MFC shell.
 * On Start a chain of coroutines waits for three XML files in turn and then applies the debug
 * setting. In client-money mode addClientMoney applies each balance change locally at once and
 * queues it. Update then sends the queue one request at a time; an ack or the 8-second timer ends
 * each request, and a timeout fails the in-flight and queued requests and logs out. Quits not
 * started by Close are cancelled and turned into a prompt governed by m_canCloseGame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using lannelio;

public class GameEngine : MonoBehaviour
{
    public LoginInfo m_accountInfo = new LoginInfo();

    bool m_isFocus = false;
    /// <summary>
    /// When true, the balance lives in m_nowClientMoney, is changed locally first, and each change
    /// is forwarded to the lobby through m_AddClientMoneyQueue. When false, OnMoneyChanged copies
    /// the server balance into m_nowClientMoney instead. SetDebugMode can only clear this flag.
    /// </summary>
    bool m_isClientMoneyMode = true;

    public float m_LoadingProcess = 0;

    private bool m_isFinishLoadingConfig = false;
    string m_sCPUInfo = string.Empty;
    int m_nowClientMoney = 0;

    /// <summary>
    /// Balance changes already applied locally but not yet sent; Update sends the head once no
    /// request is in flight.
    /// </summary>
    public List<AddClientMoneyItem> m_AddClientMoneyQueue = new List<AddClientMoneyItem>();
    /// <summary>
    /// The request awaiting an ack or a timeout; while it is non-null, _addLobbyClientMoney sends
    /// nothing else.
    /// </summary>
    AddClientMoneyItem m_now_AddClientMoneyItem = null;
    bool m_isSendingAddClientMoney = false;

    bool m_isOnJSAskCloseGame = false;
    bool m_isOnJSAskCloseGameFromMFC = false;
    /// <summary>
    /// Restarted for CLIENT_MONEY_CHANGE_TIMEOUT ms each time a request is sent and stopped by the
    /// ack. The static constant is initialized before this instance field, so the interval is set
    /// at construction.
    /// </summary>
    System.Timers.Timer m_addClientMoneyTimeoutTimer = new System.Timers.Timer(CLIENT_MONEY_CHANGE_TIMEOUT);
    bool m_canCloseGame = true;
    bool m_isAddClientMoneyTimeout = false;
    /// <summary>
    /// Set only by Close; OnApplicationQuit cancels any quit that arrives while it is still false.
    /// </summary>
    bool m_readyCloseGame = false;

    bool m_isDevelopDebug = false;
    bool m_isVIPMode = false;
    /// <summary>
    /// Set by OnRightMouseClick and cleared by Update on the second pass that sees it;
    /// m_LastRightMouseClick holds the previous pass's value.
    /// </summary>
    bool m_isRightMouseClick = false;
    bool m_LastRightMouseClick = false;

    bool m_isCheckLobbyAlive = false;

    public static uint CLIENT_MONEY_CHANGE_TIMEOUT = 8000;	//unit:ms

    /// <summary>
    /// Deposit and cash-out texts waiting to be confirmed; entry 0 is the one on screen, and new
    /// entries are inserted at the front.
    /// </summary>
    List<string> m_AddMoneyMsgQueue = new List<string>();

    public bool IsFinishLoadingConfig()
    {
        return m_isFinishLoadingConfig;
    }

    public bool IsClientMoneyMode()
    {
        return m_isClientMoneyMode;
    }

    public string GetCPUInfo()
    {
        return m_sCPUInfo;
    }

    public void SetCPUInfo(string sInfo)
    {
        m_sCPUInfo = sInfo;
    }

    public bool IsDevelopDebug()
    {
        return m_isDevelopDebug;
    }

    public void SetVipMode(bool bVIPMode)
    {
        m_isVIPMode = bVIPMode;
    }

    public bool IsVIPMode()
    {
        return m_isVIPMode;
    }

    void Awake()
    {
        // Keeps this component alive across scene loads, so Instance can still find it after a
        // scene change.
        DontDestroyOnLoad(this);

        TopViewModel.Instance().ShowHideTopFrame(false);
    }

    public static GameEngine Instance()
    {
        // Looks the object up by name on every call, so callers get null when no MainEntry object
        // exists; they get whatever GetComponent returns if it has no GameEngine.
        GameObject go = GameObject.Find("MainEntry");
        if (go != null)
        {
            return go.GetComponent<GameEngine>();
        }
        return null;
    }

    // Use this for initialization
    void Start()
    {
        m_sCPUInfo = SystemInfo.processorType;

        // Elapsed fires on a thread-pool thread, so the handler only raises a flag and Update runs
        // the timeout handling on the main thread.
        m_addClientMoneyTimeoutTimer.Elapsed += (source, e) => m_isAddClientMoneyTimeout = true;

        // Starts the loader chain: config, then error codes, then settings, each awaited before
        // the next begins. IsFinishLoadingConfig turns true only after the last one.
        StartCoroutine("waitGameConfig");
    }

    IEnumerator waitGameConfig()
    {
        // Polls the WWW download every 0.1 s, then hands parsing to the loader.
        while (lannelio.GameConfig_IG.instance.xml_file.isDone == false)
        {
            yield return new WaitForSeconds(0.1f);
        }

        lannelio.GameConfig_IG.instance.OnConfigLoaded();

        StartCoroutine("waitGameErrorCode");
    }

    IEnumerator waitGameErrorCode()
    {
        while (lannelio.GameErrorCode.instance.xml_file.isDone == false)
        {
            yield return new WaitForSeconds(0.1f);
        }

        lannelio.GameErrorCode.instance.OnConfigLoaded();

        StartCoroutine("waitGameSetting");
    }

    IEnumerator waitGameSetting()
    {
        while (lannelio.GameSetting.instance.xml_file.isDone == false)
        {
            yield return new WaitForSeconds(0.1f);
        }

        lannelio.GameSetting.instance.OnConfigLoaded();

        OnConfigLoadFinsish();
    }

    private void OnConfigLoadFinsish()
    {
        DebugConsole.Log("OnConfigLoadFinsish");

        // Debug mode is on only for the exact string "1"; a missing node or attribute yields "0".
        SetDebugMode(GameConfig_IG.instance.GetDebugValue() == "1" ? true : false);

        m_isFinishLoadingConfig = true;
    }

    public void SetDebugMode(bool bDebug)
    {
        m_isDevelopDebug = bDebug;
        // Because each flag is ANDed with its current value, it can only go from true to false.
        // SetDebugMode(true) followed by SetDebugMode(false) leaves client-money mode off.
        m_isClientMoneyMode = m_isClientMoneyMode && !m_isDevelopDebug;
        m_isCheckLobbyAlive = m_isCheckLobbyAlive && !m_isDevelopDebug;
        if (!m_isClientMoneyMode)
        {
            m_addClientMoneyTimeoutTimer.Stop();
        }
        else
        {
            m_addClientMoneyTimeoutTimer.Stop();
        }
    }

    public string GetLoginIP()
    {
        return GameConfig_IG.instance.GetLoginServerIP();
    }

    public void SetVersion(string sVersion)
    {
        TopViewModel.Instance().SetVersionText(sVersion);
    }

    public void SetCanCloseGame(bool bCanClose)
    {
        m_canCloseGame = bCanClose;
    }

    public bool CanCloseGame()
    {
        return m_canCloseGame;
    }

    /// <summary>
    /// Returns the current balance for a zero change and the new local balance when a change is
    /// accepted in client-money mode. It returns -1 otherwise, including for every change outside
    /// client-money mode. In client-money mode the balance changes before the lobby confirms: with
    /// 100 held, val -30 sets 70, returns 70 and queues -30. With the same 100, val -150 fails the
    /// callback and returns -1, keeping 100. For a queued change the callback runs later, from the
    /// ack or the timeout.
    /// </summary>
    public int addClientMoney(int val, AddClientMoneyItem.AddMoneyCallBack callbackFunc)
    {
        DebugConsole.Log("GameEngine::addClientMoney = " + val.ToString());
        if (val == 0)
        {
            // A zero change is reported as success at once and never reaches the lobby.
            if (callbackFunc != null)
            {
                callbackFunc(true, this.m_nowClientMoney, val);
            }
            return this.m_nowClientMoney;
        }

        int ret = -1;
        if (m_isClientMoneyMode == false)
        {
            // OnMoneyChanged stores the sum into m_nowClientMoney here because client-money mode
            // is off, so the callback sees the updated value.
            OnMoneyChanged(m_nowClientMoney + val);
            if (callbackFunc != null)
            {
                callbackFunc(true, this.m_nowClientMoney, val);
            }
        }
        else
        {
            DebugConsole.Log("GameEngine::addClientMoney 2");
            // A change that would make the balance negative is refused without being queued.
            if (m_nowClientMoney + val >= 0)
            {
                m_nowClientMoney += val;
                ret = m_nowClientMoney;
                addLobbyClientMoney(val, callbackFunc);
            }
            else if (callbackFunc != null)
            {
                callbackFunc(false, this.m_nowClientMoney, val);
            }
        }

        return ret;
    }

    public void SetSoundListener(AudioListener audioListener)
    {
        lannelio.SoundManager.Instance().SetAudioListener(audioListener);
    }

    public void PlaySound(AudioClip audioClip)
    {
        lannelio.SoundManager.Instance().PlaySound(audioClip);
    }

    public void PlayMusic(AudioClip audioClip)
    {
        lannelio.SoundManager.Instance().PlayMusic(audioClip);
    }

    public void PlayFadeMusic(AudioClip audioClip, float fFadeOutTime = 3f, float fFadeInTime = 3)
    {
        lannelio.SoundManager.Instance().PlayFadeMusic(audioClip, fFadeOutTime, fFadeInTime);
    }

    public void SetMusicPause(bool bKind)
    {
        lannelio.SoundManager.Instance().SetPause(bKind);
    }

    public void SetMusicWeak(bool bKind)
    {
        lannelio.SoundManager.Instance().SetWeak(bKind);
    }

    public void StopSound()
    {
        if (lannelio.SoundManager.Instance() != null)
        {
            lannelio.SoundManager.Instance().StopSound();
        }
    }

    public bool IsRightMousePress()
    {
        // True on the frame of a real right-button press, or while a click reported through
        // OnRightMouseClick is still latched.
        return Input.GetMouseButtonDown(1) || m_isRightMouseClick;
    }

    public void RemoveMusic()
    {
        if (lannelio.SoundManager.Instance() != null)
        {
            lannelio.SoundManager.Instance().RemoveMusic();
        }
    }

    public bool GetKeyDown(KeyCode key)
    {
        // Key input is suppressed while a message box is up or while the top view has set
        // m_bStopGetKey.
        if (TopViewModel.Instance().IsShowMessageUI() || TopViewModel.Instance().m_bStopGetKey)
        {
            return false;
        }
        return Input.GetKeyDown(key);
    }

    public bool GetKeyUp(KeyCode key)
    {
        if (TopViewModel.Instance().IsShowMessageUI() || TopViewModel.Instance().m_bStopGetKey)
        {
            return false;
        }
        return Input.GetKeyUp(key);
    }

    public void ExitGame()
    {
        ClientNetwork.Instance.DoLogout();
        Close();
    }

    public void OnConnected()
    {
        JSCommandCode.Instance().JSSendData(
            (uint)lannelio.JSMFCProtocol.JS_LOGIN, string.Empty, string.Empty);
    }

    public void OnMoneyChanged(int money)
    {
        // The display takes an unsigned value, so the int is cast for it; the local copy below
        // keeps the signed value.
        uint money2 = (uint)money;
        // While the top view has the money display locked, only the stored balance can change
        // here.
        if (TopViewModel.Instance().islockMoneyAndCredit() == false)
        {
            TopViewModel.Instance().SetMoney(money2);
        }

        // Outside client-money mode the server-reported value becomes the local balance.
        if (m_isClientMoneyMode == false)
        {
            m_nowClientMoney = money;
        }
    }

    public void OnServerMoneyChanged(int money)
    {
    }

    public void OnMoneyAdded(int money, int addMoney)
    {
        DebugConsole.Log("GameEngine:OnServerMoneyAdded:money=" + money.ToString() + ", addMoney=" + addMoney.ToString());
        onAddMoneyMsgShow(addMoney);

        // In client-money mode the server figure is ignored and the display is refreshed from the
        // locally tracked balance.
        if (m_isClientMoneyMode == true)
        {
            OnMoneyChanged(m_nowClientMoney);
        }
        else
        {
            OnMoneyChanged(money);
        }
    }

    public void OnLiveMoneyAdded(int money, int addMoney)
    {
        DebugConsole.Log("GameEngine:OnLiveMoneyAdded:money=" + money.ToString() + ", addMoney=" + addMoney.ToString());
        if (m_isClientMoneyMode == true)
        {
            OnMoneyChanged(m_nowClientMoney);
        }
        else
        {
            OnMoneyChanged(money);
        }
    }

    public void OnOtherCmd(uint protocal, string args)
    {
        Bralefen.BaseToUserCommandType cType = (Bralefen.BaseToUserCommandType)protocal;
        switch (cType)
        {
            case Bralefen.BaseToUserCommandType.BROADCAST_GAME_TICKER:
                {
                    // Ticker args are three fields joined by ";;": "12;;3;;hello" gives game 12,
                    // message 3 and text hello. Text that itself contains ";;" splits into more
                    // than three parts and is rejected. A non-numeric id makes int.Parse throw out
                    // of this method.
                    string[] _sNames = args.Split(new string[] { ";;" }, StringSplitOptions.None);
                    if (_sNames.Length == 3)
                    {
                        lannelio.SGameTicker _fGameTicker = new lannelio.SGameTicker();
                        _fGameTicker.m_iGameID = int.Parse(_sNames[0]);
                        _fGameTicker.m_iMsgID = int.Parse(_sNames[1]);
                        _fGameTicker.m_sMsg = _sNames[2];
                        lannelio.BroadcastConfigLoader.instance.getMsg(_fGameTicker);
                    }
                    else
                    {
                        DebugConsole.LogError("_OnOtherFunc B2U_BROADCAST_GAME_TICKER args length error(must be 3):" + _sNames.Length);
                    }
                }
                break;
            case Bralefen.BaseToUserCommandType.USER_REGISTER_GAME_TICKER_ACK:
                DebugConsole.Log("OnOtherCmd---default---- args:" + args);
                break;
            case Bralefen.BaseToUserCommandType.GAME_SEND_PROCLAIM:
                DebugConsole.Log("OnOtherCmd---B2U_GAME_SEND_PROCLAIM---- args:" + args);
                break;
            case Bralefen.BaseToUserCommandType.LOBBY_VERSION_ACK:
                DebugConsole.Log("OnOtherCmd---B2U_LOBBY_VERSION_ACK---- args:" + args);
                break;

            case Bralefen.BaseToUserCommandType.JACKPOT_ACK:
                DebugConsole.Log("OnOtherCmd---B2U_JACKPOT_ACK---- args:" + args);
                break;
            case Bralefen.BaseToUserCommandType.BROADCAST_JACKPOT:
                DebugConsole.Log("OnOtherCmd---B2U_BROADCAST_JACKPOT---- args:" + args);
                break;
            default:
                DebugConsole.Log("OnOtherCmd---default---- args:" + args);
                break;
        }
    }

    public void OnBroadcast(string msg, int gameID, int msgID, string msgData)
    {
        // Broadcasts are dropped when the account carries the NO_MARQUEE tag.
        if (IsNoMarqueeMode() == false)
        {
            TopViewModel.Instance().AddBroadcastMessage(msg);
        }
    }

    public void OnRightMouseClick()
    {
        m_isRightMouseClick = true;
    }

    /// <summary>
    /// Only enqueues; the send happens from Update through _addLobbyClientMoney, one item at a
    /// time.
    /// </summary>
    public void addLobbyClientMoney(int val, AddClientMoneyItem.AddMoneyCallBack callbackFunc)
    {
        DebugConsole.Log("GameEngine::addLobbyClientMoney:value=" + val.ToString());
        AddClientMoneyItem item = new AddClientMoneyItem();
        item.val = val;
        item.callbackFunc = callbackFunc;

        m_AddClientMoneyQueue.Add(item);
    }

    private void onAddClientMoneyTime(object source, ElapsedEventArgs e)
    {
        DebugConsole.Log("onaddclientMoneyTime()");
        _addLobbyClientMoney();
    }

    /// <summary>
    /// Runs on the main thread from Update after the timer flag is raised. With a request in
    /// flight, it fails that request and then every queued one, passing the already-adjusted local
    /// balance. It then empties the queue, shows a critical error whose confirm calls Close, logs
    /// out and sends the host to its top page.
    /// </summary>
    private void onAddClientMoneyTimeout(object source, ElapsedEventArgs e)
    {
        DebugConsole.Log("GameEngine::onAddClientMoneyTimeout");
        if (m_now_AddClientMoneyItem != null)
        {
            if (m_now_AddClientMoneyItem.callbackFunc != null)
            {
                m_now_AddClientMoneyItem.callbackFunc(false, m_nowClientMoney, m_now_AddClientMoneyItem.val);               
            }
            // Queued items are failed front to back, in the order they were added.
            while (m_AddClientMoneyQueue.Count > 0)
            {
                AddClientMoneyItem item = m_AddClientMoneyQueue[0];
                m_AddClientMoneyQueue.RemoveAt(0);
                if (item.callbackFunc != null)
                {
                    item.callbackFunc.Invoke(false, m_nowClientMoney, item.val);
                }
                item.callbackFunc = null;
                item = null;
            }
            m_now_AddClientMoneyItem.callbackFunc = null;
            m_now_AddClientMoneyItem = null;

            TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
                TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.ADD_CLIENT_MONEY_TIMEOUT), Close);
            ClientNetwork.Instance.DoLogout();

            mfcGoTop();
        }

        // Cleared on every timeout, even one with no request in flight, so Update can resume
        // sending.
        m_isSendingAddClientMoney = false;
    }

    /// <summary>
    /// Called each Update in client-money mode. It sends at most one request, and only when neither
    /// an item nor a send is outstanding.
    /// </summary>
    private void _addLobbyClientMoney()
    {
       
        if (m_now_AddClientMoneyItem == null && m_isSendingAddClientMoney == false)
        {
            // Set before the queue is checked and cleared again when nothing is queued, so it
            // stays true only while a request is out.
            m_isSendingAddClientMoney = true;

            if (m_AddClientMoneyQueue.Count > 0)
            {
                m_now_AddClientMoneyItem = m_AddClientMoneyQueue[0];
                m_AddClientMoneyQueue.RemoveAt(0);
                // Stop then Start gives this request the full timeout from now.
                m_addClientMoneyTimeoutTimer.Stop();
                m_addClientMoneyTimeoutTimer.Start();

                DebugConsole.Log("GameEngine::_addLobbyClientMoney:Value=" + m_now_AddClientMoneyItem.val.ToString());
                // The amount travels as its decimal string; the reply arrives through
                // _addClientMoneyAck.
                JSCommandCode.Instance().JSSendData(
                    (uint)lannelio.JSMFCProtocol.JS_ADD_CLIENT_MONEY_REQ, m_now_AddClientMoneyItem.val.ToString(), string.Empty);
            }
            else
            {
                m_isSendingAddClientMoney = false;
            }
        }
    }

    /// <summary>
    /// Completes the in-flight request: stops the timer and passes the lobby's money and the
    /// original amount to the callback. It then frees the slot for the next send from Update. An
    /// ack with nothing in flight only clears the sending flag.
    /// </summary>
    public void _addClientMoneyAck(bool isSuccess, int money)
    {
        DebugConsole.Log("GameEngine::_addClientMoneyAck:Success=" + isSuccess.ToString());
        if (m_now_AddClientMoneyItem != null)
        {
            m_addClientMoneyTimeoutTimer.Stop();

            if (m_now_AddClientMoneyItem.callbackFunc != null)
            {
                DebugConsole.Log("m_now_AddClientMoneyItem.callbackFunc");
                m_now_AddClientMoneyItem.callbackFunc(isSuccess, money, m_now_AddClientMoneyItem.val);
            }
            m_now_AddClientMoneyItem.callbackFunc = null;
            m_now_AddClientMoneyItem = null;
        }

        m_isSendingAddClientMoney = false;
    }

    /// <summary>
    /// Overwrites the local balance with a value from the lobby; the display is refreshed here only
    /// in client-money mode.
    /// </summary>
    public void updateClientMoney(int val)
    {
        m_nowClientMoney = val;
        if (m_isClientMoneyMode)
        {
            OnMoneyChanged(m_nowClientMoney);
        }
    }

    public void resetLobby()
    {
        JSCommandCode.Instance().JSSendData(
             (uint)lannelio.JSMFCProtocol.JS_RESET_LOBBY_REQ, string.Empty, string.Empty);
    }

    public void notifyLobbyTotalBetMoney(int iCent)
    {        
        JSCommandCode.Instance().JSSendData(
             (uint)lannelio.JSMFCProtocol.JS_NOTIFY_LOBBY_TOTALBET_MONEY, iCent.ToString(), string.Empty);
    }

    public void getLobbyClientMoney()
    {
        JSCommandCode.Instance().JSSendData(
            (uint)lannelio.JSMFCProtocol.JS_GET_CLIENT_MONEY_REQ, string.Empty, string.Empty);
    }

    /// <summary>
    /// Handles a close request from the host page. m_isOnJSAskCloseGame makes repeats a no-op while
    /// the refusal message is up. It is reset at once when closing goes ahead, or by
    /// _onAskCloseMsgEnd when the message is confirmed.
    /// </summary>
    public void onJSAskCloseGame()
    {
        if (m_isOnJSAskCloseGame == false)
        {
            m_isOnJSAskCloseGame = true;

            try
            {
                m_isOnJSAskCloseGameFromMFC = true;

                if (m_canCloseGame == true)
                {
                    m_isOnJSAskCloseGame = false;
                    Close();
                }
                else
                {
                    string sMsg = "Game in progress. You may return to lobby after the game.";
                    TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
                        TopViewModel.MessageUI_BtnType.OnlyConfirm, sMsg, this._onAskCloseMsgEnd);
                }
            }
            catch (Exception e)
            {
                DebugConsole.LogError("onJSAskCloseGame throw exception!!");
            }
        }
    }

    /// <summary>
    /// Uses the same refusal text as onJSAskCloseGame but has no guard flag and no confirm
    /// callback, so each call asks ShowMessageUI again.
    /// </summary>
    public void askCloseGame()
    {
        if (m_canCloseGame == true)
        {
            Close();
        }
        else
        {
            string sMsg = "Game in progress. You may return to lobby after the game.";
            TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
                TopViewModel.MessageUI_BtnType.OnlyConfirm, sMsg, null);
        }

       
    }

    public void _onAskCloseMsgEnd()
    {
        m_isOnJSAskCloseGame = false;
    }

    /// <summary>
    /// Account flags are bracketed tags anywhere in m_accountInfo.temp, matched as case-sensitive
    /// substrings. A temp of "[DEMO][NO_MARQUEE]" makes both IsDemoMode and IsNoMarqueeMode true.
    /// </summary>
    public bool IsDemoMode()
    {
        bool ret = false;
        if (m_accountInfo.temp.IndexOf("[DEMO]") != -1)
        {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Returns false unconditionally; OnGUI checks it before asking to close on the 9 key.
    /// </summary>
    public bool IsHotKeyExitGame()
    {
        bool ret = false;
        return ret;
    }

    public bool IsNoIdleReciprocal()
    {
        bool ret = false;
        if (m_accountInfo.temp.IndexOf("[NO_IDLE_RECIPROCAL]") != -1)
        {
            ret = true;
        }
        return ret;
    }

    public bool IsNoMessageInDemo()
    {
        bool ret = false;
        if (m_accountInfo.temp.IndexOf("[NO_MESSAGE_IN_DEMO]") != -1)
        {
            ret = true;
        }
        return ret;
    }

    public bool IsSingleMode()
    {
        bool ret = false;
        if (m_accountInfo.temp.IndexOf("[SINGLE_MODE]") != -1)
        {
            ret = true;
        }
        return ret;
    }

    public bool IsCardMode()
    {
        bool ret = false;
        if (m_accountInfo.temp.IndexOf("[CARD_MODE]") != -1)
        {
            ret = true;
        }
        return ret;
    }

    public bool IsNoMarqueeMode()
    {
        bool ret = false;
        if (m_accountInfo.temp.IndexOf("[NO_MARQUEE]") != -1)
        {
            ret = true;
        }
        return ret;
    }

    public bool IsForceCashOut()
    {
        bool ret = false;
        if (m_accountInfo.temp.IndexOf("[FORCE_CASHOUT]") != -1)
        {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Builds the text from the sign of addMoney: 250 gives "Deposit :250" and -250 gives "Cash out
    /// :250", each followed by a newline and the local time. Zero queues nothing. The text goes to
    /// the front of m_AddMoneyMsgQueue, and checkAddMoneyMsg shows the front entry.
    /// </summary>
    public void onAddMoneyMsgShow(int addMoney)
    {
        float _fAddIGM = (float)addMoney;
        DateTime _currentTime = DateTime.Now;
        string _sCurrentTime = string.Format("{0:yyyy-MM-dd HH:mm:ss}", _currentTime);

        string _sShowMsg = string.Empty;
        if (addMoney > 0)
        {
            _sShowMsg = "Deposit :" + _fAddIGM.ToString() + "\n" + _sCurrentTime + string.Empty;
        }
        else if (addMoney < 0)
        {
            _sShowMsg = "Cash out :" + (-1f * _fAddIGM).ToString() + "\n" + _sCurrentTime + string.Empty;
        }
        if (addMoney > 0)
        {
            this.m_AddMoneyMsgQueue.Insert(0, "Deposit :" + _fAddIGM.ToString() + "\n" + _sCurrentTime + string.Empty);
            checkAddMoneyMsg();
        }
        else if (addMoney < 0)
        {
            this.m_AddMoneyMsgQueue.Insert(0, "Cash out :" + (-1f * _fAddIGM).ToString() + "\n" + _sCurrentTime + string.Empty);
            checkAddMoneyMsg();
        }
    }

    /// <summary>
    /// Shows entry 0 with onAddMoneyMsgClose as its confirm action, and hides the message UI once
    /// the queue is empty. In single or card mode no box is shown: onAddMoneyMsgClose is called
    /// directly and recurses back here. With two entries, the lobby is therefore notified twice and
    /// the queue empties at once.
    /// </summary>
    public void checkAddMoneyMsg()
    {
        if (this.m_AddMoneyMsgQueue.Count > 0)
        {
            if (IsSingleMode() || IsCardMode())
            {
                this.onAddMoneyMsgClose();
                return;
            }

            TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
            TopViewModel.MessageUI_BtnType.OnlyConfirm, m_AddMoneyMsgQueue[0], onAddMoneyMsgClose);
        }
        else
        {
            TopViewModel.Instance().ShowHideMessageUI(false);
        }
    }

    public void onAddMoneyMsgClose()
    {
        // A failure to notify the lobby is logged, and the queue still advances.
        try
        {
            JSCommandCode.Instance().JSSendData(
               (uint)lannelio.JSMFCProtocol.JS_NOTIFY_ADD_CLIENT_MONEY, string.Empty, string.Empty);
        }
        catch (Exception)
        {
            DebugConsole.LogError("onAddMoneyMsgClose throw error");
        }
        if (this.m_AddMoneyMsgQueue.Count > 0)
        {
            this.m_AddMoneyMsgQueue.RemoveAt(0);
        }
        checkAddMoneyMsg();
    }

    /// <summary>
    /// Advances the queue like onAddMoneyMsgClose but without notifying the lobby.
    /// </summary>
    public void onLobbyAddMoneyMsgClose()
    {
        if (this.m_AddMoneyMsgQueue.Count > 0)
        {
            this.m_AddMoneyMsgQueue.RemoveAt(0);
        }
        checkAddMoneyMsg();
    }

    public void ShowHelpPage()
    {
        string sTitle = "Help";
        // Appends language, game id, title and window size to the configured help URL. An empty
        // configured URL leaves only the query string.
        string _sUrl = GameConfig_IG.instance.GetIGHelpURL() + "?lobby=1&lang=" + m_accountInfo.lang
           + "&pageid=" + GameSpace.GameDefine.GAME_ID
           + "&title=" + sTitle + "&width=968&height=600";
        if (Application.isWebPlayer)
        {
            // Backslashes are escaped before quotes, so the backslash added for each quote is not
            // doubled; the URL stays a valid single-quoted JavaScript literal, and O'x becomes
            // O\'x.
            string _openwindowCmd = "window.open('" + _sUrl.Replace("\\", "\\\\").Replace("'", "\\'") + "','_blank')";
            Application.ExternalEval(_openwindowCmd);
        }
        else
        {
            // Outside the web player, the URL is handed to the MFC host to open.
            MFCSendData.Instance().OpenURL(_sUrl);
        }
    }

    public void ShowHistoryPage()
    {
        string sTitle = "History";
        // Besides language, game id and size, the query carries the account name and token from
        // m_accountInfo.
        string _sUrl = GameConfig_IG.instance.GetIGLogURL() + "?lobby=1&lang=" + m_accountInfo.lang + "&method=gamelog&account=" + m_accountInfo.account + "&token=" + m_accountInfo.token
            + "&gameID=" + GameSpace.GameDefine.GAME_ID
            + "&title=" + sTitle + "&width=783&height=490";
        DebugConsole.Log("History url: " + GameConfig_IG.instance.GetIGLogURL());
        if (Application.isWebPlayer)
        {
            string _openwindowCmd = "window.open('" + _sUrl.Replace("\\", "\\\\").Replace("'", "\\'") + "','_blank')";
            Application.ExternalEval(_openwindowCmd);
        }
        else
        {
            MFCSendData.Instance().OpenURL(_sUrl);
        }
    }

    public void showUserPanel()
    {
        TopViewModel.Instance().ShowHideTopFrame(true);

        DebugConsole.Log("GameEngine:showUserPanel:m_nowClientMoney=" + m_nowClientMoney.ToString()
            + ",m_userClient.money = " + ClientNetwork.Instance.m_userClient.money.ToString());

        // The shown balance comes from the local copy in client-money mode and from the network
        // client's user record otherwise.
        if (m_isClientMoneyMode)
        {
            uint money2 = (uint)m_nowClientMoney;
            TopViewModel.Instance().SetMoney(money2);
        }
        else
        {
            uint money2 = (uint)ClientNetwork.Instance.m_userClient.money;
            TopViewModel.Instance().SetMoney(money2);
        }
    }

    public void mfcGoTop()
    {
        if (Application.isWebPlayer)
        {
            JSCommandCode.Instance().mfcJSSendCmd((uint)lannelio.JSMFCProtocol.MFC_GOTOP, string.Empty);
        }
        else
        {
            MFCSendData.Instance().gotoTop();
        }
    }

    public void Close()
    {
        // Set first so that the Application.Quit inside mfcClose is not cancelled by
        // OnApplicationQuit.
        m_readyCloseGame = true;
        if (Application.isWebPlayer)
        {
            mfcClose();
            mfcGoTop();
        }
        else
        {
            MFCSendData.Instance().OnClose();
        }
    }

    /// <summary>
    /// Marks the game closable, tells the host to close, requests quit, and then sends a second
    /// close notice through the other channel.
    /// </summary>
    private void mfcClose()
    {
        DebugConsole.Log("mfcClose()");
        SetCanCloseGame(true);
        JSCommandCode.Instance().mfcJSSendCmd((uint)lannelio.JSMFCProtocol.MFC_CLOSE, string.Empty);
        Application.Quit();
        JSCommandCode.Instance().JSSendOther((uint)lannelio.JSMFCProtocol.OTHER_CLOSE, "myclose");
    }

    void OnApplicationQuit()
    {
        // Any quit not started through Close is cancelled and routed to askCloseGame, which closes
        // at once when m_canCloseGame allows it.
        if (m_readyCloseGame == false)
        {
            Application.CancelQuit();
            askCloseGame();
            return;
        }
    }

    #region UNITY Function

    // Update is called once per frame
    void Update()
    {
        // The flag raised on the timer thread is consumed here, so the timeout runs on the main
        // thread once per firing.
        if (m_isAddClientMoneyTimeout)
        {
            m_isAddClientMoneyTimeout = false;
            onAddClientMoneyTimeout(null, null);
        }

        lannelio.BroadcastConfigLoader.instance.UpdateConfig();

        // Pumps the add-money queue once per frame; addClientMoney queues only in client-money
        // mode.
        if (m_isClientMoneyMode)
        {
            _addLobbyClientMoney();
        }

        // Two-pass latch: a click set before pass N survives that pass because the previous value
        // is false. It is cleared on pass N+1, after which the stored previous value is false
        // again.
        if (m_isRightMouseClick && m_LastRightMouseClick)
        {
            m_isRightMouseClick = false;
        }
        m_LastRightMouseClick = m_isRightMouseClick;
    }

    void FixedUpdate()
    {
    }

    void OnGUI()
    {
        Event e = Event.current;
        if (e.isKey)
        {
            switch (e.keyCode)
            {
                // Shift+F3 opens and Shift+F4 closes the debug console.
                case KeyCode.F3:
                    if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                    {
                        DebugConsole.IsOpen = true;
                    }
                    break;
                case KeyCode.F4:
                    if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                    {
                        DebugConsole.IsOpen = false;
                    }
                    break;
                case KeyCode.Alpha9:
                    if (IsHotKeyExitGame())
                    {
                        askCloseGame();
                    }
                    break;
            }
        }

    }

    /// <summary>
    /// Focus changes pause or resume audio through SoundManager.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        m_isFocus = focusStatus;
        if (m_isFocus)
        {
            OnActive();
        }
        else
        {
            OnDeactive();
        }
    }

    public void OnActive()
    {
        lannelio.SoundManager.Instance().OnActive();
    }

    public void OnDeactive()
    {
        lannelio.SoundManager.Instance().OnDeActive();
    }
    #endregion
};
