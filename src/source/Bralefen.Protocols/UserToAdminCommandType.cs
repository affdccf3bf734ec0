/*
 * User-to-admin codes: REPLY is 0 and RESPONSE_LOUD is 1.
 */
namespace Bralefen.Protocols
{
	public enum UserToAdminCommandType : byte
	{
		REPLY,
		RESPONSE_LOUD
	}
}
