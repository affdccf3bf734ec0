/*
 * Drives a transfer handshake over the base Transceiver connection. RequestTransfer sends a
 * request carrying a game name and moves the transfer state to REQUESTING. OnCommand then hands
 * the server's replies to handlers that move the state to REJECTED, PERMITTED, CANCELED or
 * COMPLETE. A permit reply rewrites the stored connect parameters with an address, port and check
 * key for the next connection, and callers read them through baseConnectParameters. Because
 * Connect keeps the parameters it was given, the fields a permit does not overwrite, such as user
 * name and password, carry over.
 */
using System.Net;
using Bralefen.Types;
using Bralefen.Protocols;
using Ishtar;
using GtLegacy.Network;

namespace Bralefen.User.Transceiver
{
	internal sealed class LoginTransceiver : Transceiver
	{
		/// <summary>
		/// Transfer progress, kept apart from the base class connection state. A request may be
		/// sent from INITIAL, REJECTED or PERMITTED. CANCELED and COMPLETE have no transition out
		/// in this class.
		/// </summary>
		enum TransferState
		{
			INITIAL = 0,
			REQUESTING,
			REJECTED,
			PERMITTED,
			CANCELED,
			COMPLETE,
		};
		private const byte REQUEST_TRANSFER_COMMAND = 17;

		private TransferState m_transferState;

		/// <summary>
		/// Holds default-constructed parameters until Connect replaces them. A permit reply then
		/// overwrites the endpoint and check key in place.
		/// </summary>
		private ConnectParameters m_baseConnectParams = new ConnectParameters();
		//================================================================================
		//====================================================================	コンストラクタ
		//================================================================================
		public LoginTransceiver()
		{	// nop
		}

		//================================================================================
		//====================================================================	公開プロパティ
		//================================================================================
		public bool isTransferPermitted { get { return TransferState.PERMITTED == m_transferState; } }
		public bool isTransferRejected  { get { return TransferState.REJECTED  == m_transferState; } }
		public bool isTransferCanceled  { get { return TransferState.CANCELED  == m_transferState; } }
		public bool isTransferComplete  { get { return TransferState.COMPLETE  == m_transferState; } }
		public ConnectParameters baseConnectParameters { get { return m_baseConnectParams; } }

		//================================================================================
		//====================================================================	公開メソッド
		//================================================================================
		public void RequestTransfer(string gameName)
		{
			// The check allows a retry after a rejection or a repeat request after a permit. It
			// refuses while a reply is still pending (REQUESTING) and after CANCELED or COMPLETE.
			Assert.IsTrue(() => TransferState.INITIAL == m_transferState || TransferState.REJECTED == m_transferState || TransferState.PERMITTED == m_transferState);	// 遷移失敗。開発者はログインを送信できる状態までいってませんね？

			var requestContent = new Protocols.RequestTransferContent(uint.MaxValue, gameName);
			var command = new Bralefen.Common.Command(REQUEST_TRANSFER_COMMAND);
			command.WriteObject(requestContent);
			SendCommand(command);

			// The state moves only after SendCommand returns, so an exception while sending leaves
			// the previous state as it was.
			m_transferState = TransferState.REQUESTING;
		}

		//================================================================================
		// @brief	コネクトした時にそのパラメータを保存しておく。
		//================================================================================
		public override void Connect(ConnectParameters connectParameter)
		{
			base.Connect(connectParameter);
			m_baseConnectParams = connectParameter;
		}

		//================================================================================
		//====================================================================	非公開メソッド
		//================================================================================
		public override void OnCommand(Bralefen.Common.Command command)
		{
			// The command type is cast to the reply enum. Any other value is only logged and
			// leaves the transfer state unchanged.
			switch ((LoginToUserCommandType)command.type) {
				case LoginToUserCommandType.PERMIT_TRANSFER: {
					 		var permitContent = command.ReadObject<Protocols.PermitTransferContent>();
							OnReceivePermitTransfer(permitContent);
						}
						break;
				case LoginToUserCommandType.TRANSFER_TIME_OUT: {
					 		OnReceiveTransferTimeout();
						}
			    		break;
				case LoginToUserCommandType.COMPLETE_TRANSFER: {
						OnReceiveCompleteTransfer();
						}
						break;
				default: {
						Tracer.WriteError(string.Format("Unknown command: {0}", command.type));
						}
						break;
			}
		}

		private void OnReceivePermitTransfer(Protocols.PermitTransferContent permitContent)
		{
			Assert.IsTrue(() => TransferState.REQUESTING == m_transferState);

			// Any nonzero result counts as a rejection, and in that case the stored connect
			// parameters are left untouched.
			if (0 != permitContent.result) {
				Tracer.WriteWarn(string.Format("Transfer rejected. Result: {0}", permitContent.result));
				m_transferState = TransferState.REJECTED;
				return;
			}

			// 転送データ
			m_baseConnectParams.ipEndpoint = new IPEndPoint(IPAddress.Parse(permitContent.baseAddress), (int)permitContent.basePort);
			// Copies the transmitter's current check key into the parameters, so the next
			// connection presents the same key as this one.
			m_baseConnectParams.checkKey = checkKey;

			m_transferState = TransferState.PERMITTED;
		}

		private void OnReceiveTransferTimeout()
		{
			// Timeout and completion are only expected after a permit. The timeout ends the
			// transfer as CANCELED rather than REJECTED.
			Assert.IsTrue(() => TransferState.PERMITTED == m_transferState);

			m_transferState = TransferState.CANCELED;
		}

		private void OnReceiveCompleteTransfer()
		{
			Assert.IsTrue(() => TransferState.PERMITTED == m_transferState);

			m_transferState = TransferState.COMPLETE;
		}
	}
}
