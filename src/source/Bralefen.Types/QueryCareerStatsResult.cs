/*
 * Career query outcomes with SUCCESS at 0, unlike ReplyCareerStatsType.
 */
namespace Bralefen.Types
{
	public enum QueryCareerStatsResult
	{
		SUCCESS,
		INVALID_GAME_NAME,
		NOT_AVAILABLE,
		GAME_SERVER_FAILED
	}
}
