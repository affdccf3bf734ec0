/*
 * Reply codes with UNDEF at 0, so each shared name sits one above its QueryCareerStatsResult
 * counterpart.
 */
namespace Bralefen.Protocols
{
	public enum ReplyCareerStatsType : byte
	{
		UNDEF,
		SUCCESS,
		INVALID_GAME_NAME,
		NOT_AVAILABLE,
		GAME_SERVER_FAILED
	}
}
