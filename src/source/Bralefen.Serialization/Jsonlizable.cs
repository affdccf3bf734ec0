/*
 * Declares the member description a type gives to JsonlizationInfo.
 */
namespace Bralefen.Serialization
{
	public interface Jsonlizable
	{
		void GetObjectData(JsonlizationInfo info);
	}
}
