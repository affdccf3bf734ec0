/*
 * Byte-sized service states; the only one is NotUsing, the zero default.
 */
namespace Bralefen.Types
{
	public enum ServiceUserState : byte
	{
		NotUsing
	}
}
