/*
 * Has no members, so only the zero default value exists.
 */
namespace Bralefen.Protocols
{
	public enum RejectReason : byte
	{
	}
}
