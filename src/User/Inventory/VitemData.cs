/*
 * Describes one item in a slot: slot index, item id, a one-byte count and a serial number,
 * serialized in that order.
 */
using Bralefen.Serialization;

namespace Bralefen.User.Inventory
{
	public class VitemData : Serializable
	{
		public uint slotIndex { get; set; }
		public uint vitemId { get; set; }
		public byte count { get; set; }
		public uint serialNumber { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => slotIndex);
			info.AddValue(() => vitemId);
			info.AddValue(() => count);
			info.AddValue(() => serialNumber);
		}
	}
}
