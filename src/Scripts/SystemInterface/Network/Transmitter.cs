/*
 * TCP client that frames commands, optionally scrambles them, buffers received bytes and walks a
 * login state machine driven by MainProcess polling. Connect opens a blocking connection, switches
 * the socket to non-blocking and sends VERIFY. Each later MainProcess call reads the available
 * bytes into m_packet, lets StatusProcess act on transStatus (LOGIN, RECV_SERVER_STATUS,
 * WAIT_READY, READY, or TIMEOUT, LOGOUT, DISCONNECT, RECONNECT) and runs the timeout and
 * keep-alive timers. In READY, complete commands are taken from m_packet and passed to
 * OnCommandEvent. Several range comparisons depend on the declared order of TRANSMIT_STATUS.
 */
using System;
using System.Collections;
using System.IO;
using Bralefen.Common;
using Bralefen.Serialization;
using GtLegacy.Protocols;

using Ishtar;
using System.Net;
using System.Net.Sockets;

namespace GtLegacy.Network
{
    /// <summary>
    /// Connection options. Transmitter.Connect reads only isEncrypt and minorVersion, and
    /// quietTrace stays false because its setter is private and the constructor sets it to false.
    /// </summary>
    public class TransmitterConnectParameters
    {
        public TransmitterConnectParameters()
        {
            isEncrypt = false;
            minorVersion = 0;
            bufferSize = 30;
            timeoutms = 0;
            quietTrace = false;
        }
        public bool isEncrypt { get; set; }
        public Int16 minorVersion { get; set; }
        public int bufferSize { get; set; }
        public int timeoutms { get; set; }
        public bool quietTrace { get; private set; }
    }

    public class Transmitter
    {
        public delegate void EventHandler();
        public delegate void CommandHandler(Command command);
        public delegate void DeniedHandler(PERMISSION_TYPE permission);

        /// <summary>
        /// Both values are in Chrono.TickClock units. A keep-alive goes out once 5000 ticks have
        /// passed since the last one, and each command taken in READY moves the deadline to the
        /// timeout pulse past the recorded tick.
        /// </summary>
        public const long DEFAULT_KEEP_ALIVE_PULSE = 5000;
        public const long DEFAULT_TIMEOUT_PULSE = 120000;
        /// <summary>
        /// This is only the initial capacity of the receive queue; as an ArrayList it grows past
        /// it.
        /// </summary>
        const int MAX_BUFFER = 2560;
        
        Socket m_socket;

        /// <summary>
        /// Decides whether MainProcess reports a drop: only CONNECTING or CONNECTED raise
        /// OnDisconnectEvent when the socket is found closed.
        /// </summary>
        enum DISCONNECT_STATUS : byte
        {
            NONE_CONNECTED = 0,
            CONNECTING = 1,
            CONNECTED = 2,
            DISCONNECT = 3
        }

        volatile DISCONNECT_STATUS m_disconnectStatus;

        public bool isReconnectable { get; set; }
        /// <summary>
        /// Received bytes, one boxed byte per element, held until a whole frame is available.
        /// </summary>
        QueueList m_packet = new QueueList(MAX_BUFFER);
        /// <summary>
        /// Tick recorded by the last MainProcess call; all timers compare against it.
        /// </summary>
        uint m_ticks = Chrono.TickClock.now;
        public UInt32 id { get; set; }
        public IPAddress hostAddress { get; set; }
        public UInt16 hostPort { get; set; }
        public TRANSMIT_STATUS transStatus { get; set; }
        /// <summary>
        /// False without a socket, otherwise the result of a zero-timeout poll of the socket.
        /// </summary>
        public bool isConnected
        {
            get
            {
                return m_socket == null ? false : isSocketConnected;
            }
        }

        public bool isReady { get { return TRANSMIT_STATUS.READY == transStatus; } }
        public bool isClosed { get { return TRANSMIT_STATUS.NULL == transStatus; } }
        public Int16 minorVersion { get; private set; }
        /// <summary>
        /// These four wrap fields of loginPermissionData, so replacing that object in DoLogin also
        /// changes what they return.
        /// </summary>
        public string userName { get { return this.loginPermissionData.userName; } set { this.loginPermissionData.userName = value; } }
        public string password { get { return this.loginPermissionData.password; } set { this.loginPermissionData.password = value; } }
        public UInt32 checkKey { get { return this.loginPermissionData.checkkey; } set { this.loginPermissionData.checkkey = value; } }
        public byte clientId { get { return this.loginPermissionData.clientId; } set { this.loginPermissionData.clientId = value; } }
        public LoginPermissionData loginPermissionData { get; private set; }

        public event EventHandler OnReadyEvent;
        public event EventHandler OnDisconnectEvent;
        public event EventHandler OnConnectEvent;
        public event EventHandler OnReconnectEvent;
        public event CommandHandler OnCommandEvent;
        public event DeniedHandler OnAccessDeniedEvent;

        /// <summary>
        /// Every timer starts at the creation tick, transStatus starts at NULL so isClosed is true,
        /// and minorVersion stays -1 until Connect.
        /// </summary>
        public Transmitter()
        {
            m_alive = m_ticks;
            m_timeoutLimit = m_ticks;
            m_reconn = m_ticks;

            transStatus = TRANSMIT_STATUS.NULL;
            minorVersion = -1;
            loginPermissionData = new LoginPermissionData();
        }

        /// <summary>
        /// The port is cast to UInt16; IPEndPoint ports are at most 65535, so the cast keeps the
        /// value.
        /// </summary>
        public void SetRemoteAddress(IPEndPoint ipEndPoint)
        {
            hostAddress = ipEndPoint.Address;
            hostPort = (UInt16)ipEndPoint.Port;
        }

        /// <summary>
        /// Does nothing and returns success when already connected. A SocketException while
        /// connecting moves to RECONNECT only if isReconnectable is set; any other exception just
        /// reports failure.
        /// </summary>
        public DalverexStatus Connect(TransmitterConnectParameters param)
        {
            if (!isConnected)
            {
                minorVersion = param.minorVersion;
                m_encryption = param.isEncrypt;
                m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    m_socket.Connect(new IPEndPoint(hostAddress, hostPort));
                    // After the connect the socket is non-blocking, so the Receive, Poll and Peek
                    // calls in later polling do not stall the caller.
                    m_socket.Blocking = false;
                }
                catch (SocketException )
                {
                    if (isReconnectable) transStatus = TRANSMIT_STATUS.RECONNECT;
                    return DalverexStatus.DALVEREX_FAILED;
                }
                catch (Exception )
                {
                    return DalverexStatus.DALVEREX_FAILED;
                }

                // minorVersion goes into the permission byte only when positive. After sending,
                // the byte is reset to OK, so later sends of loginPermissionData start from OK.
                loginPermissionData.version = 17;
                if (minorVersion > 0)
                {
                    loginPermissionData.permission = (byte)minorVersion;
                }

                Command command = new Command((byte)PROTOCOL_SERVER.VERIFY);
                command.WriteObject(loginPermissionData);
                // DoSendCommand is used here because SendCommand refuses everything before READY.
                DoSendCommand(command);
                loginPermissionData.permission = (byte)PERMISSION_TYPE.OK;

                transStatus = TRANSMIT_STATUS.LOGIN;
                m_disconnectStatus = DISCONNECT_STATUS.CONNECTING;

                // The login phase gets a deadline 60000 ticks past the last recorded tick;
                // TimerProcess turns it into TIMEOUT unless a command taken in READY moves the
                // deadline first.
                EnableTimeout(60000);
            }

            return DalverexStatus.DALVEREX_SUCCESS;
        }

        bool m_enableTimeout;
        uint m_alive;
        long m_timeoutLimit;
        long m_reconn;
        long m_reconnInterval;
        bool m_encryption;

        long m_timeoutPulse = DEFAULT_TIMEOUT_PULSE;
        /// <summary>
        /// The deadline is measured from m_ticks, the tick recorded by the last MainProcess call,
        /// not from the current clock.
        /// </summary>
        public void EnableTimeout(long delta)
        {
            m_enableTimeout = true;
            m_timeoutLimit = m_ticks + delta;
        }

        public void DisableTimeout()
        {
            m_enableTimeout = false;
        }

        /// <summary>
        /// Public sends are allowed only in READY and return false in any other state.
        /// </summary>
        public bool SendCommand(Command command)
        {
            if (TRANSMIT_STATUS.READY != transStatus) return false;
            return DoSendCommand(command);
        }

        /// <summary>
        /// Returns false without a socket or connection; a SocketException from Send is caught, and
        /// true is returned anyway.
        /// </summary>
        bool DoSendCommand(Command command)
        {
            if (null == m_socket) return false;
            if (!isSocketConnected) return false;

            if (m_encryption)
                Encrypt(ref command);

            // A frame is a 3-byte header plus the content; TakeCommand reads the content length
            // from header bytes 1 and 2.
            int len = 3 + command.contentLength;
            byte[] data = new byte[len];
            MemoryStream stream = new MemoryStream(data);

            Serializer.Serialize<Command>(stream, command);

            try
            {
                m_socket.Send(data);
            }
            catch (SocketException )
            {

            }

            return true;
        }

        /// <summary>
        /// Undoes Encrypt using the same command type. Example with type 0x10: Encrypt turns 0x20
        /// into (0xFF - 0x20 + 0x10) % 0x100 = 0xEF; here (0xEF + 0x100 - 0x10) % 0x100 = 0xDF, and
        /// 0xFF - 0xDF = 0x20. Adding 0x100 keeps the sum non-negative before the modulo.
        /// </summary>
        void Decrypt(ref Command command)
        {
            byte[] data = command.contentData;
            for (uint i = 0; i < command.contentLength; ++i)
            {
                data[i] = (byte)((0xFF - (data[i] + 0x100 - command.type) % 0x100));
            }
        }

        /// <summary>
        /// Each content byte becomes its complement plus the command type, modulo 256. The type
        /// byte is left unchanged so the receiver can reverse the step; for example, 0x00 with type
        /// 0x10 gives 0x10F % 0x100 = 0x0F.
        /// </summary>
        void Encrypt(ref Command command)
        {
            byte[] data = command.contentData;
            for (uint i = 0; i < command.contentLength; ++i)
            {
                data[i] = (byte)((0xFF - data[i] + command.type) % 0x100);
            }
        }

        /// <summary>
        /// Reads everything currently available in one Receive and appends it; frames may arrive
        /// split or joined, and TakeCommand separates them by length. A zero-byte read marks the
        /// queue for shutdown, which TakeCommand turns into LOGOUT once the queue is empty.
        /// </summary>
        void ReceivePacket()
        {
            if (!isConnected)
                return;

            if (m_socket.Available < 1)
                return;

            byte[] data = new byte[m_socket.Available];

            try
            {
                int size = m_socket.Receive(data);
                if (size == 0)
                {
                    m_packet.prepareToShutdown = true;
                    return;
                }

                m_packet.AddRange(data);
            }
            catch (SocketException )
            {

            }
        }

        /// <summary>
        /// ALIVE carries the tick of the previous keep-alive, because TimerProcess updates m_alive
        /// only after this returns.
        /// </summary>
        void KeepAlivePulse()
        {
            Command command = new Command((byte)PROTOCOL_CLIENT.ALIVE);
            command.WriteUint32(m_alive);
            DoSendCommand(command);
        }

        /// <summary>
        /// One polling step. Nothing happens without a socket, so once Close has set m_socket to
        /// null, later calls return at once.
        /// </summary>
        public void MainProcess()
        {
            if (null == m_socket) return;
            if (!isSocketConnected)
            {
                // The drop is reported once: the status moves to DISCONNECT before Close, so the
                // next call does not raise the event again.
                if (m_disconnectStatus == DISCONNECT_STATUS.CONNECTED || m_disconnectStatus == DISCONNECT_STATUS.CONNECTING)
                {
                    if (OnDisconnectEvent != null)
                    {
                        UnityEngine.Debug.Log("Transceiver::MainProcess() if ( !isSocketConnected )");
                        OnDisconnectEvent();
                    }
                    m_disconnectStatus = DISCONNECT_STATUS.DISCONNECT;
                    Close();
                }

                // The clock is refreshed here because the early return skips the refresh at the
                // end.
                if (TRANSMIT_STATUS.RECONNECT == transStatus)
                {
                    m_ticks = Chrono.TickClock.now;
                    DoReconnect();
                }

                return;
            }

            m_disconnectStatus = DISCONNECT_STATUS.CONNECTED;

            // Only states from LOGIN upward in TRANSMIT_STATUS order read and process data.
            if (TRANSMIT_STATUS.LOGIN <= transStatus)
            {
                ReceivePacket();
                StatusProcess();

                // Timers run only in states before DISCONNECT in enum order, so no keep-alive goes
                // out during shutdown.
                if (transStatus < TRANSMIT_STATUS.DISCONNECT)
                {
                    TimerProcess();
                }
            }

            // Recorded after processing, so the timers in this call compared against the previous
            // tick.
            m_ticks = Chrono.TickClock.now;
        }

        /// <summary>
        /// Upper bound on the commands handled in one DoReady call.
        /// </summary>
        int m_receivePacketNums = 5;
        /// <summary>
        /// Set by DoLogout and Disconnect so that DoDisconnect closes instead of reconnecting.
        /// </summary>
        bool m_shutdown;

        void TimerProcess()
        {
            // The deadline check takes precedence over the keep-alive, and the timeout is disabled
            // once TIMEOUT is set, so it fires only once.
            if (m_enableTimeout && m_ticks >= m_timeoutLimit)
            {
                transStatus = TRANSMIT_STATUS.TIMEOUT;
                m_enableTimeout = false;
            }
            else if (m_ticks - m_alive >= DEFAULT_KEEP_ALIVE_PULSE)
            {
                KeepAlivePulse();
                m_alive = m_ticks;
            }
        }

        /// <summary>
        /// Each call performs one state's step, so getting from LOGIN to READY takes several
        /// MainProcess calls.
        /// </summary>
        void StatusProcess()
        {
            switch (transStatus)
            {
            case TRANSMIT_STATUS.LOGIN:
                {
                    DoLogin();
                    break;
                }
            case TRANSMIT_STATUS.READY:
                {
                    DoReady();
                    break;
                }
            case TRANSMIT_STATUS.DISCONNECT:
                {
                    DoDisconnect();
                    break;
                }
            case TRANSMIT_STATUS.RECV_SERVER_STATUS:
                {
                    DoReceiveServerStatus();
                    break;
                }
            case TRANSMIT_STATUS.WAIT_READY:
                {
                    DoWaitReady();
                    break;
                }
            case TRANSMIT_STATUS.RECONNECT:
                {
                    DoReconnect();
                    break;
                }
            case TRANSMIT_STATUS.TIMEOUT:
                {
                    DoTimeout();
                    break;
                }
            case TRANSMIT_STATUS.LOGOUT:
                {
                    DoLogout();
                    break;
                }
            }
        }

        /// <summary>
        /// Takes at most one command. FAILED (no whole frame yet) and EOF return to wait, and ALIVE
        /// is ignored; any other command that is not VERIFY counts as UNKNOWN_USER and leads to
        /// LOGOUT.
        /// </summary>
        void DoLogin()
        {
            Command cmd;
            DalverexStatus status = TakeCommand(out cmd);
            if (status == DalverexStatus.DALVEREX_FAILED)
            {
                return;
            }
            else if (status == DalverexStatus.DALVEREX_EOF)
            {
                return;
            }
            else if (cmd.type == (byte)PROTOCOL_SERVER.ALIVE)
            {
                return;
            }

            PERMISSION_TYPE permission = PERMISSION_TYPE.UNKNOWN_USER;
            if (cmd.type == (byte)PROTOCOL_SERVER.VERIFY)
            {
                // The server's reply replaces loginPermissionData, so userName, password, checkKey
                // and clientId now reflect it.
                loginPermissionData = cmd.ReadObject<LoginPermissionData>();
                permission = (PERMISSION_TYPE)loginPermissionData.permission;
            }

            if (permission == PERMISSION_TYPE.OK)
            {
                // The check key granted by the server becomes this connection's id.
                id = loginPermissionData.checkkey;
                transStatus = TRANSMIT_STATUS.RECV_SERVER_STATUS;
                if (OnConnectEvent != null) OnConnectEvent();
            }
            else
            {
                transStatus = TRANSMIT_STATUS.LOGOUT;
                if (OnAccessDeniedEvent != null) OnAccessDeniedEvent(permission);
            }
        }

        /// <summary>
        /// This state does nothing but move on to WAIT_READY.
        /// </summary>
        void DoReceiveServerStatus()
        {
            transStatus = TRANSMIT_STATUS.WAIT_READY;
        }

        void DoWaitReady()
        {
            // A clone is sent, so forcing permission to OK does not change the stored data.
            LoginPermissionData copy = loginPermissionData.Clone();
            copy.permission = (byte)PERMISSION_TYPE.OK;

            Command nextLoginCommand = new Command((byte)PROTOCOL_CLIENT.NEXT_LOGIN);
            nextLoginCommand.WriteObject(copy);
            DoSendCommand(nextLoginCommand);

            transStatus = TRANSMIT_STATUS.READY;
            if (OnReadyEvent != null) OnReadyEvent();
        }

        /// <summary>
        /// Handles up to m_receivePacketNums commands per call so that one poll cannot run long.
        /// Every command taken, including ALIVE and LOGOUT, which are otherwise ignored, moves the
        /// timeout deadline to m_timeoutPulse past the recorded tick.
        /// </summary>
        void DoReady()
        {
            Command cmd;
            int received = 0;
			do
			{
				DalverexStatus status = TakeCommand(out cmd);
				if (status == DalverexStatus.DALVEREX_FAILED)
				{
					break;
				}
				else if (status == DalverexStatus.DALVEREX_EOF)
				{
					break;
				}

				EnableTimeout(m_timeoutPulse);
				switch ((PROTOCOL_SERVER)cmd.type)
				{
				case PROTOCOL_SERVER.ALIVE:
					break;
				case PROTOCOL_SERVER.LOGOUT:
					break;
				default:
					{
						if (OnCommandEvent != null)
						{
							try
							{
								OnCommandEvent(cmd);
							}
							catch (Exception e)
							{
								Tracer.WriteError(string.Format("OnCommandEvent Exception: cmd.Type={0}, error={1} {2}", cmd.type, e.Message, e.StackTrace));
								transStatus = TRANSMIT_STATUS.LOGOUT;
							}
						}
						break;
					}
				}

				// Stops as soon as the state leaves READY, for example after a handler exception
				// set LOGOUT, so the next StatusProcess call handles the new state.
				if (transStatus != TRANSMIT_STATUS.READY)
				{
					break;
				}

				++received;
				if (received >= m_receivePacketNums)
				{
					break;	// for fair time
				}
			} while (true);
        }

        /// <summary>
        /// Moves to DISCONNECT without setting m_shutdown, so a reconnectable transmitter
        /// reconnects after a timeout.
        /// </summary>
        void DoTimeout()
        {
            UnityEngine.Debug.Log("Transceiver::DoTimeout()");
            transStatus = TRANSMIT_STATUS.DISCONNECT;
        }

        /// <summary>
        /// Marks an explicit shutdown so that DoDisconnect closes the socket rather than
        /// reconnecting.
        /// </summary>
        void DoLogout()
        {
            UnityEngine.Debug.Log("Transceiver::DoLogout()");
            m_shutdown = true;
            transStatus = TRANSMIT_STATUS.DISCONNECT;
        }

        /// <summary>
        /// The socket is shut down and the event raised before the next step is chosen. A
        /// reconnectable transmitter without an explicit shutdown goes to RECONNECT and keeps its
        /// socket object; otherwise the socket is closed and the state returns to NULL.
        /// </summary>
        void DoDisconnect()
        {
            m_socket.Shutdown(SocketShutdown.Both);
            if (OnDisconnectEvent != null)
            {
                UnityEngine.Debug.Log("Transceiver::DoDisconnect()");
                OnDisconnectEvent();
            }
            if (isReconnectable && !m_shutdown)
            {
                m_disconnectStatus = DISCONNECT_STATUS.DISCONNECT;
                transStatus = TRANSMIT_STATUS.RECONNECT;
            }
            else
            {
                Close();
                transStatus = TRANSMIT_STATUS.NULL;
            }
        }

        /// <summary>
        /// Without isReconnectable it ends at NULL. Otherwise it retries Connect with the saved
        /// encryption and minorVersion once more than m_reconnInterval ticks have passed since the
        /// last try; that interval defaults to 0, so any tick advance allows another try.
        /// </summary>
        void DoReconnect()
        {
            if (false == isReconnectable)
            {
                transStatus = TRANSMIT_STATUS.NULL;
            }
            else if (m_ticks - m_reconn > m_reconnInterval)
            {
                m_reconn = m_ticks;
                TransmitterConnectParameters param = new TransmitterConnectParameters();
                param.isEncrypt = m_encryption;
                param.minorVersion = minorVersion;
                param.bufferSize = 30;
                param.timeoutms = 0;

                // Connect also returns success when isConnected is still true, and
                // OnReconnectEvent is raised in that case too.
                if (DalverexStatus.DALVEREX_SUCCESS == Connect(param))
                {
                    if (OnReconnectEvent != null) OnReconnectEvent();
                }
            }
        }

        /// <summary>
        /// Returns FAILED while no whole frame is buffered, EOF once the peer has closed and the
        /// queue is empty, and SUCCESS with a decoded command otherwise.
        /// </summary>
        DalverexStatus TakeCommand(out Command cmd)
        {
            cmd = null;

            if (0 == m_packet.Count)
            {
                if (m_packet.prepareToShutdown)
                {
                    transStatus = TRANSMIT_STATUS.LOGOUT;
                    return DalverexStatus.DALVEREX_EOF;
                }
            }

            // FAILED here means wait for more bytes, not an error.
            if (m_packet.Count < 3)
            {
                return DalverexStatus.DALVEREX_FAILED;
            }

            // Header bytes 1 and 2 hold the content length, read low byte first by BitConverter on
            // a little-endian machine. Example: the header 07 05 00 gives 5 + 3 = 8 bytes for the
            // whole frame.
            byte[] bytes = new byte[] { (byte)m_packet[1], (byte)m_packet[2], 0, 0 };
            int nSize = BitConverter.ToInt32(bytes, 0) + 3;

            if (nSize > m_packet.Count)
            {
                return DalverexStatus.DALVEREX_FAILED;
            }

            byte[] data = m_packet.Dequeue(nSize);
            MemoryStream stream = new MemoryStream(data);
            cmd = new Command();
            Serializer.Deserialize<Command>(stream, ref cmd);
            // The content position is reset so handlers read from the start.
            cmd.ResetContentPosition();

            // Decryption runs after deserializing and uses the frame's type byte.
            if (m_encryption)
                Decrypt(ref cmd);

            return DalverexStatus.DALVEREX_SUCCESS;
        }

        /// <summary>
        /// Requests a shutdown that the next StatusProcess call carries out, and sets m_shutdown so
        /// no reconnect follows. It does nothing outside the LOGIN to LOGOUT range in enum order.
        /// </summary>
        public void Disconnect()
        {
            if (TRANSMIT_STATUS.LOGIN <= transStatus && transStatus <= TRANSMIT_STATUS.LOGOUT)
            {
                UnityEngine.Debug.Log("Transceiver::Disconnect()");
                m_shutdown = true;
                transStatus = TRANSMIT_STATUS.DISCONNECT;
            }
        }

        /// <summary>
        /// Shuts down the socket only if it still looks connected, then closes and drops it, so
        /// isConnected becomes false and MainProcess returns early afterwards.
        /// </summary>
        public void Close()
        {
            if (isSocketConnected)
            {
                m_socket.Shutdown(SocketShutdown.Both);
            }

            m_socket.Close();
            m_socket = null;
        }

        /// <summary>
        /// Uses a zero-timeout Poll: a readable socket with zero bytes peeked means the peer
        /// closed, and a SocketException other than WouldBlock also counts as closed. The local
        /// flag records the closed case and the property returns its negation, so a socket with
        /// nothing to read counts as connected.
        /// </summary>
        bool isSocketConnected
        {
            get
            {
                bool _isConnected = false;
                try
                {
                    if (m_socket.Poll(0, SelectMode.SelectRead))
                    {
                        byte[] _buf = new byte[1];
                        if (m_socket.Receive(_buf, SocketFlags.Peek) == 0)
                        {
                            _isConnected = true;
                        }
                    }
                }
                catch (SocketException _e)
                {
                    // 10035 == WSAEWOULDBLOCK
                    _isConnected = (_e.SocketErrorCode != SocketError.WouldBlock);
                }

                return !_isConnected;
            }
        }
    }


    /// <summary>
    /// Byte queue built on ArrayList with one boxed byte per element; prepareToShutdown is the
    /// peer-closed flag set by Transmitter.ReceivePacket.
    /// </summary>
    public class QueueList : ArrayList
    {
        public bool prepareToShutdown { get; set; }

        public QueueList(int capacity)
            : base(capacity)
        {
            prepareToShutdown = false;
        }

        /// <summary>
        /// Copies the first length elements out and removes them from the queue; the queue must
        /// hold at least length elements.
        /// </summary>
        public byte[] Dequeue(int length)
        {
            byte[] data = new byte[length];
            CopyTo(0, data, 0, length);
            RemoveRange(0, length);
            return data;
        }

        /// <summary>
        /// Removes a single element and returns it as a one-byte array.
        /// </summary>
        public byte[] Dequeue()
        {
            return Dequeue(1);
        }
    }
}
