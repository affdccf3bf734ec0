/*
 * Byte code a service passes on to a user; its one member is 0.
 */
namespace Bralefen
{
	public enum ServiceToUserPassCommandType : byte
	{
		NOTIFY_SERVICE_EVENTS
	}
}
