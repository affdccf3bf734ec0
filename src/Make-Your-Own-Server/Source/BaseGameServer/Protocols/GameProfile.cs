/*
 * Defines the payloads exchanged when a user joins or leaves a game: a user profile, join requests
 * by theme name or by address and port, the join permit, and a leave request and notice. Each
 * class passes its fields to SerializationInfo in GetObjectData, and that call order is the wire
 * layout. Reordering or inserting a field therefore changes the format for every peer that reads
 * it. Parameterless constructors fill defaults, so an instance exists with valid values before any
 * fields are read into it.
 */
#region Using Directives

using System;

using Bralefen.Serialization;

#endregion

namespace Bralefen
{
	public class GameProfile : Serializable
	{
		#region Public Methods

		/// <summary>
		/// Starts with an empty name and a freshly constructed key, so a default profile never has
		/// a null name.
		/// </summary>
		public GameProfile() :
			this(string.Empty, new Types.UserClientKey())
		{
		}

		public GameProfile(string name, Types.UserClientKey userClientKey)
		{
			this.name = name;
			this.userClientKey = userClientKey;
		}

		#endregion

		#region Serialization

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => name, StringType.NARROW);
			info.AddValue(() => userClientKey);
		}

		#endregion

		#region Properties

		public string name { get; private set; }
		public Types.UserClientKey userClientKey { get; private set; }

		#endregion
	}

	// ゲーム入室要求
	public class RequestJoinGame : Serializable
	{
		#region Public Methods

		/// <summary>
		/// The layout is a narrow string followed by the release version; RequestJoinGameByIp below
		/// uses the same layout, with an address-and-port string in place of the theme name.
		/// </summary>
		public RequestJoinGame() :
			this(string.Empty, new Types.ReleaseVersion())
		{
		}

		public RequestJoinGame(string themeName, Types.ReleaseVersion version)
		{
			this.themeName = themeName;
			this.version = version;
		}

		#endregion

		#region Serialization

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => themeName, StringType.NARROW);
			info.AddValue(() => version);
		}

		#endregion

		#region Properties

		public string themeName { get; private set; }
		public Types.ReleaseVersion version { get; private set; }

		#endregion
	}

	// ゲーム入室要求
	public class RequestJoinGameByIp : Serializable
	{
		#region Public Methods

		public RequestJoinGameByIp() :
			this(string.Empty, new Types.ReleaseVersion())
		{
		}

		public RequestJoinGameByIp(string ipAddressAndPort, Types.ReleaseVersion version)
		{
			this.ipAddressAndPort = ipAddressAndPort;
			this.version = version;
		}

		#endregion

		#region Serialization

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => ipAddressAndPort, StringType.NARROW);
			info.AddValue(() => version);
		}

		#endregion

		#region Properties

		public string ipAddressAndPort { get; private set; }
		public Types.ReleaseVersion version { get; private set; }

		#endregion
	}


	// ゲーム入室許可
	public class PermitJoinGameContent : Serializable
	{
		#region Public Methods

		/// <summary>
		/// This is the only constructor. Result starts as UNDEF, gameIndex as uint.MaxValue and
		/// themeId as INVALID, so an unfilled permit does not look like one that names game 0.
		/// </summary>
		public PermitJoinGameContent()
		{
			result = UserJoinGameResult.UNDEF;
			gameIndex = uint.MaxValue;
			themeId = Types.ThemeId.INVALID;
			themeName = string.Empty;
			themeTitle = string.Empty;
		}

		#endregion

		#region Serialization

		public void GetObjectData(SerializationInfo info)
		{
			// Wire order is result, game index, theme id, the theme name as a narrow string, then
			// the title as a wide string; a reader must consume them in exactly this sequence.
			info.AddValue(() => result);
			info.AddValue(() => gameIndex);
			info.AddValue(() => themeId);
			info.AddValue(() => themeName, StringType.NARROW);
			info.AddValue(() => themeTitle, StringType.WIDE);
		}

		#endregion

		#region Properties

		public UserJoinGameResult result { get; private set; }
		public uint gameIndex { get; private set; }
		public Types.ThemeId themeId { get; private set; }
		public string themeName { get; private set; }
		public string themeTitle { get; private set; }

		#endregion
	}

	// ゲーム退出要求
	public class RequestLeaveGame : Serializable
	{
		#region Public Methods

		/// <summary>
		/// The defaults match NotifyLeaveGameContent below: game index uint.MaxValue and reason
		/// Unknown. Both classes write the same two fields, index first.
		/// </summary>
		public RequestLeaveGame() :
			this(uint.MaxValue, Types.UserDisconnectReason.Unknown)
		{
		}

		public RequestLeaveGame(uint gameIndex, Types.UserDisconnectReason reason)
		{
			this.gameIndex = gameIndex;
			this.reason = reason;
		}

		#endregion

		#region Serialization

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => gameIndex);
			info.AddValue(() => reason);
		}

		#endregion

		#region Properties

		public uint gameIndex { get; private set; }
		public Types.UserDisconnectReason reason { get; private set; }

		#endregion
	}

	// ゲーム退出通知
	public class NotifyLeaveGameContent : Serializable
	{
		#region Public Methods

		public NotifyLeaveGameContent() :
			this(uint.MaxValue, Types.UserDisconnectReason.Unknown)
		{
		}

		public NotifyLeaveGameContent(uint gameIndex, Types.UserDisconnectReason reason)
		{
			this.gameIndex = gameIndex;
			this.reason = reason;
		}

		#endregion

		#region Serialization

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => gameIndex);
			info.AddValue(() => reason);
		}

		#endregion

		#region Properties

		public uint gameIndex { get; private set; }
		public Types.UserDisconnectReason reason { get; private set; }

		#endregion
	}
}
