/*
 * Byte-sized encode modes; the only one is AUTO, the zero default.
 */
namespace Bralefen.Protocols
{
	public enum EncodeMode : byte
	{
		AUTO
	}
}
