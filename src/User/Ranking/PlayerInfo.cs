/*
 * One ranking entry: an account id, a wide nickname and a score. It is used three times in a
 * top-three list.
 */
using System.Linq.Expressions;
using Bralefen.Serialization;

namespace Bralefen.User.Ranking
{
	public class PlayerInfo : Serializable
	{
		public PlayerInfo()
		{
			this.accountId = 0;
			this.nickname = string.Empty;
			this.score = 0;
		}

		/// <summary>
		/// Makes a copy with its own nickname string. Calling ToCharArray on a null nickname
		/// throws, so the source entry must have a nickname.
		/// </summary>
		public PlayerInfo( PlayerInfo copy)
		{
			this.accountId = copy.accountId;
			this.score = copy.score;
			this.nickname = new string( copy.nickname.ToCharArray() );
		}

		public uint accountId	{ get; set; }
		public string nickname	{ get; set; }
		public uint score	{ get; set; }

		public void GetObjectData( SerializationInfo info )
		{
			info.AddValue<uint>( () => this.accountId);
			info.AddValue<string>( () => this.nickname, StringType.WIDE ); 	
			info.AddValue<uint>( () => this.score);
		}
	}
}
