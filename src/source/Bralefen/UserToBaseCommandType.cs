namespace Bralefen
{
	// user -> base; after PROTOCOL_CLIENT's codes, then BaseType and MessageToBaseType
	public enum UserToBaseCommandType : byte
	{
		REDIRECT_TO_GAME = 8,
		PASS_TO_GAME,
		REDIRECT_TO_SERVICE,
		PASS_TO_SERVICE,
		PASS_TO_RANKING
	}
}
