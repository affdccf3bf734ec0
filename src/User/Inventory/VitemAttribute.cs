/*
 * Wraps a single attribute id, the only value it serializes.
 */
using Bralefen.Serialization;

namespace Bralefen.User.Inventory
{
	public class VitemAttribute : Serializable
	{
		public uint id { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => id);
		}
	}
}
