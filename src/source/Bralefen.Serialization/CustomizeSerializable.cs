/*
 * Lets a type write and read itself directly on the stream. Deserialize must read in exactly the
 * order Serialize wrote.
 */
using System.IO;

namespace Bralefen.Serialization
{
	public interface CustomizeSerializable
	{
		void Serialize(Stream stream);
		void Deserialize(Stream stream);
	}
}
