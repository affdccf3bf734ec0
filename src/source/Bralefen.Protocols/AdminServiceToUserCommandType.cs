namespace Bralefen.Protocols
{
	// below 64 for the game chat rooms, 64..127 for MessageClient
	public enum AdminServiceToUserCommandType : byte
	{
		MASTER_MUTE_USER = 0,
		MASTER_UNMUTE_USER,
		RESPONSE_GAME_MASTER = 64,
		MASTER_CONNECT_USER,
		WHISPER,
		WHISPER_MISS,
		MASTER_DISCONNECT,
		MASTER_NOT_FOUND,
		MASTER_BUSY,
		MASTER_FREE,
		LOUD_USER,
		WHISPER_REJECT
	}
}
