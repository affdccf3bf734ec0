/*
 * Byte codes a game passes on to a user, numbered 0 through 4.
 */
namespace Bralefen
{
	public enum GameToUserPassCommandType : byte
	{
		NOTIFY_SERVICE_EVENTS,
		EXPEL,
		CHATROOM,
		ROULETTE,
		RANKING
	}
}
