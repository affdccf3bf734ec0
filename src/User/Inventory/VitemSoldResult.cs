/*
 * Reports whether a sale succeeded, for which slot and how many items, serialized in that order.
 */
using Bralefen.Serialization;

namespace Bralefen.User.Inventory
{
	public class VitemSoldResult : Serializable
	{
		public bool succeeded { get; set; }
		public uint slotIndex { get; set; }
		public byte count { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => succeeded);
			info.AddValue(() => slotIndex);
			info.AddValue(() => count);
		}
	}
}
