/*
 * Payload for the ranking MESSAGE command: a single wide string, which RankingModel posts to chat
 * as it is.
 */
using System.Linq.Expressions;
using Bralefen.Serialization;

namespace Bralefen.User.Ranking
{
	public class PlayMessage : Serializable
	{
		public PlayMessage()
		{
			this.message = string.Empty;
		}

		public string message	{ get; set; }

		public void clear()
		{
			this.message = string.Empty;
		}

		public void GetObjectData( SerializationInfo info )
		{
			info.AddValue<string>( () => this.message, StringType.WIDE );
		}	
	
	}
}
