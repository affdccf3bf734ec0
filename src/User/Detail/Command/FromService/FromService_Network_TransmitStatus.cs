/*
 * States a network transmission can be in, numbered 0 (NULL) to 9 (DISCONNECT).
 */
namespace GtLegacy.Network
{
	public enum TRANSMIT_STATUS : int
	{
		NULL			= 0,
		CONNECTING		= 1,
		LOGIN			= 2,
		RECV_SERVER_STATUS	= 3,
		WAIT_READY		= 4,
		READY			= 5,
		RECONNECT		= 6,
		TIMEOUT			= 7,
		LOGOUT			= 8,
		DISCONNECT		= 9
	}
}
