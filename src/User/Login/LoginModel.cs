/*
 * Runs the first login step and reports exactly one of three outcomes through events: central
 * server found, access denied, or connect failed. DirectLogin builds a Gt1LoginTransceiver and
 * calls Connect. The owner must then call MainProcess repeatedly so the transceiver can run and a
 * dropped connection is noticed. Each outcome handler sets m_finished, so afterwards MainProcess
 * no longer reports a closed connection as a failure. DirectLoginToBase skips the transceiver and
 * raises the found event at once from the given parameters.
 */
using Bralefen.Types;
using GtLegacy;
using GtLegacy.Protocols;

namespace Bralefen.User.Login
{
	// the GT1 login: asks the L1 login server for the central server that takes the user
	public class LoginModel
	{
		public delegate void EventDelegate();
		public delegate void EventDelegate_Gt1LoginTransceiverEventDesc(Gt1LoginTransceiverEventDesc desc);

		public event EventDelegate_Gt1LoginTransceiverEventDesc OnFoundCentralStatusEvent;
		public event EventDelegate OnAccessDeniedEvent;
		public event EventDelegate OnConnectFailedByGt1LoginEvent;

		private LoginModelDesc m_desc;
		private Gt1LoginTransceiver m_transceiver;
		/// <summary>
		/// DirectLogin resets this, and any outcome handler sets it, so a later disconnect is not
		/// reported as a second failure.
		/// </summary>
		private bool m_finished;

		public LoginModel(LoginModelDesc desc)
		{
			m_desc = desc;
			// These stay UNDEF and UNKNOWN until a denial or failure sets them, so read them
			// inside the matching event handler.
			accessDeniedReason = AccessDenyReason.UNDEF;
			connectFailedReason = ConnectFailedReason.UNKNOWN;
		}

		public AccessDenyReason accessDeniedReason { get; private set; }
		public ConnectFailedReason connectFailedReason { get; private set; }

		public void DirectLogin(ConnectParameters parameters)
		{
			m_finished = false;
			m_transceiver = new Gt1LoginTransceiver(m_desc.gameKind, parameters.ipEndpoint);
			m_transceiver.OnFoundCentralStatus += OnFoundCentralStatus;
			m_transceiver.OnAccessDeniedEvent += OnAccessDenied;
			// These three transfer failures are all reported as denials, each with a fixed reason.
			m_transceiver.OnTransferFailedVersionInvaild += message => OnAccessDenied(AccessDenyReason.INVALID_PROTOCOL_VERSION);
			m_transceiver.OnAccountTransfered += (userName, message) => OnAccessDenied(AccessDenyReason.ACCOUNT_HK);
			m_transceiver.OnTransferFailedNoNickname += message => OnAccessDenied(AccessDenyReason.UNKNOWN);
			// A false return from Connect is reported at once, without waiting for MainProcess.
			if (!m_transceiver.Connect(parameters.userName, parameters.password, new HsEncodeResult(), 0))
			{
				OnConnectFailed();
			}
		}

		// the host has named the base server already
		public void DirectLoginToBase(ConnectParameters parameters)
		{
			var desc = new Gt1LoginTransceiverEventDesc();
			desc.username = parameters.userName;
			desc.password = parameters.password;
			desc.checkKey = parameters.checkKey;
			desc.centralStatus.ip = parameters.ipEndpoint.Address.ToString();
			desc.centralStatus.port = parameters.ipEndpoint.Port;
			// No transceiver is created on this path, so MainProcess returns early unless an
			// earlier DirectLogin left one behind.
			OnFoundCentralStatus(desc);
		}

		public void MainProcess()
		{
			if (null == m_transceiver)
			{
				return;
			}
			m_transceiver.MainProcess();
			// Example: the connection drops before any reply, so isConnected goes false and the
			// connect-failed event fires once.
			if (!m_finished && !m_transceiver.isConnected)
			{
				OnConnectFailed();
			}
		}

		private void OnConnectFailed()
		{
			m_finished = true;
			// A ready transceiver gives LOGIN_FAILED; one not yet ready gives VERIFY_FAILED.
			connectFailedReason = m_transceiver.isReady ? ConnectFailedReason.LOGIN_FAILED : ConnectFailedReason.VERIFY_FAILED;
			if (null != OnConnectFailedByGt1LoginEvent)
			{
				OnConnectFailedByGt1LoginEvent();
			}
		}

		private void OnFoundCentralStatus(Gt1LoginTransceiverEventDesc desc)
		{
			m_finished = true;
			if (null != OnFoundCentralStatusEvent)
			{
				OnFoundCentralStatusEvent(desc);
			}
		}

		private void OnAccessDenied(AccessDenyReason reason)
		{
			m_finished = true;
			accessDeniedReason = reason;
			if (null != OnAccessDeniedEvent)
			{
				OnAccessDeniedEvent();
			}
		}
	}
}
