/*
 * Message codes sent to the base; USER_KEEPALIVE is fixed at 22.
 */
namespace Bralefen
{
	public enum MessageToBaseType
	{
		USER_KEEPALIVE = 22
	}
}
