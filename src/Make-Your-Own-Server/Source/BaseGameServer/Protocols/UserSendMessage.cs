/*
 * Declares more wire payloads: chat messages sent and received, master info, service use state, a
 * dropped-packet report, a career stats reply, an announcement and a theme keep-alive notice. As
 * elsewhere, GetObjectData lists fields in wire order and marks each string as narrow or wide.
 * DroppedInfo alone copies data in its constructor, keeping at most the first eight bytes of the
 * failed packet.
 */
#region Using Directives

using System;
using System.IO;

using Bralefen.Serialization;

#endregion

namespace Bralefen.Protocols
{
	public sealed class UserSendMessage : Serializable
	{
		#region Public Methods

		/// <summary>
		/// Nickname and message are set after construction through public setters. Unlike
		/// UserReceivedMessage, this type carries no id.
		/// </summary>
		public UserSendMessage()
		{
			nickname = string.Empty;
			message = string.Empty;
		}

		#endregion

		public string nickname { get; set; }
		public string message { get; set; }

		#region Serialization

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => nickname, StringType.WIDE);
			info.AddValue(() => message, StringType.WIDE);
		}

		#endregion
	}


	public sealed class UserReceivedMessage : Serializable
	{
		#region Public Methods

		/// <summary>
		/// Adds a uint id after the two wide strings; the default has empty strings and id 0.
		/// </summary>
		public UserReceivedMessage() : this(string.Empty, string.Empty, 0)
		{
		}

		public UserReceivedMessage(string nickname, string message, uint id)
		{
			this.nickname = nickname;
			this.message = message;
			this.id = id;
		}

		#endregion

		public string nickname { get; private set; }
		public string message { get; private set; }
		public uint id { get; private set; }

		#region Serialization

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => nickname, StringType.WIDE);
			info.AddValue(() => message, StringType.WIDE);
			info.AddValue(() => id);
		}

		#endregion
	}

	public sealed class MasterInfo : Serializable
	{
		#region Public Methods

		/// <summary>
		/// Writes the nickname as a wide string, then the uint id.
		/// </summary>
		public MasterInfo()
		{
			masterNickname = string.Empty;
			masterId = 0;
		}

		#endregion

		public string masterNickname { get; set; }
		public uint masterId { get; set; }

		#region Serialization

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => masterNickname, StringType.WIDE);
			info.AddValue(() => masterId);
		}

		#endregion
	}

	#region Service Protocol

	// 各種サービス提供中・利用中を伝達する
	sealed class ServiceInfo : Serializable
	{
		#region Public Methods

		/// <summary>
		/// With no access modifier, this class is internal to its assembly. The default is service
		/// UNDEF in the NotUsing state.
		/// </summary>
		public ServiceInfo() :
			this(Types.ServiceType.UNDEF, Types.ServiceUserState.NotUsing)
		{
		}

		public ServiceInfo(Types.ServiceType type, Types.ServiceUserState state)
		{
			serviceType = type;
			serviceState = state;
		}

		#endregion

		#region Serialization

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => serviceType);
			info.AddValue(() => serviceState);
		}

		#endregion

		#region Properties

		public Types.ServiceType serviceType { get; private set; }

		public Types.ServiceUserState serviceState { get; private set; }

		#endregion
	}

	#endregion


	#region SendBack Packet

	// 送信エラーとなった場合、送り返されるパケット
	public sealed class DroppedInfo : Serializable
	{
		#region Constant

		/// <summary>
		/// This caps the bytes copied into content; a longer packet is cut down to this preview.
		/// </summary>
		const ushort MAX_DROP_PREVIEW_PACKET = 8;

		#endregion

		#region Constructor

		/// <summary>
		/// The null buffer is never touched, because the copy below runs only when length is
		/// positive.
		/// </summary>
		public DroppedInfo() :
			this(0, 0, 0, null, DropReason.Unknown)
		{
		}

		/// <summary>
		/// Type, length and data come from the dropped command; index and reason come from the
		/// caller.
		/// </summary>
		public DroppedInfo(Common.Command command, uint index, DropReason reason) :
			this(command.type, command.contentLength, index, command.contentData, reason)
		{
		}

		public DroppedInfo(byte command, ushort length, uint index, byte[] buffer, DropReason reason)
		{
			this.command = command;
			this.length = length;
			this.index = index;
			this.reason = reason;
			content = new MemoryStream();
			// For example, a 300-byte packet keeps 300 in length, but content holds only bytes 0
			// to 7; a 5-byte packet keeps all 5 bytes. The buffer must hold at least that many
			// bytes.
			if (0 < length)
			{
				// パケットの先頭のみを内容として保持する
				ushort breadLength = Math.Min(length, MAX_DROP_PREVIEW_PACKET);

				content.Write(buffer, 0, breadLength);
			}
		}

		#endregion

		#region Serialization

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => command);
			info.AddValue(() => length);
			info.AddValue(() => index);
			info.AddValue(() => reason);
			info.AddValue(() => content);
		}

		#endregion

		#region Properties

		public byte command { get; private set; }
		public ushort length { get; private set; }
		public uint index { get; private set; }
		public DropReason reason { get; private set; }
		public MemoryStream content { get; private set; }

		#endregion
	}

	#endregion

	#region user profile protocol

	// チャンネルサーバーにキャリア情報を送信する
	public sealed class ReplyCareerStatsContent : Serializable
	{
		#region Public Methods

		/// <summary>
		/// Data starts as an empty stream and gameName as empty; the fields are written as type,
		/// data stream, then a narrow game name.
		/// </summary>
		public ReplyCareerStatsContent()
		{
			type = ReplyCareerStatsType.UNDEF;
			data = new MemoryStream();
			gameName = string.Empty;
		}

		#endregion

		#region Serialization

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => type);
			info.AddValue(() => data);
			info.AddValue(() => gameName, StringType.NARROW);
		}

		#endregion

		#region Properties

		public ReplyCareerStatsType type { get; private set; }
		public MemoryStream data { get; private set; }
		public string gameName { get; private set; }

		#endregion
	}

	#endregion

	#region Announce Protocol

	// Announce 要求バケット
	public sealed class AnnounceContent : Serializable
	{
		#region Public Methods

		/// <summary>
		/// The defaults are scope UNKNOWN with scopeParameter uint.MaxValue, yellow color and
		/// NORMAL style. Sender and message are wide strings.
		/// </summary>
		public AnnounceContent()
		{
			sender = string.Empty;
			scope = AnnounceScope.UNKNOWN;
			scopeParameter = uint.MaxValue;
			message = string.Empty;
			color = Types.Color.YELLOW;
			style = AnnounceStyle.NORMAL;
		}

		#endregion

		#region Serialization

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => sender, StringType.WIDE);
			info.AddValue(() => scope);
			info.AddValue(() => scopeParameter);
			info.AddValue(() => message, StringType.WIDE);
			info.AddValue(() => color);
			info.AddValue(() => style);
		}

		#endregion

		#region Properties

		public string sender { get; private set; }
		public AnnounceScope scope { get; private set; }
		public uint scopeParameter { get; private set; }
		public string message { get; private set; }
		public Types.Color color { get; private set; }
		public AnnounceStyle style { get; private set; }

		#endregion
	}

	#endregion

	#region ThemeKeepAlive Protocol

	// ThemeKeepAlive 通知バケット
	public sealed class ThemeKeepAliveInfo : Serializable
	{
		#region Public Methods

		/// <summary>
		/// Defaults to AccountId.INVALID, game index uint.MaxValue, an empty theme name and serial
		/// 0; all four fields have public setters.
		/// </summary>
		public ThemeKeepAliveInfo()
		{
			accountId = Types.AccountId.INVALID;
			gameIndex = uint.MaxValue;
			themeName = string.Empty;
			serialNo = 0;
		}

		#endregion

		#region Serialization

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => accountId);
			info.AddValue(() => gameIndex);
			info.AddValue(() => themeName, StringType.NARROW);
			info.AddValue(() => serialNo);
		}

		#endregion

		#region Properties

		public Types.AccountId accountId { get; set; }
		public uint gameIndex { get; set; }
		public string themeName { get; set; }
		public uint serialNo { get; set; }

		#endregion
	}

	#endregion
}
