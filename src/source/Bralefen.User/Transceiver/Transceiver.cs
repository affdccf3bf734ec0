/*
 * Wraps a GtLegacy network transmitter and tracks connection progress in a private state moved by
 * the transmitter's events. Connect copies the credentials, check key and remote address into the
 * transmitter, then starts an encrypted connection, entering CONNECTING or CONNECT_FAILED. After
 * that, the ready event makes the state CONNECTED and an access-denied event makes it
 * ACCESS_DENIED. A disconnect event makes it DISCONNECTED or CONNECT_FAILED, depending on how far
 * the connection got. Subclasses override OnCommand to handle incoming commands, and SendCommand
 * expects the CONNECTED state.
 */
using Bralefen.Types;
using Ishtar;

namespace Bralefen.User.Transceiver
{
	/// <summary>
	/// Transceiverクラス
	/// <para>
	/// ネットワーク接続中に、もうおわかりですね？
	/// </para>
	/// </summary>
	public class Transceiver
	{
		/// <summary>
		/// The public is* properties cover only four of these values. INITIAL and CONNECTING both
		/// read as all four flags false.
		/// </summary>
		private enum ConnectState
		{
			INITIAL = 0,
			CONNECT_FAILED,
			CONNECTING,
			ACCESS_DENIED,
			CONNECTED,
			DISCONNECTED,
		};

		private GtLegacy.Network.Transmitter m_transmitter = new GtLegacy.Network.Transmitter();

		//================================================================================
		// @brief	コンストラクタ
		//================================================================================
		public Transceiver()
		{
			// The reason stays UNDEF until an access-denied event sets one.
			accessDenyReason = AccessDenyReason.UNDEF;
			connectState = ConnectState.INITIAL;

			// Every transmitter event is routed to a handler here. OnCommand is virtual, so a
			// subclass override receives incoming commands directly.
			m_transmitter.OnAccessDeniedEvent += OnAccessDenied;
			m_transmitter.OnConnectEvent += OnConnected;
			m_transmitter.OnReadyEvent += OnReady;
			m_transmitter.OnDisconnectEvent += OnDisconnect;
			m_transmitter.OnCommandEvent += OnCommand;
		}

		//================================================================================
		// @brief	接続失敗時に呼び出される
		//================================================================================
		private void OnConnectFailed()
		{
			Assert.IsTrue(() => ConnectState.CONNECTING == connectState);

			connectState = ConnectState.CONNECT_FAILED;
		}

		//================================================================================
		// @brief	パーミッションエラー時に呼び出される
		//================================================================================
		private void OnAccessDenied(GtLegacy.Network.PERMISSION_TYPE permissionType)
		{
			Assert.IsTrue(() => ConnectState.CONNECTING == connectState);

			accessDenyReason = UserTypes.GetAccessDenyReason(permissionType);
			connectState = ConnectState.ACCESS_DENIED;
		}

		//================================================================================
		// @brief	接続成功時に呼び出される
		//================================================================================
		private void OnConnected()
		{
			// Establishing the connection does not change the state by itself. Only the later
			// ready event, handled in OnReady, makes the transceiver CONNECTED and allows sending.
			Assert.IsTrue(() => ConnectState.CONNECTING == connectState);
		}

		//================================================================================
		// @brief	接続完了時に呼び出される
		//================================================================================
		private void OnReady()
		{
			Assert.IsTrue(() => ConnectState.CONNECTING == connectState);

			connectState = ConnectState.CONNECTED;
		}

		//================================================================================
		// @brief	接続終了時に呼び出される
		//================================================================================
		private void OnDisconnect()
		{
			// A drop after CONNECTED is a normal disconnect, and a drop during CONNECTING counts
			// as a failed connect. In any other state, such as ACCESS_DENIED or CONNECT_FAILED,
			// the state is kept, so the earlier outcome stays visible through the properties.
			switch (connectState) {
				case ConnectState.CONNECTED:
					UnityEngine.Debug.Log("Transceiver::OnDisconnect()");
					connectState = ConnectState.DISCONNECTED;
					break;
				case ConnectState.CONNECTING:
					connectState = ConnectState.CONNECT_FAILED;
					break;
				default:
					break;
			}
		}

		// コマンド受信時に呼ばれる
		public virtual void OnCommand(Common.Command command)
		{
			// The base only checks the state. Subclasses replace it to act on commands.
			Assert.IsTrue(() => ConnectState.CONNECTED == connectState);
		}

		//================================================================================
		// @brief	コマンドを送る
		//================================================================================
		public void SendCommand(Common.Command command)
		{
			// Sending before the ready event, or after a disconnect, fails this check.
			Assert.IsTrue(() => ConnectState.CONNECTED == connectState);
			m_transmitter.SendCommand(command);
		}

		//================================================================================
		// @brief	メインプロセスにのせる
		//================================================================================
		public void MainProcess()
		{
			m_transmitter.MainProcess();
		}

		//================================================================================
		// @brief	コネクトする
		//================================================================================
		public virtual void Connect(ConnectParameters connectParameter)
		{
			// Connect may start only from INITIAL or DISCONNECTED. After CONNECT_FAILED or
			// ACCESS_DENIED, no handler here returns the state to either, so a second attempt on
			// the same instance fails this check.
			Assert.IsTrue(() => ConnectState.INITIAL == connectState ||
			                    ConnectState.DISCONNECTED == connectState);
			m_transmitter.userName = connectParameter.userName;
			m_transmitter.password = connectParameter.password;
			m_transmitter.checkKey = connectParameter.checkKey;
			m_transmitter.SetRemoteAddress(connectParameter.ipEndpoint);

			var transmitterConnectParam = new GtLegacy.Network.TransmitterConnectParameters();
			// Fixed settings passed to the transmitter on every connection. The timeout field is
			// 10000, which its name gives in milliseconds.
			transmitterConnectParam.isEncrypt = true;
			transmitterConnectParam.minorVersion = 16;
			transmitterConnectParam.bufferSize = 30;
			transmitterConnectParam.timeoutms = 10000;

			// Only the immediate status of starting the connection is checked here. Success means
			// an attempt is under way, and the outcome arrives later through the event handlers.
			if (GtLegacy.Network.DalverexStatus.DALVEREX_SUCCESS == m_transmitter.Connect(transmitterConnectParam)) {
				connectState = ConnectState.CONNECTING;
			} else {
				connectState = ConnectState.CONNECT_FAILED;
			}
		}

		//================================================================================
		// @brief	コネクト終了する
		//================================================================================
		public void Disconnect()
		{
			// The state is not changed here. It changes only if the transmitter then raises its
			// disconnect event, which turns CONNECTED into DISCONNECTED.
			m_transmitter.Disconnect();
		}

		//================================================================================
		// @brief	プロパティ
		//================================================================================
		public bool isConnectFailed { get { return ConnectState.CONNECT_FAILED == connectState; } }
		public bool isAccessDenied  { get { return ConnectState.ACCESS_DENIED  == connectState; } }
		public bool isConnected     { get { return ConnectState.CONNECTED      == connectState; } }
		public bool isDisconnected  { get { return ConnectState.DISCONNECTED   == connectState; } }
		public AccessDenyReason accessDenyReason { get; private set; }
		/// <summary>
		/// Reads the transmitter's current value, which Connect set from the connect parameters.
		/// </summary>
		public uint checkKey { get { return m_transmitter.checkKey; } }
		private ConnectState connectState { get; set; }
	}
}
