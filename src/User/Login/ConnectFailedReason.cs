/*
 * Connect failure reasons; VERIFY_FAILED is 0, so an unset value reads as it.
 */
namespace Bralefen.User.Login
{
	public enum ConnectFailedReason : int
	{
		VERIFY_FAILED = 0,
		LOGIN_FAILED = 1,
		UNKNOWN = 2
	}
}
