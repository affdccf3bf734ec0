namespace Bralefen.Serialization
{
	// the value is the code page
	public enum SerializationStringEncoding
	{
		/// <summary>
		/// Serializer passes this value to Big5Converter for NARROW strings.
		/// </summary>
		BIG5 = 950
	}
}
