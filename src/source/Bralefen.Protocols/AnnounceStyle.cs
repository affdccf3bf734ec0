/*
 * Announcement styles; the only one is NORMAL, the zero default.
 */
namespace Bralefen.Protocols
{
	public enum AnnounceStyle : byte
	{
		NORMAL
	}
}
