using System.IO;
using System.Runtime.CompilerServices;

namespace Bralefen.Serialization
{
	public static class GtAlignment
	{
		// moves to the C struct alignment of value: its size for plain values, 1 for strings and arrays, 4 for records
		public static void AdjustGtAlignment<T>(this Stream stream, T value)
		{
			int alignment = typeof(T).IsValueType ? Unsafe.SizeOf<T>() : (typeof(string) == typeof(T) || typeof(T).IsArray) ? 1 : 4;
			stream.Position = (stream.Position + alignment - 1) / alignment * alignment;
		}
	}
}
