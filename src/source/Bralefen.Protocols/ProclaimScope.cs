/*
 * Proclamation reach: GAME is 0 and THEME is 1.
 */
namespace Bralefen.Protocols
{
	public enum ProclaimScope : byte
	{
		GAME,
		THEME
	}
}
