/*
 * Score payload used in two ways: USER_CURRENT_SCORE treats score as an absolute total, while
 * WIN_SCORE adds it to the running total and queues desc.
 */
using System.Linq.Expressions;
using Bralefen.Serialization;

namespace Bralefen.User.Ranking
{
	public class ScoreWithDescription : Serializable
	{
		public ScoreWithDescription()
		{
			this.arcadeNo = 0;
			this.score = 0;
			this.desc = string.Empty;
		}

		public uint arcadeNo	{ get; set; }
		public uint score	{ get; set; }
		public string desc	{ get; set; }

		public void clear()
		{
			this.arcadeNo = 0;
			this.score = 0;
			this.desc = string.Empty;
		}

		public void GetObjectData( SerializationInfo info )
		{
			info.AddValue<uint>( () => this.arcadeNo);
			info.AddValue<uint>( () => this.score); 			
			info.AddValue<string>( () => this.desc, StringType.WIDE );
		}	
	}
}
