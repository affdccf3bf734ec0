namespace Bralefen.Protocols
{
	// below 64 for the game chat rooms, 64..127 for MessageClient, from 128 for a theme's chat
	public enum MessageServiceToUserCommandType : byte
	{
		UNMUTE = 0,
		MUTE_DEADLINE,
		FRIEND_LOGIN_NOTIFY = 64,
		FRIEND_LOGOUT_NOTIFY,
		ICALLCALL_COMMAND,
		GAME_THEME_CHAT = 128,
		GAME_THEME_WHISPER,
		GAME_THEME_SEND_TOO_FAST,
		GAME_THEME_FORBID
	}
}
