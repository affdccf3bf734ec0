/*
 * Ranking result payload: a wide message followed by an array of three wide prize strings. The
 * constructor fills all three slots with empty strings, so RankingModel's prize join has values to
 * read before any data arrives.
 */
using System.Linq.Expressions;
using Bralefen.Serialization;

namespace Bralefen.User.Ranking
{
	public class ResultInfo : Serializable
	{
		public ResultInfo()
		{
			this.message = string.Empty;
			this.prizeMesssage = new string[ 3 ];
			for( uint i=0; i<3; ++i)
			{
				this.prizeMesssage[ i ] = string.Empty;
			}
		}

		public string message	{ get; set; }
		public string[] prizeMesssage	{ get; set; }
		
		public void GetObjectData( SerializationInfo info )
		{
			info.AddValue<string>( () => this.message, StringType.WIDE );
			info.AddValue<string[]>( () => this.prizeMesssage, StringType.WIDE );
		}	
	}
}
