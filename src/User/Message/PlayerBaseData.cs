/*
 * Holds a player's base data read from the legacy PLAYER_BASE_DATA command. GetObjectData lists
 * the fields in order: user name, guild id, guild name as a narrow string with a width of 12,
 * friend limit, group limit and one byte for sex. The setters are private, so values arrive only
 * through the field expressions in GetObjectData.
 */
using System.Linq.Expressions;
using Bralefen.Protocols;
using Bralefen.Serialization;


namespace Bralefen.User.Message
{
    public class PlayerBaseData : GtSerializable
    {
		/// <summary>
		/// 社團名稱長度
		/// </summary>
		const short USER_GUILDNAME_LENGTH = 11;			

		public PlayerBaseData(){
			toUser = new GtLegacy.Protocols.UserName();
			guildID = 0;
			guildName = string.Empty;
			maxFriend = 0;
			maxGroup = 0;
			sexual = 77;
		}

		public GtLegacy.Protocols.UserName	toUser	{ get; private set; }

		/// <summary> 所屬社團ID </summary>
		public int	guildID	{ get; private set; }

		/// <summary> 所屬社團名稱 </summary>
		public string guildName	{ get; private set; }

		/// <summary> 好友數量上限 </summary>
		public short maxFriend	{ get; private set; }

		/// <summary> 群組數量上限 </summary>
		public short maxGroup	{ get; private set; }

		/// <summary> 性別 </summary>
		public byte sexual	{ get; private set; }

		/// <summary>
		/// The order of the AddValue calls sets the field layout, so reordering them or changing
		/// the guild name width would misread the payload.
		/// </summary>
		public void GetObjectData( SerializationInfo info )
		{
			info.AddValue<GtLegacy.Protocols.UserName>( () => this.toUser );
			info.AddValue<int>( () => this.guildID );
			info.AddValue<string>( () => this.guildName, StringType.NARROW , USER_GUILDNAME_LENGTH + 1 ); 		
			info.AddValue<short>( () => this.maxFriend );
			info.AddValue<short>( () => this.maxGroup );
			info.AddValue<byte>( () => this.sexual );
		}
	}
}
