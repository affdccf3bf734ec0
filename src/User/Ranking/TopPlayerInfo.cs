using System.Collections.Generic;
using System.Linq.Expressions;
using Bralefen.Serialization;

namespace Bralefen.User.Ranking
{
	/// <summary>
	/// The three leading players, kept as a fixed array of PlayerInfo and serialized with a count
	/// of 3.
	/// </summary>
	public class TopPlayerInfo : Serializable
	{
		public TopPlayerInfo()
		{
			// The slots stay null here, so Clear fails until they are filled, by the list
			// constructor or by serialization.
			this.topPlayer = new PlayerInfo[ 3 ];
		}

		public TopPlayerInfo( List<PlayerInfo> topPlayers)
		{
			this.topPlayer = new PlayerInfo[ 3 ];
			for( uint i=0; i<3; ++i )
			{
				// Copies the first three list entries one by one, so later changes to the list's
				// objects do not affect this array.
				this.topPlayer[ i ] = new PlayerInfo( topPlayers[ (int)i ] );
			}
		}

		public PlayerInfo[]	topPlayer	{ get; set; }

		public void Clear()
		{
			for( uint i=0; i<3; ++i)
			{
				this.topPlayer[ i ].accountId = 0;
				this.topPlayer[ i ].score = 0;
				this.topPlayer[ i ].nickname = string.Empty;
			}
		}

		public void GetObjectData( SerializationInfo info )
		{
			info.AddValue<PlayerInfo[]>( () => this.topPlayer, 3);
		}
	}
}
