/*
 * Holds one game's career stats as raw bytes, together with the query's outcome.
 */
using System.IO;

namespace Bralefen.Types
{
	public class CareerStats
	{
		public MemoryStream data;
		public string gameName;
		public QueryCareerStatsResult queryResult;
	}
}
