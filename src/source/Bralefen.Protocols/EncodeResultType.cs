/*
 * Byte-sized encode outcomes; the only one is SUCCESS, which is 0.
 */
namespace Bralefen.Protocols
{
	public enum EncodeResultType : byte
	{
		SUCCESS
	}
}
