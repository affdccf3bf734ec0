/*
 * Members describe their binary layout to Serializer through GetObjectData.
 */
namespace Bralefen.Serialization
{
	public interface Serializable
	{
		void GetObjectData(SerializationInfo info);
	}
}
