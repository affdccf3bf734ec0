namespace Bralefen.Protocols
{
	// login -> user; after PROTOCOL_SERVER's codes, which the Transmitter keeps
	public enum LoginToUserCommandType : byte
	{
		PERMIT_TRANSFER = 9,
		TRANSFER_TIME_OUT,
		COMPLETE_TRANSFER
	}
}
