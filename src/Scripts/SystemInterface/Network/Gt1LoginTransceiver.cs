/*
 * Drives the client side of the login-server conversation on top of a Transmitter. A constructor
 * picks the endpoint and subscribes OnCommand, OnConnect and OnAccessDenied to the transmitter.
 * Connect or ConnectWithCheckKey then stores the encode result and starts the handshake, and
 * MainProcess must be called repeatedly so the transmitter can receive data and call back. Server
 * commands arriving in OnCommand are answered with follow-up commands and turned into this class's
 * events, such as OnFoundCentralStatus when a transfer is permitted or OnAccessDeniedEvent on a
 * refusal. The last accepted server status and the stored encode result are kept between commands.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using GtLegacy.Network;
using GtLegacy.Protocols;
using Bralefen.Common;
using Bralefen.Types;
using Bralefen.Serialization;
using Bralefen.User;
using Ishtar;

namespace GtLegacy
{
    public class Gt1LoginTransceiver
    {
        public delegate void Gt1LoginFoundCentralStatusEventHandler(Gt1LoginTransceiverEventDesc desc);
        public delegate void DeniedHandler(AccessDenyReason accessDenyReason);
        public delegate void Gt1LoginFailEventHandler(string description);
        public delegate void Gt1LoginAccountTransferedEventHandler(string userName, string permitMessage);
        public delegate void Gt1LoginResumePlayFailureEventHandler();

        public event Gt1LoginFoundCentralStatusEventHandler OnFoundCentralStatus;
        public event DeniedHandler OnAccessDeniedEvent;
        public event Gt1LoginFailEventHandler OnTransferFailedNoNickname;
        public event Gt1LoginFailEventHandler OnTransferFailedVersionInvaild;
        public event Gt1LoginResumePlayFailureEventHandler OnResumePlayFailure;
        public event Gt1LoginAccountTransferedEventHandler OnAccountTransfered;

        /// <summary>
        /// The single Transmitter owns the socket and the login data; its userName, password and
        /// checkKey are read back when building transfer events.
        /// </summary>
        Transmitter m_transmitter = new Transmitter();
        short m_gameKind;
        UserClientType m_userClientType;
        /// <summary>
        /// Holds the reason mapped by the last OnAccessDenied call and stays UNKNOWN until a
        /// refusal arrives.
        /// </summary>
        AccessDenyReason m_accessDenyReason = AccessDenyReason.UNKNOWN;
        ConnectParameters m_connectParams = new ConnectParameters();
        CentralServerStatus m_centralStatus = new CentralServerStatus();
        /// <summary>
        /// Replaced by Connect or ConnectWithCheckKey; its type and result go into the encode reply
        /// sent after L2C_PAYMENT_TYPE.
        /// </summary>
        HsEncodeResult m_hsEncodeResult = new HsEncodeResult();
        string m_gameVersion = string.Empty;
        string m_macAddress = string.Empty;
        /// <summary>
        /// Zero means a normal login; a non-zero value turns the L2C_PAYMENT_TYPE reply into a
        /// resume-play request for this game kind.
        /// </summary>
        short m_resumeGameKind;
        /// <summary>
        /// Filled only from L2C_RESUME_PLAY_FAILURE.
        /// </summary>
        string m_resumeGameTitle = string.Empty;

        //----------------------------------------------------------------
        // methods
        //----------------------------------------------------------------
        public Gt1LoginTransceiver(short gameKind)
        {
            // Resume kind 0 selects the normal login path, and the endpoint comes from WebConfig.
            Initialize(gameKind, 0);
        }

        public Gt1LoginTransceiver(short gameKind, short resumeGameKind)
        {
            Initialize(gameKind, resumeGameKind);
        }

        public Gt1LoginTransceiver(short gameKind, IPEndPoint ipEndPoint)
        {
            // Uses the given endpoint instead of the configured one, with no resume game.
            Initialize(gameKind, 0, ipEndPoint);
        }

        /// <summary>
        /// Returns true when the transmitter reports success, which it also does when it is already
        /// connected; the login itself completes later through MainProcess and the events.
        /// </summary>
        public bool Connect(string userName, string password, HsEncodeResult result, byte clientId)
        {
            // The result is stored first, so a null result throws here before result.code is read;
            // the code is then sent as the check key.
            SetHsEncodeResult(result);
            return DoConnect(userName, password, result.code, clientId);
        }

        /// <summary>
        /// Works like Connect but sends an empty password with the caller's check key; the encode
        /// result is still stored for the later L2C_PAYMENT_TYPE reply.
        /// </summary>
        public bool ConnectWithCheckKey(string userName, uint checkKey, HsEncodeResult result, byte clientId)
        {
            SetHsEncodeResult(result);
            return DoConnect(userName,string.Empty, checkKey, clientId);
        }

        /// <summary>
        /// Call this repeatedly, for example once per frame; every event of this class is raised
        /// from inside this call.
        /// </summary>
        public void MainProcess()
        {
            m_transmitter.MainProcess();
        }

        //----------------------------------------------------------------
        // property
        //----------------------------------------------------------------
        public bool isReady
        {
            get
            {
                return m_transmitter.isReady;
            }
        }

        public bool isConnected
        {
            get
            {
                return m_transmitter.isConnected;
            }
        }

        public bool isClosed
        {
            get
            {
                return m_transmitter.isClosed;
            }
        }

        /// <summary>
        /// Empty until a resume-play failure has been received.
        /// </summary>
        public string resumeGameTitle
        {
            get
            {
                return m_resumeGameTitle;
            }
        }

        public UserClientType userClientType
        {
            set
            {
                m_userClientType = value;
            }
        }

        public string gameVersion
        {
            set
            {
                m_gameVersion = value;
            }
        }

        public string macAddress
        {
            set
            {
                m_macAddress = value;
            }
        }

        //----------------------------------------------------------------
        // internal methods
        //----------------------------------------------------------------
        void SetHsEncodeResult(HsEncodeResult result)
        {
            if (result == null)
            {
                throw new Exception("HsEncodeResult == null");
            }
            m_hsEncodeResult = result;
        }

        /// <summary>
        /// Copies the credentials into the transmitter's login data, which the VERIFY command sent
        /// by Transmitter.Connect carries.
        /// </summary>
        bool DoConnect(string userName, string password, uint checkKey, byte clientId)
        {
            m_transmitter.SetRemoteAddress(m_connectParams.ipEndpoint);
            m_transmitter.userName = userName;
            m_transmitter.password = password;
            m_transmitter.checkKey = checkKey;
            m_transmitter.clientId = clientId;
            
            var tcpParams = new TransmitterConnectParameters();
            // Encryption is on, and minorVersion 1 is written into the VERIFY permission byte by
            // Transmitter.Connect; Transmitter.Connect does not read bufferSize or timeoutms.
            tcpParams.isEncrypt = true;
            tcpParams.minorVersion = 1;
            tcpParams.bufferSize = 30;
            tcpParams.timeoutms = 10000;

            return DalverexStatus.DALVEREX_SUCCESS == m_transmitter.Connect(tcpParams);
        }

        /// <summary>
        /// Raised by the transmitter once the server's VERIFY reply grants OK; here it only traces.
        /// </summary>
        void OnConnect()
        {
            Tracer.WriteVerbose("OnConnect");
        }

        /// <summary>
        /// Raised when the VERIFY reply is not OK, after the transmitter has already moved to
        /// LOGOUT, so this connection will be shut down. The switch only adds log detail, and the
        /// event receives the reason mapped by UserTypes.
        /// </summary>
        void OnAccessDenied(PERMISSION_TYPE permissionType)
        {
            Tracer.WriteWarn("AccessDenied by login L1, permission type: " + permissionType);
            m_accessDenyReason = UserTypes.GetAccessDenyReason(permissionType);

            switch (permissionType)
            {
                case PERMISSION_TYPE.VERSION_FAILED:
                    // Logs the version this side sent, for comparison with the server's.
                    Tracer.WriteWarn("current protocol version: " + m_transmitter.minorVersion);
                    break;
                case PERMISSION_TYPE.USER_IP_IS_NOT_ALLOWED:
                    Tracer.WriteWarn("user IP is not allowed");
                    break;
                case PERMISSION_TYPE.NOT_SOBER:
                    Tracer.WriteWarn("not sober");
                    break;
                case PERMISSION_TYPE.ACCOUNT_DISABLE:
                    Tracer.WriteWarn("account banned");
                    break;
                case PERMISSION_TYPE.ACCOUNT_HK:
                    Tracer.WriteWarn("HK account, need transfer");
                    break;
            }

            if (OnAccessDeniedEvent != null) OnAccessDeniedEvent(m_accessDenyReason);
        }

        /// <summary>
        /// The transmitter calls this only while READY, so the SendCommand calls here are accepted.
        /// An exception thrown here is caught by the transmitter, which logs it and moves to
        /// LOGOUT.
        /// </summary>
        void OnCommand(Bralefen.Common.Command command)
        {
            switch ((Gt1LoginProtocol)command.type)
            {
                case Gt1LoginProtocol.L2C_SERVER_STATUS:
                    {
                        CentralServerStatus centralStatus = command.ReadObject<CentralServerStatus>();
                        // A status whose name differs from this exact string is discarded, and the
                        // previously accepted one is kept.
                        if (centralStatus.name == "GameTower2")
                        {
                            m_centralStatus = centralStatus;
                        }
                        break;
                    }

                case Gt1LoginProtocol.L2C_PAYMENT_TYPE:
                    {
                        PaymentStatus paymentStatus = command.ReadObject<PaymentStatus>();

                        // comeFromNo is set to 1 and the other fields are copied from the stored
                        // encode result; the same object is then sent on its own or wrapped in
                        // ResumePlayInfo.
                        NmEncodeLoginResult encodeResult = new NmEncodeLoginResult();
                        encodeResult.comeFromNo = 1;
                        encodeResult.type = m_hsEncodeResult.type;
                        encodeResult.result = m_hsEncodeResult.result;

                        // Example: built with resumeGameKind 0 the reply is C2L_HSENCODE; built
                        // with resumeGameKind 3 it is C2L_REQ_RESUME_PLAY carrying gameKind 3.
                        if (m_resumeGameKind == 0)
                        {
                            Bralefen.Common.Command command2 = new Bralefen.Common.Command((byte)Gt1LoginProtocol.C2L_HSENCODE);
                            command2.WriteObject(encodeResult);
                            this.m_transmitter.SendCommand(command2);
                        }
                        else
                        {
                            ResumePlayInfo info = new ResumePlayInfo();
                            info.encodeResult = encodeResult;
                            info.gameKind = this.m_resumeGameKind;

                            Bralefen.Common.Command command3 = new Bralefen.Common.Command((byte)Gt1LoginProtocol.C2L_REQ_RESUME_PLAY);
                            command3.WriteObject(info);
                            this.m_transmitter.SendCommand(command3);
                        }
                        break;
                    }

                case Gt1LoginProtocol.L2C_CONNECTION_TRANSFER_ACK:
                    {
                        LoginPermissionData permit = command.ReadObject<LoginPermissionData>();
                        // On OK the transmitter's login data is echoed back before the event, and
                        // the event carries the credentials from the ACK itself together with the
                        // last accepted server status.
                        if (permit.permission == (byte)PERMISSION_TYPE.OK)
                        {
                            Bralefen.Common.Command command2 = new Bralefen.Common.Command((byte)Gt1LoginProtocol.C2L_CONNECTION_TRANSFER_PERMITTED);
                            command2.WriteObject(m_transmitter.loginPermissionData);
                            m_transmitter.SendCommand(command2);
                            Gt1LoginTransceiverEventDesc desc = new Gt1LoginTransceiverEventDesc();
                            desc.username = permit.userName;
                            desc.password = permit.password;
                            desc.checkKey = permit.checkkey;
                            desc.centralStatus = m_centralStatus;
                            if (OnFoundCentralStatus != null) OnFoundCentralStatus(desc);
                        }
                        else
                        {
                            // Any other permission value is mapped to a deny reason and reported.
                            if (OnAccessDeniedEvent != null) OnAccessDeniedEvent(UserTypes.GetAccessDenyReason((PERMISSION_TYPE)permit.permission));
                        }
                        break;
                    }

                case Gt1LoginProtocol.L2C_PERMIT_TRANSFER:
                    {
                        LoginTransferPermission permit = command.ReadObject<LoginTransferPermission>();
                        // The three named refusals get their own events with the server's text,
                        // and every other value is handled in default.
                        switch ((GtLegacy.Network.PERMISSION_TYPE)permit.permission)
                        {
                            case PERMISSION_TYPE.NO_NICKNAME:
                                if (OnTransferFailedNoNickname != null) OnTransferFailedNoNickname(permit.content);
                                break;

                            case PERMISSION_TYPE.ACCOUNT_HK:
                                // Reports the user name this connection was opened with, not one
                                // from the server message.
                                if (OnAccountTransfered != null) OnAccountTransfered(m_transmitter.userName, permit.content);
                                break;

                            case PERMISSION_TYPE.VERSION_FAILED:
                                if (OnTransferFailedVersionInvaild != null) OnTransferFailedVersionInvaild(permit.content);
                                break;

                            default:
                                // OK sends the same C2L_CONNECTION_TRANSFER_PERMITTED echo as the
                                // ACK path, but here the event's credentials come from the
                                // transmitter's login data and permitMessage carries the server
                                // text.
                                if (permit.permission == GtLegacy.Network.PERMISSION_TYPE.OK)
                                {
                                    Bralefen.Common.Command command2 = new Bralefen.Common.Command((byte)Gt1LoginProtocol.C2L_CONNECTION_TRANSFER_PERMITTED);
                                    command2.WriteObject(m_transmitter.loginPermissionData);
                                    m_transmitter.SendCommand(command2);
                                    Gt1LoginTransceiverEventDesc desc = new Gt1LoginTransceiverEventDesc();
                                    desc.username = m_transmitter.userName;
                                    desc.password = m_transmitter.password;
                                    desc.checkKey = m_transmitter.checkKey;
                                    desc.centralStatus = m_centralStatus;
                                    desc.permitMessage = permit.content;

                                    if (OnFoundCentralStatus != null) OnFoundCentralStatus(desc);
                                }
                                else
                                {
                                    if (OnAccessDeniedEvent != null) OnAccessDeniedEvent(UserTypes.GetAccessDenyReason(permit.permission));
                                }
                                break;
                        }
                        break;
                    }

                case Gt1LoginProtocol.L2C_RESUME_PLAY_FAILURE:
                    {
                        Protocols.ResumePlayFailure resumePlayFailure = command.ReadObject<Protocols.ResumePlayFailure>();
                        // The title is stored before the event is raised, so handlers can read
                        // resumeGameTitle.
                        m_resumeGameTitle = resumePlayFailure.gameTitle;

                        if (OnResumePlayFailure != null) OnResumePlayFailure();
                        break;
                    }
                default:
                    // Command types not listed here are logged and otherwise ignored.
                    Tracer.WriteWarn("Recive UnProcess Command(" + command.type.ToString() + ")");
                    break;
            }
        }

        void Initialize(short gameKind, short resumeGameKind)
        {
            // Resolves the configured login endpoint and casts it to IPEndPoint.
            this.Initialize(gameKind, resumeGameKind, (IPEndPoint)WebConfig.instance.loginIpEndpoint);
        }

        void Initialize(short gameKind, short resumeGameKind, IPEndPoint ipEndPoint)
        {
            m_gameKind = gameKind;
            m_resumeGameKind = resumeGameKind;
            m_connectParams.ipEndpoint = ipEndPoint;
            // Each constructor calls Initialize once, so each handler is subscribed once per
            // instance.
            m_transmitter.OnCommandEvent += new Transmitter.CommandHandler(OnCommand);
            m_transmitter.OnConnectEvent += new Transmitter.EventHandler(OnConnect);
            m_transmitter.OnAccessDeniedEvent += OnAccessDenied;
        }
    }
}
