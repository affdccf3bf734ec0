/*
 * Ranking announcement payload: the ranking name and begin message as wide strings, and the web
 * link as a narrow string. RankingModel joins the first two into a chat line and substitutes a
 * fixed default when the link is empty.
 */
using System.Linq.Expressions;
using Bralefen.Serialization;

namespace Bralefen.User.Ranking
{
	public class HaveRankingMsg : Serializable
	{
		public HaveRankingMsg()
		{
			this.rankName = string.Empty;
			this.beginMessage = string.Empty;
			this.webLink = string.Empty;
		}

		public string rankName	{ get; set; }
		public string beginMessage	{ get; set; }
		public string webLink	{ get; set; }

		public void clear()
		{
			this.rankName = string.Empty;
			this.beginMessage = string.Empty;
			this.webLink =  string.Empty;
		}
		
		public void GetObjectData( SerializationInfo info )
		{
			info.AddValue<string>( () => this.rankName, StringType.WIDE );
			info.AddValue<string>( () => this.beginMessage, StringType.WIDE );
			info.AddValue<string>( () => this.webLink, StringType.NARROW );
		}
	}
}
