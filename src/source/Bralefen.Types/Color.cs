namespace Bralefen.Types
{
	/// <summary>
	/// Byte-sized chat colors; the only one is YELLOW, the zero default.
	/// </summary>
	public enum Color : byte
	{
		YELLOW
	}
}
