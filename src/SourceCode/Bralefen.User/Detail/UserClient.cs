/*
 * Runs one user's connection lifecycle, first through a login server and then through a base
 * server, as a state machine stepped once per MainProcess call. It also routes traffic between the
 * base server and the user's game clients, service clients and message client. Public calls such
 * as Connect, Disconnect, JoinGame and the Send methods only set flags or enqueue CommandEntry
 * items. The queue is drained to the base transceiver only in BASE_CONNECTED. Commands from the
 * base arrive through the BaseTransceiver OnCommandEvent into OnCommand, which unwraps redirected
 * payloads and dispatches them to game slots, services or the owner callbacks. Callers must call
 * Connect while the client is unconnected and then keep calling MainProcess.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Bralefen.Common;
using Bralefen.Serialization;
using Bralefen.Types;
using Bralefen.User.Transceiver;
using Bralefen.User.Message;
using Bralefen.Protocols;
using Ishtar;
using Ishtar.Chrono;
using Ishtar.Net;

namespace Bralefen.User.Detail
{
    /// <summary>
    /// ユーザがログインし、ゲームサーバに接続するまでの間を管理する。
    /// </summary>
    internal sealed class UserClient : IUserClientSealed, IUserClient
    {
        /// <summary>
        /// States of the connection machine that DoUserClientMainProcess dispatches on. LOGIN_*
        /// states work with the login transceiver and BASE_* states with the base transceiver.
        /// DoStateFinal does nothing, so a client that reaches FINAL stays there.
        /// </summary>
        private enum UserClientState
        {
            /// <summary>
            /// Waits for the Connect or Disconnect flags. IsUnconnected is true only here, and
            /// Connect is accepted only here.
            /// </summary>
            INITIAL,
            /// <summary>
            /// Creates a fresh LoginTransceiver on entry and polls it until it reports connected,
            /// failed or denied.
            /// </summary>
            LOGIN_CONNECTING,
            /// <summary>
            /// Asks CallConnectFailed whether to retry after a login failure, then moves to the
            /// wait state or to FINAL within the same tick.
            /// </summary>
            LOGIN_CHECK_RECONNECT,
            /// <summary>
            /// Waits for m_reconnectDelay to elapse, then goes back to LOGIN_CONNECTING.
            /// </summary>
            LOGIN_WAIT_RECONNECT,
            /// <summary>
            /// Requests a transfer to a base server. In direct mode it opens the base connection at
            /// once instead.
            /// </summary>
            LOGIN_CONNECTED,
            /// <summary>
            /// Waits for the login transceiver to report disconnected, then goes to FINAL.
            /// </summary>
            LOGIN_DISCONNECTING,
            /// <summary>
            /// Polls the new base transceiver until it reports connected, failed, denied or
            /// disconnected.
            /// </summary>
            BASE_CONNECTING,
            /// <summary>
            /// Retry decision for a failed base connection, using the same budget as the login
            /// path.
            /// </summary>
            BASE_CHECK_RECONNECT,
            /// <summary>
            /// Waits for the retry delay, then goes back to LOGIN_CONNECTED to obtain a new base
            /// connection.
            /// </summary>
            BASE_WAIT_RECONNECT,
            /// <summary>
            /// Base transport is up. Waits for the base to report connected, while watching the
            /// login side for cancellation or an early close.
            /// </summary>
            BASE_TRANSFERING,
            /// <summary>
            /// Sends USER_REGISTER on entry and waits for USER_INFO under a timeout.
            /// </summary>
            BASE_REGISTERING,
            /// <summary>
            /// The login side closed before the transfer completed. The base is dropped, and then
            /// the login retry decision runs.
            /// </summary>
            BASE_DISCONNECTING_BEFORE_TRANSFERED,
            /// <summary>
            /// The only state that drains the outgoing command queue and reports IsConnected.
            /// </summary>
            BASE_CONNECTED,
            /// <summary>
            /// Waits for the base to close, then reports OnDisconnected and ends in FINAL.
            /// </summary>
            BASE_DISCONNECTING,
            FINAL,
        };

        /// <summary>
        /// 1ユーザが参加できるゲームの同時接続数。
        /// </summary>
        private const int MAX_GAME_PER_USER = 8;
        /// <summary>
        /// Cap for m_iReconnectCounter. The counter is incremented first and then compared with
        /// strict less-than, so the counts 1 to 4 allow a retry and 5 stops. Join re-sends and
        /// registration restarts draw on this one counter together.
        /// </summary>
        private const uint MAX_RECONNECT_TIMES = 5;

        /// <summary>
        /// True while a daily refill result is waiting for the owner. TakeDailyRefillResult clears
        /// it.
        /// </summary>
        private bool m_resultNotTaken;
        /// <summary>
        /// Last refill result received from USER_INFO or PERMIT_LEAVE_GAME. TakeDailyRefillResult
        /// copies it to the caller field by field.
        /// </summary>
        private DailyRefillResult m_refillResult;
        /// <summary>
        /// Owner notified of connection outcomes, money changes and server replies. Only the
        /// constructor assigns it.
        /// </summary>
        private IUserClientCallbacks m_callbacks;
        /// <summary>
        /// When true, the login server is skipped. INITIAL jumps to LOGIN_CONNECTED, the base
        /// connection uses connectParameters directly, and BASE_REGISTERING follows its own success
        /// and restart rules.
        /// </summary>
        private bool m_bDirectlyConnectToBase;
        /// <summary>
        /// Shared by PermitJoinGame re-sends and _TryReconnect. It only grows, so retries spent by
        /// one path reduce those left to the other.
        /// </summary>
        private uint m_iReconnectCounter = 0;

        /// <summary>
        /// Version of the pending join. PermitJoinGame uses it to re-send JoinGame when the reply
        /// is PLS_RE_JOIN_GAME, and clears it when it handles a permit.
        /// </summary>
        private ReleaseVersion m_version;

        /// <summary>
        /// Login Server.
        /// </summary>
        private LoginTransceiver m_loginTransceiver;

        /// <summary>
        /// Base Server.
        /// </summary>
        private BaseTransceiver m_baseTransceiver;

        /// <summary>
        /// Message Client.
        /// </summary>
        private MessageClient m_messageClient;

        /// <summary>
        /// Counts connect failures and rejected transfers against
        /// connectParameters.reconnectMaxTries. It is reset to zero once registration succeeds.
        /// </summary>
        private uint m_reconnectTries;

        /// <summary>
        /// Client waiting for PERMIT_JOIN_GAME. Only one is tracked, so a second join request sent
        /// before the permit arrives replaces the first.
        /// </summary>
        private GameClient m_joiningGame;

        /// <summary>
        /// Set by Connect and consumed by DoStateInitial on the next tick. _TryReconnect also sets
        /// it.
        /// </summary>
        private bool m_toConnect;

        /// <summary>
        /// Set by Disconnect or by a throwing OnConnected. States that check it head for FINAL or
        /// logout. Only _TryReconnect clears it.
        /// </summary>
        private bool m_toDisconnect;

        /// <summary>
        /// Set when USER_INFO arrives. BASE_REGISTERING needs it before it reports the connection
        /// as complete, and DoStateBaseTransfering resets it on the way in.
        /// </summary>
        private bool m_getUserInfo;

        /// <summary>
        /// Post-incremented for each keep-alive sent. As a uint it wraps from its maximum back to
        /// zero in the default unchecked context.
        /// </summary>
        private uint m_sendThemeKeepAliveSerial;

        /// <summary>
        /// Theme keep alive send interval.
        /// </summary>
        /// <remarks>ThemeKeepAlive送信間隔</remarks>
        public UInt32 m_themeKeepAliveSendInterval = 5;

        /// <summary>
        /// Theme keep alive timeout.
        /// </summary>
        /// <remarks>ThemeKeepAlive受信待ちのタイムアウト値</remarks>
        public UInt32 m_themeKeepAliveTimeout = 100;

        /// <summary>
        /// Holds the machine's state. Tick gives the state to handle on this call and Transit sets
        /// the next one. Handlers read entering for one-time setup, and elapsed for the
        /// LOGIN_CONNECTED timeout.
        /// </summary>
        private FiniteState<UserClientState> m_state = new FiniteState<UserClientState>(UserClientState.INITIAL);
        /// <summary>
        /// Replaced as a whole by USER_INFO. The userProfile property hands out a new instance
        /// built from it.
        /// </summary>
        private UserProfile m_userProfile = new UserProfile();
        /// <summary>
        /// Replaced by USER_INFO. Only money is updated by the money notices.
        /// </summary>
        private UserCredit m_userCredit = new UserCredit();
        /// <summary>
        /// Replaced by USER_INFO and UPDATE_USER_STATUS.
        /// </summary>
        private UserStatus m_userStatus = new UserStatus();
        /// <summary>
        /// Last complete theme list. GAME_THEMES_NO_CHANGE reports this cached list again, and it
        /// is empty until a full list has been received.
        /// </summary>
        private List<ThemeInfo> m_themeListSnapshot = new List<ThemeInfo>();
        /// <summary>
        /// Collects RETURN_GAME_THEMES commands. When Receive returns true the list is copied into
        /// the snapshot and the receiver is reset for the next search.
        /// </summary>
        private SequenceCommandReceiver<ThemeInfo, EmptyType> m_themesReceiver = new SequenceCommandReceiver<ThemeInfo, EmptyType>();
        /// <summary>
        /// Joined games indexed by the server-assigned game index, 0 to MAX_GAME_PER_USER - 1. A
        /// successful PermitJoinGame fills a slot and RemoveGameClient empties it.
        /// </summary>
        private GameClient[] m_gameClients = new GameClient[MAX_GAME_PER_USER];
        /// <summary>
        /// Any thread may enqueue. Only SendCommandQueue dequeues, and only during BASE_CONNECTED,
        /// so commands queued in earlier states wait until then.
        /// </summary>
        private System.Collections.Concurrent.ConcurrentQueue<CommandEntry> m_commandQueue = new System.Collections.Concurrent.ConcurrentQueue<CommandEntry>();	// MailListModel's timers send from their own threads
        /// <summary>
        /// One ServiceClient per service type. CreateServiceClient adds handlers to an existing
        /// entry instead of creating a second one.
        /// </summary>
        private Dictionary<ServiceType,ServiceClient> m_serviceClients = new Dictionary<ServiceType, ServiceClient>();
        /// <summary>
        /// Latest state per service from SERVICE_CHANGE_STATE. It is kept even when no client
        /// exists, so a client created later starts with it.
        /// </summary>
        private Dictionary<ServiceType, ServiceUserState> m_serviceUserState = new Dictionary<ServiceType, ServiceUserState>();
        /// <summary>
        /// Raw parameter text parsed by comeFromDomain. It stays empty unless the two-argument
        /// constructor is used.
        /// </summary>
        private string m_urlParameters = string.Empty;
        /// <summary>
        /// Started with the delay chosen in CallConnectFailed. The WAIT_RECONNECT states test it as
        /// a bool to decide when to try again.
        /// </summary>
        private TimedBool m_reconnectDelay = new TimedBool();
        /// <summary>
        /// Started with 10000 when BASE_REGISTERING is entered. When it reads true, the base is
        /// disconnected and the timer is cleared.
        /// </summary>
        private TimedBool m_getUserInfoTimeout = new TimedBool();



        #region コンストラクタ・デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="callbacks">コールバック関数群を持つオブジェクトへの参照</param>
        /// <returns>なし</returns>
        public UserClient(IUserClientCallbacks callbacks)
        {
            m_callbacks = callbacks;
            // Both reasons start as their not-set values. CallAccessDenied asserts
            // accessDenyReason is still UNDEF before it sets it.
            disconnectReason = UserDisconnectReason.UNDISCONNECTED;
            accessDenyReason = AccessDenyReason.UNDEF;

            // Created up front, so messageClient is non-null from construction onward.
            m_messageClient = new MessageClient(this);
        }
        /// <summary>
        /// Chains to the first constructor, then stores the text that comeFromDomain parses.
        /// </summary>
        public UserClient(IUserClientCallbacks callbacks, string urlParameters)
            : this(callbacks)
        {
            this.m_urlParameters = urlParameters;
            this.m_messageClient = new MessageClient(this);
        }

        #endregion




        #region Delegates

        /// <summary>
        /// Receives exceptions thrown by owner callbacks and theme keep-alive timeouts. When null,
        /// those are only traced. SetExceptionHandler assigns it directly, replacing any
        /// subscribers.
        /// </summary>
        public event ExceptionHandler m_exceptionHandler;

        #endregion




        #region IUserClientSealed 実装

        /// <summary>
        /// DoStateInitial, DoStateLoginConnected and DoStateBaseRegistering read this on each tick.
        /// Changing it while a connection is in progress switches those branches partway through.
        /// </summary>
        public bool DirectlyConnectToBase
        {
            get { return m_bDirectlyConnectToBase; }
            set { m_bDirectlyConnectToBase = value; }
        }

        /// <summary>
        /// KeepAliveの送信間隔を取得
        /// </summary>
        /// <remarks>The keep alive transmission interval to get.</remarks>
        /// <returns>送信間隔 m_themeKeepAliveSendInterval value.</returns>
        public UInt32 GetThemeKeepAliveSendInterval()
        {
            return this.m_themeKeepAliveSendInterval;
        }

        /// <summary>
        /// KeepAlive受信待ちのタイムアウトを取得
        /// </summary>
        /// <remarks>Gets the timeout of waiting for reception of KeepAlive.</remarks>
        /// <returns>ThemeKeepAlive受信待ちのタイムアウト値 m_themeKeepAliveTimeout value.</returns>
        public UInt32 GetThemeKeepAliveTimeout()
        {
            return this.m_themeKeepAliveTimeout;
        }

        /// <summary>
        /// コンシェルジュへコマンドを送信する
        /// </summary>
        /// <param name="serviceType">送信先のサービスタイプ</param>
        /// <param name="command">送信するコマンド</param>
        public void SendCommandToService(ServiceType serviceType, Command command)
        {
            // そのうち、αACが実装されたら、
            // コンシェルジュがベースサーバの子に移動され、serviceType を指定できないかもしれない。
            CommandEntry entry = new CommandEntry();
            entry.serverType = ServerType.SERVICE;
            entry.serviceType = serviceType;
            entry.command = command;
            entry.isPassCmd = false;
            // Not sent here. SendCommandQueue later routes SERVICE entries with isPassCmd false to
            // the base transceiver's SendCommandToService.
            m_commandQueue.Enqueue(entry);
        }

        /// <summary>
        /// テーマKeepAliveを送信
        /// </summary>
        /// <remarks>Sends the theme keep alive to base.</remarks>
        /// <param name="themeName">The Name of theme.</param>
        /// <param name="gameIndex">The game index of Game.</param>
        public void SendThemeKeepAliveToBase(string themeName, uint gameIndex)
        {
            var keepAlive = new ThemeKeepAliveInfo();
            keepAlive.accountId = this.accountId;
            keepAlive.gameIndex = gameIndex;
            keepAlive.themeName = themeName;
            // Post-increment: the first keep-alive carries serial 0, the next carries 1, and so
            // on.
            keepAlive.serialNo = this.m_sendThemeKeepAliveSerial++;

            // Goes out as USER_KEEPALIVE through the base queue, so it is sent only once
            // BASE_CONNECTED is reached.
            Command newCommand = new Command((int)MessageToBaseType.USER_KEEPALIVE);
            newCommand.WriteObject<ThemeKeepAliveInfo>(keepAlive);
            this.SendCommandToBase(newCommand);
        }

        /// <summary>
        /// ゲームサーバへコマンドを送信する
        /// </summary>
        /// <param name="gameIndex">ユーザが管理するゲームクライアントの GameIndex</param>
        /// <param name="command">送信するデータ</param>
        public void SendCommandToGame(uint gameIndex, Command command)
        {
            // 送信キューに格納する
            CommandEntry entry = new CommandEntry();

            entry.serverType = ServerType.GAME;
            entry.gameIndex = gameIndex;
            entry.command = command;
            entry.isPassCmd = false;

            // gameIndex is not checked here. It is passed to the base transceiver as given when
            // the queue is drained.
            m_commandQueue.Enqueue(entry);
        }

        /// <summary>
        /// ゲームにJOINする
        /// </summary>
        /// <remarks>送信は次の MainProcess() になる。正常にJOIN出来なかった場合は切断される。</remarks>
        /// <param name="gameClient">ゲームクライアント</param>
        /// <param name="version">ゲームのバージョン</param>
        public void JoinGame(GameClient gameClient, ReleaseVersion version)
        {
            // Saved so PermitJoinGame can place the client in its slot, or re-send this request if
            // the server asks for a re-join.
            m_joiningGame = gameClient;
            this.m_version = version;

            // 参加要求
            RequestJoinGame requestJoinGame = new RequestJoinGame(gameClient.themeName, version);
            // The answer comes back as PERMIT_JOIN_GAME and is handled in PermitJoinGame.
            Command command = new Command((int)BaseType.USER_REQUEST_JOIN_GAME);
            command.WriteObject<RequestJoinGame>(requestJoinGame);

            this.SendCommandToBase(command);
        }

        /// <summary>
        /// 所望のゲーム ip にJOINする
        /// </summary>
        /// <remarks>送信は次の MainProcess() になる。正常にJOIN出来なかった場合は切断される。</remarks>
        /// <param name="gameClient">ゲームクライアント</param>
        /// <param name="version">ゲームのバージョン</param>
        public void JoinGameByIp(GameClient gameClient, ReleaseVersion version, IPEndPoint ipEndpoint)
        {
            m_joiningGame = gameClient;
            this.m_version = version;

            // 所望のゲーム ip に参加要求
            var requestJoinGameByIp = new RequestJoinGameByIp(ipEndpoint.ToString(), version);
            var command = new Command((int)BaseType.USER_REQUEST_JOIN_GAME_BY_IP);
            command.WriteObject<RequestJoinGameByIp>(requestJoinGameByIp);

            this.SendCommandToBase(command);
        }

        /// <summary>
        /// ゲームから退出する
        /// </summary>
        /// <remarks>送信は次の MainProcess() になる。</remarks>
        /// <param name="gameClient">ゲームクライアント</param>
        /// <param name="reason">退出理由</param>
        public void LeaveGame(GameClient gameClient, UserDisconnectReason reason)
        {
            // The game slot is freed only when PERMIT_LEAVE_GAME comes back and is not rejected,
            // in DoReceivePermitLeaveGame.
            Ishtar.Assert.IsNotNull(() => gameClient);

            // 退出要求
            RequestLeaveGame requestLeaveGame = new RequestLeaveGame(gameClient.gameIndex, reason);
            Command command = new Command((int)BaseType.USER_REQUEST_LEAVE_GAME);
            command.WriteObject<RequestLeaveGame>(requestLeaveGame);

            this.SendCommandToBase(command);
        }
        public void LeaveGame(GameClient gameClient, LeaveGameReason reason)
        {
            // The cast keeps the underlying number, so each LeaveGameReason maps to the
            // UserDisconnectReason with the same value.
            var realReason = (UserDisconnectReason)reason;
            LeaveGame(gameClient, realReason);
        }

        /// <summary>
        /// 切断する
        /// </summary>
        /// <remarks>Ownerよりコールされ切断を開始させるための関数</remarks>
        public void Disconnect()
        {
            // These checks only trace. The disconnect is requested in any state.
            if (IsConnecting())
            {
                Ishtar.Tracer.WriteVerbose("Still connecting");
            }
            else if (!IsConnected())
            {
                Ishtar.Tracer.WriteWarn("Not connected yet");
            }
            // Set before the next MainProcess call, so later handlers can overwrite it;
            // BASE_CHECK_RECONNECT, for one, sets ACCESS_DENIED.
            this.disconnectReason = UserDisconnectReason.USER_SHUTDOWN;
            for (uint gIndex = 0; gIndex < this.m_gameClients.Length; ++gIndex)
            {
                if (null != this.m_gameClients[gIndex])
                {
                    this.m_gameClients[gIndex].OnUserDisconnecting();
                }
            }
            // The next MainProcess acts on this flag. INITIAL, LOGIN_WAIT_RECONNECT,
            // LOGIN_CONNECTED and BASE_WAIT_RECONNECT go to FINAL, and BASE_CONNECTED sends
            // USER_LOGOUT. Other states act on it only after they reach one of these.
            this.m_toDisconnect = true;
        }

        /// <summary>
        /// ゲームテーマを検索する
        /// </summary>
        /// <remarks>検索したテーマはイベント経由で通知される。</remarks>
        /// <param name="gameName">検索ゲーム名</param>
        public void FindThemes(string gameName)
        {
            Command command = new Command((int)BaseType.USER_FIND_GAME_THEMES);
            // The reply is either RETURN_GAME_THEMES, fed to m_themesReceiver until it reports
            // completion, or GAME_THEMES_NO_CHANGE, which reports the cached list again.
            command.WriteString(gameName, StringType.NARROW);

            SendCommandToBase(command);
        }

        /// <summary>
        /// ゲームの大当たり回数などを取得する
        /// </summary>
        /// <param name="gameName">ゲーム名。
        /// リリースビルドかデバッグビルドかどうかも指定される。</param>
        public void QueryCareerStats(string gameName)
        {
            Command command = new Command((int)BaseType.USER_QUERY_CAREER_STATS);
            // The reply, REPLY_CAREER_STATS, is turned into a CareerStats in DoReplyCareerStats.
            command.WriteString(gameName, StringType.NARROW);

            SendCommandToBase(command);
        }

        /// <summary>
        /// BaseServer にウェブページの遷移リクエストを送る。
        /// </summary>
        /// <param name="kind">リクエスト先のページの種類</param>
        public void LaunchWebPage(WebPageKind kind, uint flag)
        {
            EncodeRequest encodeRequest = new EncodeRequest(EncodeMode.AUTO, kind);
            // A flag of 0 requests the plain page URL and any other value requests the framed
            // variant. Both replies are handled by DoReplyWebPageUrl.
            if (flag == 0)
            {
                Command command = new Command((int)BaseType.USER_REQUEST_WEB_PAGE_URL);
                command.WriteObject<EncodeRequest>(encodeRequest);
                SendCommandToBase(command);
            }
            else
            {
                Command command = new Command((int)BaseType.USER_REQUEST_WEB_FRAME_PAGE_URL);
                command.WriteObject<EncodeRequest>(encodeRequest);
                SendCommandToBase(command);
            }  
        }

        /// <summary>
        /// ExceptionHandler を設定する
        /// </summary>
        /// <param name="handler">設定する ExceptionHandler</param>
        public void SetExceptionHandler(ExceptionHandler handler)
        {
            // Assignment replaces any event subscribers. Clients already in slots get the handler
            // now; later clients get it in CreateGameClient or PermitJoinGame.
            this.m_exceptionHandler = handler;
            for (uint gIndex = 0; gIndex < this.m_gameClients.Length; ++gIndex)
            {
                if (null != this.m_gameClients[gIndex])
                {
                    this.m_gameClients[gIndex].SetExceptionHandler(handler);
                }
            }
        }

        /// <summary>
        /// Removes the all service client.
        /// </summary>
        public void DestroyAllServiceClient()
        {
            // Only the clients are dropped. m_serviceUserState is kept, so recreated clients start
            // with the last known state.
            this.m_serviceClients.Clear();
        }

        /// <summary>
        /// 未接続かどうかを取得する
        /// </summary>
        /// <returns>
        /// 未接続なら true。
        /// <c>true</c> if this instance is unconnected; otherwise, <c>false</c>.
        /// </returns>
        public bool IsUnconnected()
        {
            return (UserClientState.INITIAL == m_state.current);
        }

        /// <summary>
        /// 接続中かどうかを取得する
        /// </summary>
        /// <returns>
        /// 接続を開始しているかつ切断を開始していなければ true。
        /// <c>true</c> if this instance is connecting; otherwise, <c>false</c>.
        /// </returns>
        public bool IsConnecting()
        {
            // LOGIN_CHECK_RECONNECT, LOGIN_DISCONNECTING, BASE_CHECK_RECONNECT,
            // BASE_WAIT_RECONNECT and BASE_DISCONNECTING_BEFORE_TRANSFERED are not listed. In
            // those states IsConnecting, IsConnected and IsDisconnected are all false.
            return (UserClientState.LOGIN_CONNECTING == m_state.current ||
                UserClientState.LOGIN_WAIT_RECONNECT == m_state.current ||
                UserClientState.LOGIN_CONNECTED == m_state.current ||
                UserClientState.BASE_CONNECTING == m_state.current ||
                UserClientState.BASE_TRANSFERING == m_state.current ||
                UserClientState.BASE_REGISTERING == m_state.current);
        }

        /// <summary>
        /// 接続しているかどうかを取得する
        /// </summary>
        /// <returns>
        /// 接続していれば true。
        /// <c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </returns>
        public bool IsConnected()
        {
            return (UserClientState.BASE_CONNECTED == m_state.current);
        }

        /// <summary>
        /// 切断中かを取得する
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance is disconnecting; otherwise, <c>false</c>.
        /// </returns>
        public bool IsDisconnecting()
        {
            return (UserClientState.BASE_DISCONNECTING == m_state.current);
        }

        /// <summary>
        /// 切断しているかどうかを取得する
        /// </summary>
        /// <returns>
        /// 接続を開始していないまたは切断が完了していれば true。
        /// <c>true</c> if this instance is disconnected; otherwise, <c>false</c>.
        /// </returns>
        public bool IsDisconnected()
        {
            // True only in FINAL. A client that has never connected is in INITIAL, which
            // IsUnconnected reports instead.
            return (UserClientState.FINAL == m_state.current);
        }

        /// <summary>
        /// 有効かどうかを取得する
        /// </summary>
        /// <returns>
        /// 切断が完了しておらず、かつ接続を開始していれば true。
        /// <c>true</c> if this instance is active; otherwise, <c>false</c>.
        /// </returns>
        public bool IsActive()
        {
            // True in every state between INITIAL and FINAL, including the reconnect and
            // disconnecting states.
            return ((UserClientState.INITIAL != m_state.current) &&
                (UserClientState.FINAL != m_state.current));
        }

        /// <summary>
        /// Determines whether this instance is service enabled.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance is service enabled; otherwise, <c>false</c>.
        /// </returns>
        /// <param name='type'>
        /// Service type.
        /// </param>
        public bool IsServiceEnabled(ServiceType type)
        {
            return false;
        }

        /// <summary>
        /// ゲームクライアントを作成する
        /// </summary>
        /// <param name="callbacks">コールバック関数群</param>
        /// <returns>作成したゲームクライアント</returns>
        public IGameClient CreateGameClient(IGameClientCallbacks callbacks)
        {
            Ishtar.Assert.IsNotNull(() => callbacks);
            // The new client is not placed in m_gameClients here. It takes a slot only after a
            // join succeeds in PermitJoinGame.
            GameClient gameClient = new GameClient(this, callbacks);
            if (null != this.m_exceptionHandler)
            {
                gameClient.SetExceptionHandler(this.m_exceptionHandler);
            }
            return gameClient;
        }

        /// <summary>
        /// ユーザ名を取得する
        /// </summary>
        public string userName
        {
            get { return this.m_userProfile.userName; }
        }

        /// <summary>
        /// ニックネームを取得する
        /// </summary>
        public string nickname
        {
            get { return this.m_userProfile.nickname; }
        }

        /// <summary>
        /// アカウントIDを取得する
        /// </summary>
        public AccountId accountId
        {
            get { return this.m_userProfile.accountId; }
        }

        /// <summary>
        /// クレジットを取得する
        /// </summary>
        public int money
        {
            get { return this.m_userCredit.money; }
        }

        /// <summary>
        /// 通貨タイプを取得する
        /// </summary>
        /// <returns>通貨タイプ</returns>
        public CurrencyType currency
        {
            get { return this.m_userCredit.currencyType; }
        }

        /// <summary>
        /// ユーザプロファイルを取得する
        /// </summary>
        public UserProfile userProfile
        {
            // Each call returns a new UserProfile built from the stored one.
            get { return new UserProfile(this.m_userProfile); }
        }

        /// <summary>
        /// ステータスを取得する
        /// </summary>
        public UserStatus userStatus
        {
            get { return new UserStatus(this.m_userStatus); }
        }

        /// <summary>
        /// 切断した理由を取得する
        /// </summary>
        public UserDisconnectReason disconnectReason
        {
            get;
            private set;
        }

        /// <summary>
        /// サーバから拒絶された理由を取得する
        /// </summary>
        public AccessDenyReason accessDenyReason
        {
            get;
            private set;
        }

        /// <summary>
        /// 来たドメインサイトを取得する
        /// </summary>
        /// <value>
        /// 來たドメインサイト。
        /// </value>
        public WebDomainType comeFromDomain
        {
            get
            {
                // Splits on space, comma, period, colon and tab, finds the token "comefrom" and
                // reads the token after it. For example, "comefrom:abc" splits into "comefrom" and
                // "abc", and "abc" is passed to GetWebDomainType.
                char[] delimiterChars = { ' ', ',', '.', ':', '\t' };
                string[] data = this.m_urlParameters.Split(delimiterChars);
                for (uint rangeIdx = 0; rangeIdx < data.Length; ++rangeIdx)
                {
                    // The first "comefrom" that has a following token decides the result. A
                    // "comefrom" at the very end is skipped.
                    if (data[rangeIdx].Equals("comefrom") && rangeIdx + 1 < data.Length)
                    {
                        WebDomainType type = UserTypes.GetWebDomainType(data[rangeIdx + 1]);
                        // 来たドメインサイトが取れなかった時、
                        // デフォルトとして'torvaren'を採用する。
                        if (type.Equals(WebDomainType.UNDEFINED))
                            return WebDomainType.TORVAREN;
                        else
                            return type;
                    }
                }
                // Empty parameters, or text without a usable comefrom, give TORVAREN, the same
                // default used when the domain is not recognized.
                return WebDomainType.TORVAREN;
            }
        }

        /// <summary>
        /// Set by Connect. The state handlers read it for the initial game name, the retry limit,
        /// the retry delay, and, in direct mode, the base address.
        /// </summary>
        public ConnectParameters connectParameters
        {
            get;
            private set;
        }

        /// <summary>
        /// ネットワーク品質を取得する
        /// </summary>
        /// <remarks>取得可能な値は baseTransceiver に依存する</remarks>
        /// <returns>ネットワーク品質</returns>
        public uint GetNetworkQuality()
        {
            if (null != m_baseTransceiver)
            {
                return m_baseTransceiver.networkQuality;
            }
            // Zero whenever no base transceiver exists: before the base connection is started and
            // after _TryReconnect discards it.
            return 0;
        }

        /// <summary>
        /// メッセージクライアントを取得する
        /// </summary>
        public MessageClient messageClient
        {
            get { return m_messageClient; }
        }

        #endregion


        #region IUserClientForService 実装

        public IServiceClientForUser CreateServiceClient(ServiceType type, CommandHandler handler)
        {
            // A repeat request for the same type keeps the existing client and adds the handler to
            // it, so one client can carry several handlers.
            if (this.m_serviceClients.ContainsKey(type))
            {
                Tracer.WriteWarn("Already have this service client, ServiceType: " + type);
                this.m_serviceClients[type].AddCommandHandler(handler);
                return this.m_serviceClients[type];
            }
            ServiceClient client = new ServiceClient(this, type, handler);
            // Applies any state that SERVICE_CHANGE_STATE delivered before this client existed.
            if (this.m_serviceUserState.ContainsKey(type))
            {
                client.userState = this.m_serviceUserState[type];
            }
            this.m_serviceClients.Add(type, client);
            return client;
        }

        /// <summary>
        /// Removes the service client.
        /// </summary>
        /// <param name='type'>
        /// Type.
        /// </param>
        public void DestroyServiceClient(ServiceType type)
        {
            // Removing a type with no client does nothing, because Dictionary.Remove then just
            // returns false.
            this.m_serviceClients.Remove(type);
        }

        /// <summary>
        /// コンシェルジュ、ゲームサーバへ接続する
        /// </summary>
        /// <remarks>送信は次の MainProcess() になる。</remarks>
        /// <param name="params">コンシェルジュに接続するための情報</param>
        public void Connect(ConnectParameters paramemters)
        {
            // Ignored outside INITIAL, so a second Connect, or a Connect after FINAL, has no
            // effect.
            if (false == IsUnconnected())
            {
                // 切断している。
                return;
            }
            // A null userName returns silently, leaving the state, the flags and connectParameters
            // unchanged.
            if (null == paramemters.userName)
            {
                return;
            }
            connectParameters = paramemters;

            Assert.IsTrue(() => (UserClientState.INITIAL == m_state.current && false == m_toConnect));
            Assert.IsNull(() => m_loginTransceiver);

            // The login starts on the next MainProcess call, when DoStateInitial consumes this
            // flag.
            m_toConnect = true;
        }

        /// <summary>
        /// ベースサーバへコマンドを送信する
        /// </summary>
        /// <param name="command">送信するコマンド</param>
        public void SendCommandToBase(Command command)
        {
            CommandEntry entry = new CommandEntry();
            
            // BASE entries ignore gameIndex, serviceType and isPassCmd. SendCommandQueue passes
            // only the command to SendCommand.
            entry.serverType = ServerType.BASE;
            entry.command = command;

            // 送信キューに格納する
            m_commandQueue.Enqueue( entry );
        }


        /// <summary>
        /// ゲームサーバへ秘伝コマンドを送信する
        /// </summary>
        /// <param name="gameIndex">ゲームサーバの Index</param>
        /// <param name="command">送信コマンド</param>
        public void SendPassCommandToGame(uint gameIndex, Command command)
        {
            CommandEntry entry = new CommandEntry();

            entry.serverType    = ServerType.GAME;
            entry.gameIndex     = gameIndex;
            entry.command       = command;
            // isPassCmd true makes SendCommandQueue use the transceiver's pass path instead of the
            // plain game path.
            entry.isPassCmd     = true;

            // 送信キューに格納する
            m_commandQueue.Enqueue( entry );
        }

        /// <summary>
        /// Sends the pass command to service.
        /// </summary>
        /// <remarks>Sends the pass cmd to service.</remarks>
        /// <returns>The pass command to service.</returns>
        /// <param name="serviceType">Service type.</param>
        /// <param name="command">Command.</param>
        public void SendPassCommandToService(ServiceType serviceType, Command command)
        {
            CommandEntry entry = new CommandEntry();

            entry.serverType = ServerType.SERVICE;
            entry.serviceType = serviceType;
            entry.command = command;
            entry.isPassCmd = true;

            // 送信キューに格納する
            m_commandQueue.Enqueue( entry );
        }

        public void ThemeKeepAlive(ThemeKeepAliveInfo keepAlive)
        {
            // The index comes from the keep-alive itself. A client whose keep-alive has timed out
            // is reported to the exception handler, or traced when none is set.
            Ishtar.Assert.IsTrue(() => (this.m_gameClients.Length > keepAlive.gameIndex));
            var gameClient = this.m_gameClients[keepAlive.gameIndex];
            // Empty slots, and clients still within their timeout, are left alone.
            if (null != gameClient && gameClient.IsKeepAliveTimeout())
            {
                var info
                    = "ThemeKeepalive timeout!, " +
                        "accountId: " + keepAlive.accountId + ", " +
                        "serialNo: " + keepAlive.serialNo + ", " +
                        "themeName: " + keepAlive.themeName;
                if (null != this.m_exceptionHandler)
                {
                    this.m_exceptionHandler(new Exception(info));
                }
                else
                {
                    Ishtar.Tracer.WriteError(info);
                }
            }
        }

        /// <summary>
        /// Takes the daily refill result.
        /// </summary>
        /// <param name='refill'>
        /// Refill.
        /// </param>
        public bool TakeDailyRefillResult(ref DailyRefillResult refill)
        {
            // Returns whether a result was pending, but copies the stored values in every case.
            // The pending flag is then cleared, so a second call returns false until a new result
            // arrives.
            bool result             = this.m_resultNotTaken;
            refill.refilledAmount   = this.m_refillResult.refilledAmount;
            refill.needsEffect      = this.m_refillResult.needsEffect;
            refill.upperBound       = this.m_refillResult.upperBound;
            refill.userBenefitType  = this.m_refillResult.userBenefitType;
            this.m_resultNotTaken   = false;
            return result;
        }

        #endregion



        #region MainProcess

        /// <summary>
        /// ゲームサーバから来たコマンドの処理を行う
        /// </summary>
        /// <remarks>ユーザはゲーム毎に GameClient から同じコマンドを受け取る</remarks>
        /// <param name="gameIndex">ゲーム番号</param>
        /// <param name="command">コマンド</param>
        private void OnGameCommand(uint gameIndex, Command command)
        {
            // The index comes from the base server's redirect wrapper. For an empty slot the
            // command is traced and dropped.
            Assert.IsTrue(() => (m_gameClients.Length > gameIndex));
            GameClient gameClient = m_gameClients[gameIndex];

            if (null == gameClient)
            {
                Tracer.WriteWarn( "Game client not found" );
                Tracer.WriteInfo( "gameIndex : " + gameIndex );
            }
            else
            {
                gameClient.OnCommand( command );
            }
        }

        /// <summary>
        /// pass Server から来たコマンドの処理を行う
        /// </summary>
        /// <param name="gameIndex">gameserverIndex</param>
        /// <param name="command">コマンド</param>
        private void OnPassCommandFromGame( uint gameIndex, Command command )
        {
            Assert.IsTrue(() => (m_gameClients.Length > gameIndex));
            GameClient gameClient = m_gameClients[gameIndex];

            if ( null == gameClient )
            {
                Tracer.WriteWarn( "Game client not found" );
                Tracer.WriteInfo( "gameIndex : " + gameIndex );
            }
            else
            {
                // Decoded by GameToUserPassCommandType. Service events go to the owner, and EXPEL
                // makes the client start leaving. CHATROOM and RANKING carry a nested Command that
                // is handed to the matching model.
                switch( (GameToUserPassCommandType)command.type )
                {

                case GameToUserPassCommandType.NOTIFY_SERVICE_EVENTS:
                    var events = command.ReadVector<ServiceEvent>();
                    this.OnServiceEvents(events);
                    break;

                case GameToUserPassCommandType.EXPEL:
                    // The reason is read as one signed byte and cast by value.
                    LeaveGameReason reason = (LeaveGameReason)command.ReadInt8();
                    gameClient.Expel( reason );
                    break;

                case GameToUserPassCommandType.CHATROOM:
                    Command chatroomCommand = command.ReadObject<Command>();
                    gameClient.chatroomModel.OnCommand( chatroomCommand );
                    break;
                    
                case GameToUserPassCommandType.ROULETTE:
                    break;
                case GameToUserPassCommandType.RANKING:
                {
                    Command rankingCommand = command.ReadObject<Command>();
                    gameClient.rankingModel.OnCommand( rankingCommand );
                }
                    break;

                }
            }
        }

        private void OnServiceCommand( ServiceType serviceType, Command command )
        {
            Ishtar.Assert.IsTrue(() => (ServiceType.MESSAGE == serviceType ||
                ServiceType.ADMIN == serviceType ||
                ServiceType.OPERATION == serviceType ||
                ServiceType.PILLAR == serviceType ||
                ServiceType.FINANCE == serviceType ||
                ServiceType.INVENTORY == serviceType ||
                ServiceType.CHINA == serviceType ||
                ServiceType.WEIBO == serviceType ||
                ServiceType.POKER == serviceType));

            switch (serviceType)
            {
            case ServiceType.MESSAGE:
            case ServiceType.ADMIN:
                // MESSAGE and ADMIN commands are split by type number. Types 64 to 127 go to the
                // message client, types below 64 are mute notices for chatrooms, and types 128 and
                // above are theme chat routed by theme.
                if (63 < command.type && 128 > command.type)
                {
                    m_messageClient.OnServiceCommand(serviceType, command);
                }
                else if (64 > command.type)
                {
                    if (ServiceType.MESSAGE == serviceType)
                    {
                        var commandType = (MessageServiceToUserCommandType)command.type;
                        switch (commandType)
                        {
                        case MessageServiceToUserCommandType.UNMUTE:
                        case MessageServiceToUserCommandType.MUTE_DEADLINE:
                        {
                            // Mute notices reach every joined game's chatroom, without filtering
                            // by theme.
                            for (uint idx = 0; idx < this.m_gameClients.Length; ++idx)
                            {
                                if (null != this.m_gameClients[idx])
                                    this.m_gameClients[idx].chatroomModel.OnServiceCommand(serviceType, command);
                            }
                        }
                            break;

                        default:
                            Ishtar.Tracer.WriteWarn("Unknown message command");
                            Ishtar.Tracer.WriteInfo(
                                "commandType: " + command.type +
                                " contentLength: " + command.contentLength);
                            break;
                        }
                    }
                    else
                    {
                        var commandType = (AdminServiceToUserCommandType)command.type;
                        switch (commandType)
                        {
                        case AdminServiceToUserCommandType.MASTER_MUTE_USER:
                        case AdminServiceToUserCommandType.MASTER_UNMUTE_USER:
                        {
                            for (uint idx = 0; idx < this.m_gameClients.Length; ++idx)
                            {
                                if (null != this.m_gameClients[idx])
                                    this.m_gameClients[idx].chatroomModel.OnServiceCommand(serviceType, command);
                            }
                        }
                            break;
                        default:
                            Ishtar.Tracer.WriteWarn("Unknown admin command");
                            Ishtar.Tracer.WriteInfo(
                                "commandType: " + command.type +
                                " contentLength: " + command.contentLength);
                            break;
                        }
                    }
                }
                else
                {
                    if (ServiceType.MESSAGE == serviceType)
                    {
                        var commandType = (MessageServiceToUserCommandType)command.type;
                        // Stays INVALID when the command type is not recognized, so the loop below
                        // then reaches only clients whose themeId equals INVALID.
                        ThemeId themeId = ThemeId.INVALID;

                        switch (commandType)
                        {
                        case MessageServiceToUserCommandType.GAME_THEME_CHAT:
                        case MessageServiceToUserCommandType.GAME_THEME_WHISPER:
                        {
                            ThemeChat chat = command.ReadObject<ThemeChat>();
                            themeId = chat.themeId;
                        }
                            break;
                        case MessageServiceToUserCommandType.GAME_THEME_SEND_TOO_FAST:
                        {
                            ChatTooFast tooFast = command.ReadObject<ChatTooFast>();
                            themeId = tooFast.themeId;
                        }
                            break;
                        case MessageServiceToUserCommandType.GAME_THEME_FORBID:
                        {
                            ChatForbidData forbidData = command.ReadObject<ChatForbidData>();
                            themeId = forbidData.themeId;
                        }
                            break;
                        default:
                            Ishtar.Tracer.WriteWarn("Unknown command");
                            Ishtar.Tracer.WriteInfo(
                                "commandType: " + command.type +
                                " contentLength: " + command.contentLength);
                            break;
                        }

                        for (uint idx = 0; idx < this.m_gameClients.Length; ++idx)
                        {
                            var client = this.m_gameClients[idx];
                            if ((null != client) && (themeId == client.themeId))
                            {
                                // Each recipient needs the payload from its start, because the
                                // ReadObject above and any earlier recipient have moved the read
                                // position.
                                command.ResetContentPosition();
                                client.chatroomModel.OnServiceCommand(serviceType, command);
                            }
                        }
                    }
                }
                break;
            case ServiceType.OPERATION:
            case ServiceType.FINANCE:
            case ServiceType.INVENTORY:
            case ServiceType.CHINA:
            case ServiceType.WEIBO:
            case ServiceType.POKER:
            {
                // These services are handled by a registered ServiceClient. If none is registered
                // for the type, the command is dropped without a trace.
                ServiceClient client = null;
                bool found = this.m_serviceClients.TryGetValue(serviceType, out client);
                if (found)
                {
                    client.OnCommand(command);
                }
            }
                break;
            }
        }

        private void OnPassCommandFromService(ServiceType serviceType, Command command)
        {
            Assert.IsTrue(() => (ServiceType.MESSAGE == serviceType ||
                ServiceType.ADMIN == serviceType ||
                ServiceType.OPERATION == serviceType ||
                ServiceType.FINANCE == serviceType ||
                ServiceType.INVENTORY == serviceType ||
                ServiceType.CHINA == serviceType ||
                ServiceType.WEIBO == serviceType));

            // Only NOTIFY_SERVICE_EVENTS is handled. serviceType is checked by the assert but does
            // not change how the command is handled.
            var type = (ServiceToUserPassCommandType)command.type;
            switch (type)
            {

                case ServiceToUserPassCommandType.NOTIFY_SERVICE_EVENTS:
                    var events = command.ReadVector<ServiceEvent>();
                    this.OnServiceEvents(events);
                    break;

                default:
                    Ishtar.Tracer.WriteWarn("Unknown command Type");
                    Ishtar.Tracer.WriteInfo("command type: " + command.GetType());
                    break;
            }
        }

        #region OnCommand

        /// <summary>
        /// Called when on service event.
        /// </summary>
        /// <param name='events'>
        /// Event sequence.
        /// </param>
        private void OnServiceEvents(List<ServiceEvent> events)
        {
            // Events go to the owner one at a time, in list order, and null entries are traced and
            // skipped. Exceptions from the callback are not caught here.
            events.ForEach(delegate(ServiceEvent serviceEvent)
            {
                if ( null != serviceEvent )
                {
                    this.m_callbacks.OnServiceEvent(serviceEvent);
                }
                else
                {
                    Tracer.WriteError( "Service event is null" );
                }
            });
        }

        /// <summary>
        /// ゲーム参加許可を処理する
        /// </summary>
        /// <param name="permit">参加許可メッセージ</param>
        private void PermitJoinGame( PermitJoinGameContent permit )
        {
            // 参加許可が取れたゲームクライアント
            GameClient gameClient = m_joiningGame;
            // The pending join is cleared before any checks. A re-send below stores it again
            // through JoinGame.
            m_joiningGame = null;
            var version = m_version;
            m_version = null;
            Assert.IsNotNull(() => gameClient);

            uint gameIndex = permit.gameIndex;

            if ( UserJoinGameResult.SUCCESS == permit.result )
            {
                // 参加成功
                // ゲームインデックスが不正な値ではないかを検査
                if ( m_gameClients.Length <= gameIndex )
                {
                    Tracer.WriteWarn( "Invalid game index " );
                    Tracer.WriteInfo(
                        "gameIndex: " + gameIndex +
                        " themeName: " + gameClient.themeName );
                    return;
                }

                // ゲームクライアントの配置場所に他のゲームクライアントを配置していないかを検査
                if (0 != m_gameClients.Length)
                {
                    Assert.IsNull(() => m_gameClients[gameIndex]);
                }

                if (null != this.m_exceptionHandler)
                {
                    gameClient.SetExceptionHandler(this.m_exceptionHandler);
                }
                // From now on the slot receives routed game commands, and the client gets
                // MainProcess calls once IsJoined is true.
                m_gameClients[gameIndex] = gameClient;
            }
            else if (permit.result == UserJoinGameResult.PLS_RE_JOIN_GAME)
            {
                // The re-join re-sends the same request with the saved version while the shared
                // counter stays below the cap. For example, a counter of 0 becomes 1, 1 < 5, and
                // the join is queued again without telling the client. Once the cap is reached,
                // the permit falls through to OnJoinedGame.
                m_iReconnectCounter++;
                if (m_iReconnectCounter < MAX_RECONNECT_TIMES)
                {
                    JoinGame(gameClient, version);
                    return;
                }
            }

            // Reached on success and on every other result, so the client hears the outcome except
            // after a re-send or an out-of-range index.
            gameClient.OnJoinedGame( permit );
        }

        /// <summary>
        /// Game::Clientへ退出通知処理を行う
        /// </summary>
        /// <param name="gameIndex">ゲームインデックス</param>
        /// <param name="reason">退出理由</param>
        private void RemoveGameClient( uint gameIndex, LeaveGameReason reason )
        {
            if ( m_gameClients.Length <= gameIndex )
            {
                Tracer.WriteWarn( "Invalid game index" );
                Tracer.WriteInfo( "gameIndex : " + gameIndex );
            }
            else if ( null == m_gameClients[gameIndex] )
            {
                Tracer.WriteWarn( "Game client not found" );
                Tracer.WriteInfo( "gameIndex : " + gameIndex );
            }
            // ゲームクライアントから退出通知
            else 
            {
                // OnLeftGame runs before the slot is cleared, so the client is still in
                // m_gameClients while it handles the callback.
                m_gameClients[gameIndex].OnLeftGame( reason );
                m_gameClients[gameIndex] = null;
            }
        }

        private void DoServiceChangeState(ServiceInfo service)
        {
            ServiceType type = service.serviceType;
            ServiceUserState state = service.serviceState;

            // The state is recorded even when no client exists, so CreateServiceClient can apply
            // it later. An existing client is updated at once.
            if (m_serviceUserState.ContainsKey(type))
            {
                m_serviceUserState[type] = state;
            }
            else
            {
                m_serviceUserState.Add(type, state);
            }

            if (m_serviceClients.ContainsKey(type))
            {
                m_serviceClients[type].userState = state;
            }
        }

        /// <summary>
        /// Send queued commands.
        /// </summary>
        private void SendCommandQueue()
        {
            CommandEntry entry = null;
            // Drains in FIFO order until the queue is empty, including entries that other threads
            // add while the loop runs.
            while( null != (entry = FetchCommandQueue()) )
            {
                // コマンドの送信先で処理を分ける
                switch( entry.serverType )
                {
                case ServerType.GAME:
                    // GAME entries go through the base transceiver with their game index. Pass
                    // commands use its separate pass path.
                    if ( true == entry.isPassCmd )
                    {
                        m_baseTransceiver.SendPassCommandToGame( entry.gameIndex, entry.command );
                    }
                    else
                    {
                        m_baseTransceiver.SendCommandToGame( entry.gameIndex, entry.command );
                    }
                    break;
                case ServerType.SERVICE:
                    if (true == entry.isPassCmd)
                    {
                        m_baseTransceiver.SendPassCommandToService(entry.serviceType, entry.command);
                    }
                    else
                    {
                        m_baseTransceiver.SendCommandToService(entry.serviceType, entry.command);
                    }
                    break;
                case ServerType.BASE:
                    m_baseTransceiver.SendCommand( entry.command );
                    break;
                default:
                    // Entries built by this class always set GAME, SERVICE or BASE, so this branch
                    // is not reached by them.
                    Ishtar.Assert.InvalidArgument();
                    break;
                }
            }
        }


        /// <summary>
        /// 送信キューから先頭要素を取り出す
        /// </summary>
        /// <returns>取り出されたエントリー</returns>
        private CommandEntry FetchCommandQueue()
        {
            CommandEntry command;
            // Returns null on an empty queue, which ends the drain loop.
            if ( !m_commandQueue.TryDequeue( out command ) )
            {
                return null;
            }

            return command;
        }


        // ベースサーバから来た通知コマンド
        private void OnCommand( Command command )
        {
            // Subscribed to the base transceiver's OnCommandEvent whenever a base connection is
            // created.
            var commandType = (BaseToUserCommandType)command.type;
            switch( commandType )
            {
                case BaseToUserCommandType.PASS_FROM_GAME:
                {
                    // PASS and REDIRECT wrappers carry an index and an inner command. For game
                    // traffic the index is the game slot.
                    RedirectContent content = RedirectCommand.InputRedirectCommand( command.contentData );
                    OnPassCommandFromGame( content.someIndex, content.packageCommand );
                }
                break;
                case BaseToUserCommandType.REDIRECT_FROM_GAME :
                {
                    RedirectContent content = RedirectCommand.InputRedirectCommand( command.contentData );
                    OnGameCommand( content.someIndex, content.packageCommand );
                }
                break;
                case BaseToUserCommandType.PASS_FROM_SERVICE:
                {
                    RedirectContent content = RedirectCommand.InputRedirectCommand(command.contentData);
                    // For service traffic the same index field carries the service type, taken
                    // from its low byte.
                    this.OnPassCommandFromService((ServiceType)(byte)content.someIndex, content.packageCommand);
                }
                break;
                case BaseToUserCommandType.REDIRECT_FROM_SERVICE:
                {
                    RedirectContent content = RedirectCommand.InputRedirectCommand(command.contentData);
                    this.OnServiceCommand((ServiceType)(byte)content.someIndex, content.packageCommand);
                }
                break;

                case BaseToUserCommandType.USER_INFO:
                    DoReceiveUserInfoCommand(command);
                    break;

                case BaseToUserCommandType.UPDATE_USER_STATUS:
                    // Replaces only the status. Profile and credit change through USER_INFO and
                    // the money notices.
                    this.m_userStatus = command.ReadObject<UserStatus>();
                    break;

                case BaseToUserCommandType.REPLY_WEB_PAGE_URL:
                case BaseToUserCommandType.REPLY_WEB_FRAME_PAGE_URL:
                {
                    var encodeResult = command.ReadObject<EncodeResult>();
                    DoReplyWebPageUrl(encodeResult);
                }
                    break;

                case BaseToUserCommandType.RETURN_GAME_THEMES:
                    // The snapshot is replaced only when the sequence completes. A partial
                    // sequence leaves the previous list visible.
                    if (m_themesReceiver.Receive(command))
                    {
                        m_themeListSnapshot.Clear();
                        m_themesReceiver.AssignTo(m_themeListSnapshot);
                        m_themesReceiver.Reset();

                        m_callbacks.OnFoundThemes(m_themeListSnapshot);
                    }
                    break;

                case BaseToUserCommandType.GAME_THEMES_NO_CHANGE:
                    // Reports the cached list again. It is empty if no RETURN_GAME_THEMES sequence
                    // has ever completed.
                    DoFoundThemes();
                    break;

                case BaseToUserCommandType.PERMIT_JOIN_GAME:
                {
                    PermitJoinGameContent permitJoin = command.ReadObject<PermitJoinGameContent>();
                    PermitJoinGame( permitJoin );
                }
                break;

                case BaseToUserCommandType.PERMIT_LEAVE_GAME:
                {
                    PermitLeaveGameContent permitLeaveGameContent = command.ReadObject<PermitLeaveGameContent>();
                    // The leave content and the refill result are read in this order from the same
                    // payload.
                    var refillResult = command.ReadObject<DailyRefillResult>();
                    this.DoReceivePermitLeaveGame(permitLeaveGameContent, refillResult);
                }
                break;

                case BaseToUserCommandType.NOTIFY_LEAVE_GAME:
                {
                    NotifyLeaveGameContent notifyLeaveGame = command.ReadObject<NotifyLeaveGameContent>();
                    // The server's reason value is cast by number into LeaveGameReason.
                    RemoveGameClient( notifyLeaveGame.gameIndex, (LeaveGameReason)notifyLeaveGame.reason );
                }
                break;

                case BaseToUserCommandType.SERVICE_CHANGE_STATE:
                {
                    ServiceInfo service = command.ReadObject<ServiceInfo>();
                    this.DoServiceChangeState(service);
                }
                break;

                // ゲームと切断された
                case BaseToUserCommandType.GAME_DISCONNECT:
                {
                    uint gameIndex = command.ReadUint32();
                    // ゲームクライアントから切断通知
                    RemoveGameClient( gameIndex, LeaveGameReason.BASE_DISCONNECT );
                }
                break;

                case BaseToUserCommandType.ADMIN_KICK_USER:
                    DoAdminKickUser();
                    break;

                // ベースが切断された
                case BaseToUserCommandType.BASE_SERVER_SHUTTING_DOWN:
                {
                    // Only the reason is recorded. The state changes when the transceiver later
                    // reports the disconnect.
                    this.disconnectReason = UserDisconnectReason.BASE_SERVER_SHUTDOWN;
                }
                break;

                case BaseToUserCommandType.NOTIFY_MONEY_CHANGED:    // クレジットが変化した
                {
                    // クレジットを新しくする
                    m_userCredit.money = command.ReadInt32();

                    // クレジットが変化したことをユーザに通知する
                    try
                    {
                        // The credit is updated before the callback, so money already returns the
                        // new value inside it.
                        this.m_callbacks.OnMoneyChanged(money);
                    }
                    catch (Exception e)
                    {
                        if (null != m_exceptionHandler)
                        {
                            m_exceptionHandler(e);
                        }
                        else
                        {
                            Tracer.WriteError( "OnMoneyChanged() throw" );
                        }
                    }

                }
                break;
                
                case BaseToUserCommandType.NOTIFY_Add_MONEY_CHANGED:
                {
                    // クレジットを新しくする
                    uint money      = command.ReadUint32();
                    int addMoney    = command.ReadInt32();

                    // The payload holds the new total as unsigned and then the signed change. The
                    // unchecked cast turns a total above int.MaxValue into a negative number.
                    m_userCredit.money = (int)money;
                    try
                    {
                        this.m_callbacks.OnMoneyAdded((int)money, addMoney);
                    }
                    catch (Exception e)
                    {
                        if (null != m_exceptionHandler)
                        {
                            m_exceptionHandler(e);
                        }
                        else
                        {
                            DebugConsole.LogError("OnMoneyAdded() throw error!");
                        }
                    }
                }
                break;

                case BaseToUserCommandType.NOTIFY_Add_LIVE_MONEY_CHANGED:
                {
                    // クレジットを新しくする
                    uint money = command.ReadUint32();
                    int addMoney = command.ReadInt32();

                    // Same layout and update order as NOTIFY_Add_MONEY_CHANGED. Only the callback
                    // differs.
                    m_userCredit.money = (int)money;
                    try
                    {
                        this.m_callbacks.OnLiveMoneyAdded((int)money, addMoney);
                    }
                    catch (Exception e)
                    {
                        if (null != m_exceptionHandler)
                        {
                            m_exceptionHandler(e);
                        }
                        else
                        {
                            DebugConsole.LogError("OnLiveMoneyAdded() throw error!");
                        }
                    }
                }
                break;
                case BaseToUserCommandType.BROADCAST_GAME_TICKER:
                {
                    /*アナウンス別モック(メインフレーム向け)*/
                    int announceCode = command.ReadInt32();
                    int loadIndex = command.ReadInt32();
                    string url = command.ReadString( StringType.WIDE );
                    // Fields are joined with ";;". For example, code 3, index 1 and url u become
                    // "3;;1;;u", sent with the command type cut to a byte.
                    m_callbacks.OnOtherCmd( (byte)commandType, announceCode.ToString() + ";;" + loadIndex.ToString() + ";;" + url );
                    break;
                }
                case BaseToUserCommandType.USER_REGISTER_GAME_TICKER_ACK:
                {
                    /*アナウンス別モック(メインフレーム向け)*/
                    m_callbacks.OnOtherCmd( (byte)commandType, string.Empty );
                    break;
                }
                case BaseToUserCommandType.LOBBY_VERSION_ACK:
                {
                    /*アナウンス(メインフレーム向け)*/
                    string version = command.ReadString( StringType.NARROW );
                    // The narrow version string is forwarded as the text argument.
                    m_callbacks.OnOtherCmd( (byte)commandType, version );
                    break;
                }
                case BaseToUserCommandType.JACKPOT_ACK:
                {
                    break;
                }
                case BaseToUserCommandType.BROADCAST_JACKPOT:
                {
                    break;
                }
                case BaseToUserCommandType.REPLY_CAREER_STATS:
                {
                    ReplyCareerStatsContent content = command.ReadObject<ReplyCareerStatsContent>();
                    this.DoReplyCareerStats(content);
                } 
                    break;

                case BaseToUserCommandType.GAME_SEND_PROCLAIM:
                {
                    var proclaim = command.ReadObject<Proclaim>();
                    DoGameSendProclaim(proclaim);
                }
                    break;

                case BaseToUserCommandType.SERVICE_ANNOUNCE:
                {
                    // The service type is read first, then the announcement body.
                    var serviceType = command.ReadObject<ServiceType>();
                    var content = command.ReadObject<AnnounceContent>();
                    DoServiceAnnounce(serviceType, content);
                }
                    break;

                default:
                    // 対応してない通知コマンド
                    Tracer.WriteWarn( String.Format( "Unknown command. commandType: {0}, length: {1}", command.type, command.contentLength ) );
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Does the receive user info command.
        /// </summary>
        /// <param name='command'>
        /// Command.
        /// </param>
        private void DoReceiveUserInfoCommand(Command command)
        {
            // ユーザプロフィール
            m_userProfile = command.ReadObject<UserProfile>();

            // クレジット
            m_userCredit = command.ReadObject<UserCredit>();

            // ユーザステータス
            m_userStatus = command.ReadObject<UserStatus>();

            // Read after profile, credit and status. This order must match the order in which the
            // sender wrote the fields.
            DailyRefillResult refillResult = command.ReadObject<DailyRefillResult>();
            // A result with no effect that arrives while an earlier one is still untaken is
            // traced. The new result replaces the old one in every case.
            if (false == refillResult.needsEffect && m_resultNotTaken)
            {
                Tracer.WriteWarn("Refill info doesn't take.");
            }

            // Pending is driven by needsEffect here. PERMIT_LEAVE_GAME instead uses whether
            // refilledAmount is -1.
            m_resultNotTaken    = refillResult.needsEffect;
            m_refillResult      = refillResult;

            // Tells BASE_REGISTERING that user data has arrived.
            m_getUserInfo = true;
        }

        /// <summary>
        /// Does the reply web page URL.
        /// </summary>
        /// <param name='encodeResult'>
        /// Encode result.
        /// </param>
        private void DoReplyWebPageUrl(EncodeResult encodeResult)
        {
            // Failures are only traced, so the owner hears about SUCCESS replies only.
            if (EncodeResultType.SUCCESS != encodeResult.result)
            {
                Tracer.WriteWarn(
                    "Request web page url failed. " +
                    "result: " + encodeResult.result + ", " +
                    "kind: " + encodeResult.kind );
                return;
            }

            try
            {
                this.m_callbacks.OnReplyWebPage(encodeResult.webPageUrl, encodeResult.kind);
            }
            catch (Exception e)
            {
                if ( null != m_exceptionHandler )
                {
                    m_exceptionHandler(e);
                }
                else
                {
                    Tracer.WriteError(
                        "OnReplyWebPage() threw. " +
                        "url: " + encodeResult.webPageUrl );
                }
            }
        }

        /// <summary>
        /// Does the receive permit leave game.
        /// </summary>
        /// <param name='permitLeaveGameContent'>
        /// Permit leave game content.
        /// </param>
        /// <param name='refillResult'>
        /// Refill result.
        /// </param>
        private void DoReceivePermitLeaveGame(PermitLeaveGameContent permitLeaveGameContent, DailyRefillResult refillResult)
        {
            bool result = false;
            // A refilledAmount of -1 means no refill. Any other value, including 0, makes a
            // pending result.
            if ( -1 != refillResult.refilledAmount )
            {
                result = true;
            }

            if ( false == result && m_resultNotTaken )
            {
                Tracer.WriteWarn("refill info does not take!!!!");
            }

            m_resultNotTaken    = result;
            m_refillResult      = refillResult;
            // A rejected leave keeps the game in its slot.
            if ( permitLeaveGameContent.rejected )
            {
                Tracer.WriteWarn("Base not permits ");
                Tracer.WriteInfo("result : " + permitLeaveGameContent.rejected);
            }
            else
            {
                // 退出する要求をしているゲームクライアントを取得する
                uint gameIndex = permitLeaveGameContent.gameIndex;
                Assert.IsTrue(() => (m_gameClients.Length > gameIndex));
                GameClient gameClient = m_gameClients[gameIndex];

                // ゲームが退出命令をした
                if (gameClient.IsExpelling())
                {
                    RemoveGameClient(gameIndex, gameClient.expelReason);
                }
                // ユーザが退出要求をした
                else
                {
                    RemoveGameClient(gameIndex, LeaveGameReason.USER_REQUEST);
                }
            }
        }


        private void DoReplyLcEncode(LcEncodeResult encodeResult)
        {
            if (EncodeResultType.SUCCESS != encodeResult.result)
            {
                Tracer.WriteError(
                    "Request lc failed. " +
                    "result: " + encodeResult.result + ", " +
                    "kind: " + encodeResult.kind);
                return;
            }

            try
            {
                this.m_callbacks.OnReplyLcEncode(encodeResult.code, encodeResult.kind, encodeResult.isWebFrame);
            }
            catch (Exception e)
            {
                if (null != m_exceptionHandler)
                {
                    m_exceptionHandler(e);
                }
                else
                {
                    Tracer.WriteError(
                        "OnReplyWebPage() throw. " +
                        "code: " + encodeResult.code);
                }
            }
        }

        /// <summary>
        /// Does the found themes.
        /// </summary>
        private void DoFoundThemes()
        {
            try
            {
                // Owner exceptions go to the exception handler when one is set, and are otherwise
                // traced.
                this.m_callbacks.OnFoundThemes(m_themeListSnapshot);
            }
            catch (Exception e)
            {
                if (null != m_exceptionHandler)
                {
                    m_exceptionHandler(e);
                }
                else
                {
                    Tracer.WriteError(
                        "OnFoundThemes() throw" );
                }
            }
        }

        /// <summary>
        /// Does the admin kick user.
        /// </summary>
        private void DoAdminKickUser()
        {
            bool result = false;
            // Every joined game is removed with MASTER_KICK, and each one gets OnLeftGame.
            for (int idx = 0; idx < this.m_gameClients.Length; idx++)
            {
                if (null != m_gameClients[idx])
                {
                    result = true;
                    RemoveGameClient((uint)idx, LeaveGameReason.MASTER_KICK);
                }
            }
            // MASTER_KICKED is recorded only when no game was joined.
            if (false == result)
            {
                this.disconnectReason = UserDisconnectReason.MASTER_KICKED;
            }
        }

        /// <summary>
        /// Does the reply career stats.
        /// </summary>
        /// <param name='content'>
        /// Content.
        /// </param>
        private void DoReplyCareerStats(ReplyCareerStatsContent content)
        {
            CareerStats careerStats = new CareerStats();

            careerStats.data = content.data;

            careerStats.gameName = content.gameName;

            // Each reply type maps one to one to a query result. An unknown type is traced and the
            // owner is not called.
            switch (content.type) {
            case ReplyCareerStatsType.SUCCESS:
                careerStats.queryResult = QueryCareerStatsResult.SUCCESS;
                break;
            case ReplyCareerStatsType.INVALID_GAME_NAME:
                careerStats.queryResult = QueryCareerStatsResult.INVALID_GAME_NAME;
                break;
            case ReplyCareerStatsType.NOT_AVAILABLE:
                careerStats.queryResult = QueryCareerStatsResult.NOT_AVAILABLE;
                break;
            case ReplyCareerStatsType.GAME_SERVER_FAILED:
                careerStats.queryResult = QueryCareerStatsResult.GAME_SERVER_FAILED;
                break;
            default:
                Tracer.WriteWarn(string.Format(
                    "Unknown reply career stats. gameName: {0}, type: {1}",
                    content.gameName,
                    content.type));
                return;
            }

            try
            {
                this.m_callbacks.OnReplyCareerStats(careerStats);
            }
            catch (Exception e)
            {
                if (null != this.m_exceptionHandler)
                {
                    this.m_exceptionHandler(e);
                }
                else
                {
                    Tracer.WriteError(string.Format(
                        "OnReplyCareerStats() throw. gameName: {0}, queryResult: {1}",
                        careerStats.gameName,
                        careerStats.queryResult));
                }
            }
        }

        private void DoGameSendProclaim(Proclaim proclaim)
        {
            var chat = new ThemeChat(proclaim);
            switch (proclaim.scope)
            {
                case ProclaimScope.GAME:
                    // The scope parameter is narrowed to ushort, so only its low 16 bits choose
                    // the game.
                    this.DoAnnounceOrProclaimForGame(chat, new GameId((ushort)proclaim.scopeParameter));
                    break;

                case ProclaimScope.THEME:
                    this.DoAnnounceOrProclaimForTheme(chat, new ThemeId(proclaim.scopeParameter));
                    break;

                default:
                    Tracer.WriteWarn(String.Format("Unknown scope type. scope: {0}",proclaim.scope));
                    break;
            }
        }

        private void DoServiceAnnounce(
            ServiceType serviceType,
            AnnounceContent content)
        {
            var chat = new ThemeChat(serviceType, content);
            // ALL_PLATFORM reaches every joined game. GAME and THEME filter on the client's game
            // id or theme id.
            switch (content.scope)
            {
                case AnnounceScope.ALL_PLATFORM:
                    this.DoAnnounceOrProclaimForAllPlatform(chat);
                    break;
                
                case AnnounceScope.GAME:
                    this.DoAnnounceOrProclaimForGame(chat, new GameId((ushort)content.scopeParameter));
                    break;
                
                case AnnounceScope.THEME:
                    this.DoAnnounceOrProclaimForTheme(chat, new ThemeId(content.scopeParameter));
                    break;
                
                default:
                    Tracer.WriteWarn(String.Format("Unknown scope type. serviceType: {0}, scope: {1}", serviceType, content.scope));
                    break;
            }
        }

        private void DoAnnounceOrProclaimForAllPlatform(ThemeChat chat)
        {
            foreach(var client in this.m_gameClients)
            {
                if (null == client)
                {
                    continue;
                }
                // The same ThemeChat instance is added to each chatroom.
                client.chatroomModel.AddChatMessage(chat);
            }
        }

        private void DoAnnounceOrProclaimForGame(ThemeChat chat, GameId gameId)
        {
            foreach(var client in this.m_gameClients)
            {
                // Only clients whose game id matches receive the message.
                if ((null == client) || (gameId != client.gameId))
                {
                    continue;
                }
                client.chatroomModel.AddChatMessage(chat);
            }
        }

        private void DoAnnounceOrProclaimForTheme(ThemeChat chat, ThemeId themeId)
        {
            foreach(var client in this.m_gameClients)
            {
                // Only clients whose theme id matches receive the message.
                if ((null == client) || (themeId != client.themeId))
                {
                    continue;
                }
                client.chatroomModel.AddChatMessage(chat);
            }
        }

        private void DoThemeKeepAlive(ThemeKeepAliveInfo info)
        {
            this.ThemeKeepAlive(info);
        }

        private void DoReplyThemeKeepAliveSetting(ThemeKeepAliveSetting setting)
        {
            this.m_themeKeepAliveSendInterval = setting.interval;
            this.m_themeKeepAliveTimeout = setting.timeout;
        }

        /// <summary>
        /// メイン処理
        /// </summary>
        public void MainProcess()
        {
            // Games are stepped before the user state machine. Commands they queue on this call
            // are sent in the same call if the state is BASE_CONNECTED.
            DoGameClientsMainProcess();
            DoUserClientMainProcess();
        }

        private void DoGameClientsMainProcess()
        {
            foreach(GameClient gameClient in this.m_gameClients)
            {
                // Slots holding a client that is not yet joined are skipped.
                if ( null == gameClient || false == gameClient.IsJoined() )
                {
                    continue;
                }
                gameClient.MainProcess();
            }
        }

        /// <summary>
        /// ユーザクライアントのメイン処理
        /// </summary>
        private void DoUserClientMainProcess() 
        {
            // 状態遷移チェック
            switch (m_state.Tick())
            {
                // 初期状態
                case UserClientState.INITIAL:
                    DoStateInitial();
                    break;

                // ログイン接続中
                case UserClientState.LOGIN_CONNECTING:
                    DoStateLoginConnecting();
                    break;

                case UserClientState.LOGIN_CHECK_RECONNECT:
                    DoStateLoginCheckReconnect();
                    break;

                case UserClientState.LOGIN_WAIT_RECONNECT:
                    DoStateLoginWaitReconnect();
                    break;

                // ログインサーバへ接続
                case UserClientState.LOGIN_CONNECTED:
                    DoStateLoginConnected();
                    break;

                // ログインサーバより切断
                case UserClientState.LOGIN_DISCONNECTING:
                    DoStateLoginDisconnecting();
                    break;

                // ベースサーバ接続中
                case UserClientState.BASE_CONNECTING:
                    DoStateBaseConnecting();
                    break;

                case UserClientState.BASE_CHECK_RECONNECT:
                    DoStateBaseCheckReconnect();
                    break;

                case UserClientState.BASE_WAIT_RECONNECT:
                    DoStateBaseWaitReconnect();
                    break;

                // ベースサーバへの接続を開始しました。
                case UserClientState.BASE_TRANSFERING:
                    DoStateBaseTransfering();
                    break;

                // ベースサーバへ認証データを送信して登録をしました。
                case UserClientState.BASE_REGISTERING:
                    DoStateBaseRegistering();
                    break;

                // 認証データをベースに送信したがベースに閉じられました。
                case UserClientState.BASE_DISCONNECTING_BEFORE_TRANSFERED:
                    DoStateBaseDisconnectingBeforeTransfered();
                    break;

                // ベースに接続した
                case UserClientState.BASE_CONNECTED:
                    DoStateBaseConnected();
                    break;

                // ベースから切断中
                case UserClientState.BASE_DISCONNECTING:
                    UnityEngine.Debug.Log("DoUserClientMainProcess::UserClientState.BASE_DISCONNECTING");
                    DoStateBaseDisconnecting();
                    break;

                // 終了状態
                case UserClientState.FINAL:
                    DoStateFinal();
                    break;

            }
        }

        private void DoStateInitial()
        {
            // When both flags are set, Disconnect wins over Connect.
            if (m_toDisconnect)
            {
                m_state.Transit(UserClientState.FINAL);
            }
            else if (m_toConnect) // Connect() で接続要求があれば
            {
                m_toConnect = false;

                // Direct mode creates a LoginTransceiver without calling Connect on it. Later
                // states still pump it and read its flags.
                if ( false == m_bDirectlyConnectToBase )
                {
                    m_state.Transit(UserClientState.LOGIN_CONNECTING);
                }
                else
                {
                    m_state.Transit(UserClientState.LOGIN_CONNECTED);
                    m_loginTransceiver = new LoginTransceiver();
                }
            }
        }

        private void DoStateLoginConnecting()
        {
            // Every entry, including re-entry after a reconnect wait, builds a new
            // LoginTransceiver and connects with the same connectParameters.
            if (m_state.entering)
            {
                m_loginTransceiver = new LoginTransceiver();
                m_loginTransceiver.Connect(this.connectParameters);
            }

            m_loginTransceiver.MainProcess();

            // Connected is tested first, so success wins if several flags are set. Denial goes to
            // FINAL and reports the transceiver's reason.
            if (m_loginTransceiver.isConnected)
            {
                m_state.Transit(UserClientState.LOGIN_CONNECTED);
            }
            else if (m_loginTransceiver.isConnectFailed)
            {
                m_state.Transit(UserClientState.LOGIN_CHECK_RECONNECT);
            }
            else if (m_loginTransceiver.isAccessDenied)
            {
                m_state.Transit(UserClientState.FINAL);
                this.CallAccessDenied(m_loginTransceiver.accessDenyReason);
            }
        }

        private void DoStateLoginCheckReconnect()
        {
            m_loginTransceiver.MainProcess();

            // CallConnectFailed fills these from the retry budget before the owner sees them. With
            // reconnectMaxTries 3, the failures that bring the count to 1, 2 and 3 offer a retry
            // and the fourth does not.
            ReconnectParameters reconnectParams = new ReconnectParameters();
            this.CallConnectFailed(reconnectParams);
            if (reconnectParams.wantReconnect)
            {
                m_reconnectDelay.Start(reconnectParams.delay);
                m_state.Transit(UserClientState.LOGIN_WAIT_RECONNECT);
            }
            else
            {
                m_state.Transit(UserClientState.FINAL);
            }
        }

        private void DoStateLoginWaitReconnect()
        {
            m_loginTransceiver.MainProcess();

            // A disconnect during the wait goes to FINAL without notifying the owner.
            if (m_toDisconnect)
            {
                m_state.Transit(UserClientState.FINAL);
            }
            else if (m_reconnectDelay)
            {
                m_state.Transit(UserClientState.LOGIN_CONNECTING);
            }
        }

        private void DoStateLoginConnected()
        {
            if (false == m_bDirectlyConnectToBase)
            {
                if (m_state.entering)
                {
                    // Sent once per entry into this state, including returns from BASE_CONNECTING
                    // and BASE_WAIT_RECONNECT. The initial game name may be empty.
                    m_loginTransceiver.RequestTransfer(this.connectParameters.initialGameName); //初期ゲームは、指定がないこともある。
                }
                m_loginTransceiver.MainProcess();

                if (m_toDisconnect)
                {
                    m_state.Transit(UserClientState.FINAL);
                    m_loginTransceiver.Disconnect();
                }
                else if (m_loginTransceiver.isTransferPermitted)
                {
                    // The login server supplies the base address. A new base transceiver is wired
                    // to OnCommand before Connect is called.
                    ConnectParameters connectParams = m_loginTransceiver.baseConnectParameters;

                    m_baseTransceiver = new BaseTransceiver();
                    m_baseTransceiver.OnCommandEvent += new BaseTransceiver.CommandHandler(this.OnCommand);

                    m_baseTransceiver.Connect(connectParams);

                    m_state.Transit(UserClientState.BASE_CONNECTING);
                }
                else if (m_loginTransceiver.isTransferRejected)
                {
                    // Rejections share m_reconnectTries with connect failures. Within the limit
                    // the state transits to itself; beyond it the login is closed and NO_BASE is
                    // reported.
                    m_reconnectTries++;
                    if (m_reconnectTries <= this.connectParameters.reconnectMaxTries)
                    {
                        // リトライする。
                        m_state.Transit(UserClientState.LOGIN_CONNECTED);
                    }
                    else
                    {
                        // 「ベースサーバへの転送が拒否されました。」などの報知をして
                        // ログイン画面へ戻すとよいかもしれません。【コメント：ゲーム開発担当】
                        m_state.Transit(UserClientState.LOGIN_DISCONNECTING);
                        m_loginTransceiver.Disconnect();
                        this.CallAccessDenied(AccessDenyReason.NO_BASE);
                    }
                }
                else if (m_loginTransceiver.isDisconnected)
                {
                    m_state.Transit(UserClientState.FINAL);
                }
                else if (5000 < m_state.elapsed)
                {
                    // タイムアウトしました
                    m_state.Transit(UserClientState.LOGIN_DISCONNECTING);
                    m_loginTransceiver.Disconnect();
                    this.CallAccessDenied(AccessDenyReason.NO_BASE);
                }
            }
            else
            {
                // Direct mode connects to the base with the caller's own parameters and never asks
                // the login server.
                this.m_baseTransceiver = new BaseTransceiver();
                this.m_baseTransceiver.OnCommandEvent += new BaseTransceiver.CommandHandler(this.OnCommand);
                
                this.m_baseTransceiver.Connect(connectParameters);
                
                this.m_state.Transit(UserClientState.BASE_CONNECTING);
            }
        }

        private void DoStateLoginDisconnecting()
        {
            m_loginTransceiver.MainProcess();
            // FINAL is entered only after the login transceiver reports disconnected.
            if (m_loginTransceiver.isDisconnected)
            {
                m_state.Transit(UserClientState.FINAL);
            }
        }

        private void DoStateBaseConnecting()
        {
            // ログインサーバとベースサーバの両方に対して
            m_loginTransceiver.MainProcess();
            m_baseTransceiver.MainProcess();

            if (m_baseTransceiver.isConnected)
            {
                m_state.Transit(UserClientState.BASE_TRANSFERING);
            }
            else if (m_baseTransceiver.isConnectFailed)
            {
                m_state.Transit(UserClientState.BASE_CHECK_RECONNECT);
            }
            else if (m_baseTransceiver.isAccessDenied)
            {
                m_state.Transit(UserClientState.FINAL);
                this.CallAccessDenied(m_baseTransceiver.accessDenyReason);
            }
            else if (m_baseTransceiver.isDisconnected)
            {
                // A plain base disconnect goes back to LOGIN_CONNECTED, which asks for a transfer
                // again on entry.
                m_state.Transit(UserClientState.LOGIN_CONNECTED);
            }
        }

        private void DoStateBaseCheckReconnect()
        {
            // Same retry budget as the login path. Declining leads to BASE_DISCONNECTING with
            // NO_BASE reported and ACCESS_DENIED as the disconnect reason.
            ReconnectParameters reconnectParams = new ReconnectParameters();
            this.CallConnectFailed(reconnectParams);
            if (reconnectParams.wantReconnect)
            {
                m_reconnectDelay.Start(reconnectParams.delay);
                m_state.Transit(UserClientState.BASE_WAIT_RECONNECT);
            }
            else
            {
                UnityEngine.Debug.Log("DoStateBaseCheckReconnect - if ( !reconnectParams.wantReconnect )");
                m_state.Transit(UserClientState.BASE_DISCONNECTING);
                this.CallAccessDenied(AccessDenyReason.NO_BASE);
                this.disconnectReason = UserDisconnectReason.ACCESS_DENIED;
            }
        }

        private void DoStateBaseWaitReconnect()
        {
            m_loginTransceiver.MainProcess();
            m_baseTransceiver.MainProcess();

            // A disconnect during the wait reports NO_BASE to the owner before going to FINAL.
            if (m_toDisconnect)
            {
                m_state.Transit(UserClientState.FINAL);
                this.CallAccessDenied(AccessDenyReason.NO_BASE);
            }
            else if (m_reconnectDelay)
            {
                // Returns to LOGIN_CONNECTED, not BASE_CONNECTING, so the retry builds a new base
                // transceiver from a fresh transfer, or from connectParameters in direct mode.
                m_state.Transit(UserClientState.LOGIN_CONNECTED);
            }
        }

        private void DoStateBaseTransfering()
        {
            // ログインサーバとベースサーバの両方に対して
            m_loginTransceiver.MainProcess();
            m_baseTransceiver.MainProcess();

            // Once the base reports connected, registration starts with a 10000 timeout and the
            // user-info flag reset.
            if (m_baseTransceiver.isConnected)
            {
                this.m_getUserInfoTimeout.Start(
                    TimeSpan.FromMilliseconds(
                        10000));
                m_getUserInfo = false;
                m_state.Transit(UserClientState.BASE_REGISTERING);
            }
            else if (m_loginTransceiver.isTransferCanceled)
            {
                m_loginTransceiver.Disconnect();
                m_state.Transit(UserClientState.FINAL);
            }
            else if (m_loginTransceiver.isDisconnected)
            {
                if ( false == m_loginTransceiver.isTransferComplete)
                {
                    m_state.Transit(UserClientState.BASE_DISCONNECTING_BEFORE_TRANSFERED);
                }
            }
        }

        private void DoStateBaseRegistering()
        {
            if (m_state.entering)
            {
                // On entry, registers with the base using this game's name and id. USER_INFO, when
                // it arrives, sets m_getUserInfo.
                var gameProfile = new GameProfile(
                    GameSpace.GameDefine.GAME_NAME,
                    new UserClientKey(GameSpace.GameDefine.GAME_ID));
                Command command = new Command((int)BaseType.USER_REGISTER);
                command.WriteObject(gameProfile);
                m_baseTransceiver.SendCommand(command);
            }

            // ログインサーバとベースサーバの両方に対して
            m_loginTransceiver.MainProcess();
            m_baseTransceiver.MainProcess();

            // On timeout the base is disconnected and the timer is cleared, so this fires once.
            // The base-disconnect branches below then take over.
            if (this.m_getUserInfoTimeout)
            {
                m_baseTransceiver.Disconnect();
                this.m_getUserInfoTimeout.Clear();
            }

            if (false == m_bDirectlyConnectToBase)
            {
                // Through the login server, success needs all three at once: transfer complete,
                // login closed and user info received.
                if (m_loginTransceiver.isTransferComplete &&
                m_loginTransceiver.isDisconnected &&
                m_getUserInfo)
                {
                    m_reconnectTries = 0;
                    m_state.Transit(UserClientState.BASE_CONNECTED);
                    this.m_getUserInfoTimeout.Clear();
                }
                else if (m_loginTransceiver.isTransferCanceled)
                {
                    m_loginTransceiver.Disconnect();
                    m_state.Transit(UserClientState.FINAL);
                }
                else if (m_loginTransceiver.isDisconnected)
                {
                    if (!m_loginTransceiver.isTransferComplete)
                    {
                        m_state.Transit(UserClientState.BASE_DISCONNECTING_BEFORE_TRANSFERED);
                    }
                }
                else if (m_baseTransceiver.isDisconnected)
                {
                    if (m_loginTransceiver.isConnected)
                    {
                        m_loginTransceiver.Disconnect();
                    }
                    this.CallAccessDenied(AccessDenyReason.REGISTER_BASE_FAIL);
                    m_state.Transit(UserClientState.FINAL);
                }
            }
            else
            {
                // Direct mode needs only user info. A base disconnect first tries a full restart
                // through _TryReconnect.
                if (m_getUserInfo)
                {
                    m_reconnectTries = 0;
                    m_state.Transit(UserClientState.BASE_CONNECTED);
                    this.m_getUserInfoTimeout.Clear();
                }
                else if (m_baseTransceiver.isDisconnected)
                {
                    //失敗した場合、いや、success 以外はからぶちーで。
                    DebugConsole.Log("Disconnected by Base when registering: " + userName);
                    
                    //まだ再試行できるなら、
                    if (true == this._TryReconnect())
                    {
                        //スキップ。
                    }
                    else
                    {
                        if (m_loginTransceiver.isConnected)
                        {
                            m_loginTransceiver.Disconnect();
                        }
                        this.CallAccessDenied(AccessDenyReason.REGISTER_BASE_FAIL);
                        m_state.Transit(UserClientState.FINAL);
                    }
                }
            }
        }

        private bool _TryReconnect()
        {
            bool result = false;
            
            // Uses the counter shared with join re-sends. For example, after two re-joins the
            // counter is 2, so registration can restart twice more, at 3 and 4, before 5 stops it.
            this.m_iReconnectCounter = this.m_iReconnectCounter + 1;
            if (this.m_iReconnectCounter < MAX_RECONNECT_TIMES)
            {
                result = true;
                
                m_toDisconnect  = false;
                m_toConnect     = true;
                
                // Both transceivers are dropped and the state returns to INITIAL with m_toConnect
                // set, so the next tick reruns the connect sequence without the owner calling
                // Connect.
                m_loginTransceiver = null;
                m_baseTransceiver = null;
                
                m_state.Transit(UserClientState.INITIAL);
            }
            return result;
        }

        private void DoStateBaseDisconnectingBeforeTransfered()
        {
            // ログインサーバとベースサーバの両方に対して
            m_loginTransceiver.MainProcess();
            m_baseTransceiver.MainProcess();

            // Disconnect is issued once, on entry. When the base reports disconnected, the login
            // retry decision runs next.
            if (m_state.entering)
            {
                m_baseTransceiver.Disconnect();
            }

            if (m_baseTransceiver.isDisconnected)
            {
                m_state.Transit(UserClientState.LOGIN_CHECK_RECONNECT);
            }
        }

        private void DoStateBaseConnected()
        {
            if (m_state.entering)
            {
                // OnConnected runs once, on entry. If it throws, m_toDisconnect is set and this
                // same call starts the logout.
                this.CallConnected();
            }

            // コマンドキューに溜まっているコマンドを送信する
            SendCommandQueue();

            m_baseTransceiver.MainProcess();

            if (m_toDisconnect)
            {
                UnityEngine.Debug.Log("DoStateBaseConnected - if ( m_toDisconnect )");
                m_state.Transit(UserClientState.BASE_DISCONNECTING);
                // USER_LOGOUT is sent directly, not through the queue. BASE_DISCONNECTING then
                // waits for the base to close.
                Command command = new Command((int)BaseType.USER_LOGOUT);
                m_baseTransceiver.SendCommand(command);
            }
            else if (m_baseTransceiver.isDisconnected)
            {
                UnityEngine.Debug.Log("DoStateBaseConnected - else if ( m_baseTransceiver.isDisconnected )");

                m_state.Transit(UserClientState.BASE_DISCONNECTING);
            }
        }

        private void DoStateBaseDisconnecting()
        {
            m_baseTransceiver.MainProcess();
            // A connect failure is handled like a disconnect here. Either one ends in FINAL with a
            // single OnDisconnected call.
            if (m_baseTransceiver.isDisconnected || m_baseTransceiver.isConnectFailed)
            {
                m_state.Transit(UserClientState.FINAL);
                UnityEngine.Debug.Log("DoStateBaseDisconnecting.....");
                this.CallDisconnected();
            }
        }

        private void DoStateFinal()
        {
        }

        private void CallAccessDenied(AccessDenyReason reason)
        {
            // Records the first reason only; the assert expects this to run at most once per
            // client.
            Assert.IsTrue(()=>(AccessDenyReason.UNDEF == this.accessDenyReason));
            this.accessDenyReason = reason;
            try
            {
                this.m_callbacks.OnAccessDenied();
            }
            catch (Exception e)
            {
                if (null != m_exceptionHandler)
                {
                    m_exceptionHandler(e);
                }
                else
                {
                    Tracer.WriteError( "OnAccessDenied() throw" );
                    Tracer.WriteInfo( "reason: " + reason );
                }
            }
        }

        /// <summary>
        /// Calls the connect failed.
        /// </summary>
        /// <param name='reconnectParams'>
        /// Reconnect parameters.
        /// </param>
        private void CallConnectFailed(ReconnectParameters reconnectParams)
        {
            // Increments the shared try count. Within reconnectMaxTries it pre-fills wantReconnect
            // and the configured delay; otherwise it leaves the values of a new
            // ReconnectParameters.
            m_reconnectTries++;
            if (m_reconnectTries <= this.connectParameters.reconnectMaxTries)
            {
                reconnectParams.wantReconnect = true;
                reconnectParams.delay = connectParameters.reconnectDelay; // ミリ秒は[0,2000]の範囲内で指定します。
            }
            try
            {
                this.m_callbacks.OnConnectFailed(reconnectParams);
            }
            catch (Exception e)
            {
                // Owner exceptions are only traced here, not passed to the exception handler. The
                // parameters keep whatever was set before the throw.
                Tracer.WriteError(e.Message);
            }
        }

        private void CallConnected()
        {
            try
            {
                this.m_callbacks.OnConnected();
            }
            catch (Exception e)
            {
                Tracer.WriteError(e.Message);
                // Requests disconnection, which DoStateBaseConnected acts on later in the same
                // call.
                m_toDisconnect = true;
            }
        }

        private void CallDisconnected()
        {
            try
            {
                this.m_callbacks.OnDisconnected();
            }
            catch (Exception e)
            {
                // Owner exceptions are only traced.
                Tracer.WriteError(e.Message);
            }
        }

        #endregion



        #region struct CommandEntry

        /// <summary>
        /// One queued outgoing command. serverType picks the route; only GAME entries use gameIndex
        /// and only SERVICE entries use serviceType.
        /// </summary>
        private class CommandEntry
        {
            public ServerType    serverType;
            public ServiceType   serviceType;
            /// <summary>
            /// Non-GAME entries keep this default, and their routes never read it.
            /// </summary>
            public uint          gameIndex = 0xffffffff;
            public Command       command;
            public bool          isPassCmd;
        }

        #endregion
    }
}
