/*
 * The string encodings AddValue accepts; NARROW is its default.
 */
namespace Bralefen.Serialization
{
	public enum StringType
	{
		NARROW,
		WIDE,
		WIDE_UTF8
	}
}
