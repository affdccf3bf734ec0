/*
 * Disconnect reasons with fixed, non-consecutive byte codes.
 */
namespace Bralefen.Types
{
	public enum UserDisconnectReason : byte
	{
		ACCESS_DENIED = 1,
		MASTER_KICKED = 22,
		USER_SHUTDOWN = 24,
		BASE_SERVER_SHUTDOWN = 60,
		UNDISCONNECTED = 70,
		Unknown = 71
	}
}
