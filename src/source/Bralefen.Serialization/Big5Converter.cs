/*
 * Encodes text as Big5 through the registered code-page provider.
 */
using System.Text;

namespace Bralefen.Serialization
{
	public static class Big5Converter
	{
		static Big5Converter()
		{
			// Without this registration, .NET Core offers only its built-in encodings, and
			// GetEncoding would throw for Big5.
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		}

		public static byte[] ToBig5(string text)
		{
			return GetEncoding(SerializationStringEncoding.BIG5).GetBytes(text);
		}

		internal static Encoding GetEncoding(SerializationStringEncoding encoding)
		{
			// The enum value itself is passed as the code page number.
			return Encoding.GetEncoding((int)encoding);
		}
	}
}
