/*
 * Request outcome codes; NULL is 0, so an unset value reads as NULL.
 */
namespace Bralefen.User.Finance
{
	public enum RequestResultType : byte
	{
		NULL		= 0x0,
		SUCCESS 	= 0x01,
		ERROR		= 0x02
	}
}
