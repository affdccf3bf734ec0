/*
 * Byte-sized drop reasons; the only one is Unknown, the zero default.
 */
namespace Bralefen.Protocols
{
	public enum DropReason : byte
	{
		Unknown
	}
}
