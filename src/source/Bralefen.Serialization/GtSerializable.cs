/*
 * Declares the member description a type gives to SerializationInfo.
 */
namespace Bralefen.Serialization
{
	public interface GtSerializable
	{
		void GetObjectData(SerializationInfo info);
	}
}
