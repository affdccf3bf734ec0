/*
 * Byte-sized announcement reach, with UNKNOWN as the zero default.
 */
namespace Bralefen.Protocols
{
	public enum AnnounceScope : byte
	{
		UNKNOWN,
		ALL_PLATFORM,
		GAME,
		THEME
	}
}
