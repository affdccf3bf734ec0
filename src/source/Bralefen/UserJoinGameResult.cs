namespace Bralefen
{
	// GameErrorCode's JOINGAME_* less 300
	public enum UserJoinGameResult : byte
	{
		SUCCESS = 0,
		PLS_RE_JOIN_GAME = 17,
		UNDEF = 96
	}
}
