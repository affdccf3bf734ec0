/*
 * Routes commands from the message and admin services to the friend list, the mail list, the
 * service-master state and the mute state, and wraps outgoing message-service commands before
 * sending them through the user client. OnServiceCommand picks a handler by service type.
 * Message-service commands either update friends directly or carry a nested legacy command, which
 * ReceiveICallCallCommand unpacks. Whispers from both paths are appended to whisperData, and
 * OnReceiveICCWhisperEvent is raised with the whole accumulated list. OpenMail requests the mail
 * count only on its first call, because a flag stays set afterwards.
 */
using System.Collections.Generic;


namespace Bralefen.User.Message
{
    public class MessageClient
    {
		//刷新通訊錄事件		
		public event OnReceiveICCWhisper OnReceiveICCWhisperEvent = delegate { };
		/// <summary> 刷新通訊錄 </summary>
		public delegate void OnReceiveICCWhisper(List<GtLegacy.Protocols.TalkData> whisperData);
		/// <summary>
		/// Used to send replies to the admin service, to forward wrapped commands, and to tell the
		/// player's own login notice from a friend's by nickname and account id.
		/// </summary>
		Bralefen.User.Detail.IUserClientSealed 	m_userClient;

		/// <summary>
		/// Exposed read-only; only admin commands change it, through StartService, EndService,
		/// StratBusy and EndBusy.
		/// </summary>
		Bralefen.User.Admin.ServiceMasterInfo 	m_serviceMaster = new Bralefen.User.Admin.ServiceMasterInfo();
		/// <summary>
		/// Admin LOUD_USER and MASTER_MUTE_USER commands update this object in place.
		/// </summary>
		Bralefen.User.Admin.MuteInfo				m_muteInfo = new Bralefen.User.Admin.MuteInfo();

		/// <summary>
		/// Set on the first OpenMail call and never cleared here, so later calls, including the one
		/// made for each SEND_MAIL_COUNT, send no further request.
		/// </summary>
		bool 					m_isReqMailCount;
		MailListModel			m_mailListModel;

		/// <summary>
		/// Replaced by a freshly read object each time PLAYER_BASE_DATA arrives.
		/// </summary>
		PlayerBaseData			m_playerData = new PlayerBaseData();

		public MessageClient( Bralefen.User.Detail.IUserClientSealed userClient )
		{
			m_userClient = userClient;
			// Created before any command can arrive, because both whisper paths call Add on this
			// list without a null check.
			this.whisperData = new List<GtLegacy.Protocols.TalkData>();

			// The mail model is handed a reference back to this client.
			m_mailListModel	= new MailListModel( this );

			// The friend model sends through SendCommand, so each command it sends is nested
			// inside a type-0 wrapper addressed to the message service.
			this.friendListModel = new FriendListModel(
				userClient,
				this.SendCommand );
		}

		/// <summary>取得好友與陌生人 </summary>
		public FriendListModel friendListModel { get ;private set;}

		/// <summary> 取得郵件model </summary>
		public MailListModel mailListModel
		{
			get{ return m_mailListModel;}
		}

		public Bralefen.User.Detail.IUserClientSealed userClient
		{
			get { return m_userClient; }
		}

		public Bralefen.User.Admin.ServiceMasterInfo serviceMasterInfo
		{
			get{ return m_serviceMaster;}
		}

		public Bralefen.User.Admin.MuteInfo	muteInfo
		{
			get { return m_muteInfo; }
		}

		/// <summary>
		/// Handles only the MESSAGE and ADMIN service types. Any other type is logged with the
		/// command type, and its payload is not read.
		/// </summary>
		public void OnServiceCommand( Bralefen.Types.ServiceType serviceType, Bralefen.Common.Command cmd )
		{
			// 根據服務的種類分派命令有兩種種類的內容
			if ( Bralefen.Types.ServiceType.MESSAGE == serviceType )
				this.OnMessageCommand( cmd );
			else if ( Bralefen.Types.ServiceType.ADMIN == serviceType )
				this.OnAdminCommand( cmd );
			else 
			{
				Ishtar.Tracer.WriteError( "Error: Invalid service type" );
				Ishtar.Tracer.WriteVerbose(
					"serviceType: " + serviceType +
					", commandType: " + cmd.type );
			}
		}

		/// <summary>
		/// Login and logout notices go straight to the friend model. ICALLCALL_COMMAND carries a
		/// whole Command in its payload, which is read out and dispatched by the legacy command
		/// type.
		/// </summary>
		void OnMessageCommand( Bralefen.Common.Command command )
		{
			switch( (Bralefen.Protocols.MessageServiceToUserCommandType) command.type )
			{
				case Bralefen.Protocols.MessageServiceToUserCommandType.FRIEND_LOGIN_NOTIFY:
				{
					var actionNotify = command.ReadObject<Bralefen.Protocols.UserActionNotify>();
					this.friendListModel.NotifyLogin( actionNotify );
					break;
				}

				case Bralefen.Protocols.MessageServiceToUserCommandType.FRIEND_LOGOUT_NOTIFY:
				{
					var actionNotify = command.ReadObject<Bralefen.Protocols.UserActionNotify>();
					this.friendListModel.NotifyLogout( actionNotify );
					break;
				}

				case Bralefen.Protocols.MessageServiceToUserCommandType.ICALLCALL_COMMAND:
				{
					Bralefen.Common.Command innerCommand = command.ReadObject<Bralefen.Common.Command>();
					this.ReceiveICallCallCommand( innerCommand );
					break;
				}

				default:
					// An unknown type is only logged with its type and payload length; nothing is
					// thrown and no state changes.
					Ishtar.Tracer.WriteError( "Unknown command" );
					Ishtar.Tracer.WriteVerbose(
						"commandType: " + command.type +
						", contentLength: " + command.contentLength );

					break;
			}
		}

		public void SendCommand( Bralefen.Common.Command command )
		{
			// The caller's command becomes the payload of a new command whose type byte is 0, and
			// that outer command is what reaches the message service.
			var cmdPass = new Bralefen.Common.Command( ( byte ) 0, command ); 

			this.m_userClient.SendCommandToService( Bralefen.Types.ServiceType.MESSAGE, cmdPass );
		}

		//--------------------------

		void ReceiveICallCallCommand( Bralefen.Common.Command command )
		{

			// The nested command's type byte is read against the legacy enum, so the same numeric
			// value can mean something different here than in OnMessageCommand.
			switch ( (GtLegacy.Protocols.GtMessageServiceToUserCommandType) command.type )
			{
				//------------------ 登入登出
				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.PLAYER_LOGIN:
				{
					var notify = command.ReadObject<GtLegacy.Protocols.GtUserActionNotify>();
					// A notice with a nonzero result is dropped without logging.
					if ( 0 == notify.result )
					{
						// The notice counts as the player's own only when both the nickname and
						// the account id match. In that case the mail model's PlayerLogin runs,
						// and the friend list is not touched.
						if ( ( notify.friend.nickname == this.m_userClient.nickname )
							&& ( notify.friend.accountId == this.m_userClient.accountId ) )
						{
							//自己請求好友名單
							m_mailListModel.PlayerLogin();
						}
						else
						{
							// A friend's legacy notice is converted into the newer
							// UserActionNotify shape, so the friend model handles both service
							// paths through the same methods.
							var actionNotify = new Bralefen.Protocols.UserActionNotify(
								notify.friend.nickname,
								notify.friend.accountId,
								notify.result );

							this.friendListModel.NotifyLogin( actionNotify );
						}
					}
					break;
				}

				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.PLAYER_LOGOUT:
				{
					var notify = command.ReadObject<GtLegacy.Protocols.GtUserActionNotify>();
					if ( 0 == notify.result )
					{
						var actionNotify = new Bralefen.Protocols.UserActionNotify(
							notify.friend.nickname,
							notify.friend.accountId,
							notify.result );

						this.friendListModel.NotifyLogout( actionNotify );
					}
					break;
				}

				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.PLAYER_BASE_DATA:
				{
					// PlayerLogin runs here as well, so the mail model may receive it twice: once
					// after the player's own PLAYER_LOGIN and once after base data.
					m_playerData = command.ReadObject<PlayerBaseData>();
					m_mailListModel.PlayerLogin();
					break;
				}
				//------------------ 好友

				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.FRIEND_LIST:
				{
					var list = command.ReadObject<GtLegacy.Protocols.FriendList>();
					this.friendListModel.NotifyList( list );
					break;
				}

				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.ADD_FRIEND:
				{
					var result		= command.ReadObject<GtLegacy.Protocols.AddRelationPermit>();

					this.friendListModel.PermitAddRelation( result );
					break;
				}

				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.CHANGE_RELATION:
				{
					var data	= command.ReadObject<GtLegacy.Protocols.ChangeRelation>();
					this.friendListModel.PermitChangeRelation( data );
					break;
				}

				//--------------------------------------------------- mail

				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.SEND_MAIL_LIST:
					m_mailListModel.OnReceiveMailList( command );
					break;

				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.SEND_MAIL_CONTENT:
					m_mailListModel.OnReceiveMailContent( command );
					break;

				// After the count reaches the mail model, OpenMail sends a MAILCOUNT request only
				// if none has been sent yet. Later count messages are only handed to the model.
				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.SEND_MAIL_COUNT:
					m_mailListModel.OnReceiveMailBase( command );
					OpenMail();
					break;

				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.SEND_MAIL_NEW:
					m_mailListModel.OnReceiveNewMail( command );
					break;

				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.MAIL_ERROR:
				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.MAIL_SUCCESS:
					m_mailListModel.OnReceiveMailResult( command );
					break;

				//------------------ 聊天

				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.SEND_WHISPER: //接收好友或陌生人密語
				{
					// The friend model is told first. The message is then appended, and the event
					// receives the full list of every whisper so far, not just the new one.
					GtLegacy.Protocols.TalkData  data = command.ReadObject<GtLegacy.Protocols.TalkData>();
					this.friendListModel.NotifyWhisper( data );

					whisperData.Add( data);

					if ( OnReceiveICCWhisperEvent != null )	//通知app刷新密語
					{
						OnReceiveICCWhisperEvent( whisperData );
					}
					break;
				}
				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.WHISPER: //對方不是好友
				{
					// Only the nickname from the notice is used to remove the stranger entry.
					GtLegacy.Protocols.GtUserActionNotify actionNotify = command.ReadObject<GtLegacy.Protocols.GtUserActionNotify>();

                        this.friendListModel.RemoveStranger(actionNotify.friend.nickname);
					break;
				}

				//-------------------------------------------------- 不處理
				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.GROUP_LIST:		//不處理
				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.HAVE_MAIL:		//不處理
				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.FRIEND_MEMO_LIST:    //不處理
				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.QUERY_ADD_FRIEND:    //不處理
				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.CREATE_GROUP:		//不處理
				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.DELETE_GROUP:		//不處理
				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.RENAME_GROUP:		//不處理
				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.MAINTAIN_GROUP_MEMBER://不處理
				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.SEND_MAIL:			//不處理
				case GtLegacy.Protocols.GtMessageServiceToUserCommandType.CHANGE_STATE:		//不處理
					Ishtar.Tracer.WriteError( "有未處理的命令：" + command.type );
					break;
				default:
				{
					// A type outside the legacy enum is logged and then triggers
					// Ishtar.Assert.InvalidArgument.
					Ishtar.Tracer.WriteError( string.Format( "Unknown command. commandType: {0}", command.type ) );
					Ishtar.Assert.InvalidArgument();
					break;
				}

			}

		}

		/// <summary>
		/// Handles commands from the admin service. Several of them update the service-master or
		/// mute state, and WHISPER and LOUD_USER also send an acknowledgement back to the admin
		/// service.
		/// </summary>
		void OnAdminCommand( Bralefen.Common.Command cmd )
		{
			
			// 根據命令的種類分派命令
			var adminCommand = (Bralefen.Protocols.AdminServiceToUserCommandType) cmd.type;
			switch ( adminCommand )
			{
				// Both command types carry a MasterInfo, and each one starts the service with the
				// master's nickname.
				case Bralefen.Protocols.AdminServiceToUserCommandType.RESPONSE_GAME_MASTER: //fall through
				case Bralefen.Protocols.AdminServiceToUserCommandType.MASTER_CONNECT_USER:
				{
					var masterInfo = cmd.ReadObject<Bralefen.Protocols.MasterInfo>();
					m_serviceMaster.StartService( masterInfo.masterNickname );
					break;
				}

				case Bralefen.Protocols.AdminServiceToUserCommandType.WHISPER:
				{
					var whisperReceived 	= cmd.ReadObject<Bralefen.Protocols.UserReceivedMessage>();
					var message = new GtLegacy.Protocols.TalkData();
					// The admin whisper is reshaped as a TalkData so it can share whisperData and
					// the event with friend whispers. The sender has only a nickname, so its
					// account id is AccountId.INVALID, and the recipient is the current user.
					message.fromUser = new GtLegacy.Protocols.UserName( whisperReceived.nickname , Bralefen.Types.AccountId.INVALID );
					message.content = whisperReceived.message;
					message.toUser = new GtLegacy.Protocols.UserName( m_userClient.nickname , m_userClient.accountId );

					whisperData.Add(message);

					if (OnReceiveICCWhisperEvent != null) //通知app刷新密語
					{
						OnReceiveICCWhisperEvent(whisperData);
					}

					// The reply carries the received whisper's id as its payload, acknowledging
					// that particular message.
					var reply = new Bralefen.Common.Command( (byte)Bralefen.Protocols.UserToAdminCommandType.REPLY, whisperReceived.id );
					m_userClient.SendCommandToService( Bralefen.Types.ServiceType.ADMIN, reply );
					break;
				}

				case Bralefen.Protocols.AdminServiceToUserCommandType.WHISPER_MISS:
				{
					//不該存在
					var messageMissed = cmd.ReadObject<Bralefen.Protocols.UserSendMessage>();
					// A missed whisper is only logged with its nickname and text; it is not added
					// to whisperData.
					Ishtar.Tracer.WriteWarn( string.Format( "Whisper missed ({0}): {1} ", messageMissed.nickname, messageMissed.message ) );
					break;
				}

				case Bralefen.Protocols.AdminServiceToUserCommandType.MASTER_DISCONNECT:
					m_serviceMaster.EndService();
					break;

				// Recognized but deliberately left without any state change.
				case Bralefen.Protocols.AdminServiceToUserCommandType.MASTER_NOT_FOUND:
					break;

				case Bralefen.Protocols.AdminServiceToUserCommandType.MASTER_BUSY:
				{
					// The busy payload is a single wide string, which is passed unchanged to the
					// service-master state.
					var message = cmd.ReadString( Bralefen.Serialization.StringType.WIDE );
					m_serviceMaster.StratBusy( message );
					break;
				}

				case Bralefen.Protocols.AdminServiceToUserCommandType.MASTER_FREE:
					m_serviceMaster.EndBusy();
					break;

				case Bralefen.Protocols.AdminServiceToUserCommandType.LOUD_USER:
				{
					// The mute duration is a fixed value. The acknowledgement that follows is a
					// bare RESPONSE_LOUD command with no payload.
					m_muteInfo.SetLoud( 60000u );
					Bralefen.Common.Command reply = new Bralefen.Common.Command( (byte)Bralefen.Protocols.UserToAdminCommandType.RESPONSE_LOUD );
					this.m_userClient.SendCommandToService( Bralefen.Types.ServiceType.ADMIN, reply );
					break;
				}

				case Bralefen.Protocols.AdminServiceToUserCommandType.WHISPER_REJECT:
				{
					var rejectReason = cmd.ReadObject<Bralefen.Protocols.RejectReason>();
					Ishtar.Tracer.WriteInfo( "Whisper reject by admin (REASON=" + rejectReason + ")" );
					break;
				}

				case Bralefen.Protocols.AdminServiceToUserCommandType.MASTER_MUTE_USER: // GM change to mute mode
				{
					// The payload is the master's nickname as a wide string, and it is stored as
					// the mute source.
					var masterNickname = cmd.ReadString(Bralefen.Serialization.StringType.WIDE);
					Ishtar.Tracer.WriteVerbose("User was muted by GM " + masterNickname);
					m_muteInfo.muteByMaster = masterNickname;
					break;
				}

				default:
					Ishtar.Tracer.WriteError( "Unknown command" );
					Ishtar.Tracer.WriteInfo(
						"commandType: " + cmd.type +
						", contentLength: " + cmd.contentLength );

					break;
			}
		}

		/// <summary>
		/// Only the first call sends a MAILCOUNT request. Every later call returns without doing
		/// anything, whoever the caller is.
		/// </summary>
		public void OpenMail()
		{
			if ( !m_isReqMailCount )
			{
				m_isReqMailCount = true;
				m_mailListModel.GetMailBaseREQ( IntDataType.MAILCOUNT );
			}
		}
		/// <summary>
		/// Passes the index straight to the mail model, so any range check happens there.
		/// </summary>
		public void GetMailContent( int mailIndex )
		{
			m_mailListModel.RequestMailContent( mailIndex );
		}

		/// <summary>
		/// Grows with each whisper from either service. The same list instance is handed to every
		/// event handler.
		/// </summary>
		public List<GtLegacy.Protocols.TalkData> whisperData { get; private set; }
	}
}
