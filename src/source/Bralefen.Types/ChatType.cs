/*
 * Byte-sized chat sources; each ThemeChat constructor picks one.
 */
namespace Bralefen.Types
{
	public enum ChatType : byte
	{
		ICALL_CALL,
		ANNOUNCE,
		PROCLAIM
	}
}
