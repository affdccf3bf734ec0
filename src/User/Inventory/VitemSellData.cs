/*
 * Describes one sale of a slot's item. It is written and read as slotIndex, vitemId, serialNumber,
 * then count.
 */
using Bralefen.Serialization;

namespace Bralefen.User.Inventory
{
	public class VitemSellData : Serializable
	{
		public VitemSellData()
		{
		}

		public VitemSellData(uint slotIndex, uint vitemId, uint serialNumber, byte count)
		{
			this.slotIndex = slotIndex;
			this.vitemId = vitemId;
			this.serialNumber = serialNumber;
			this.count = count;
		}

		public uint slotIndex { get; set; }
		public uint vitemId { get; set; }
		public uint serialNumber { get; set; }
		public byte count { get; set; }

		/// <summary>
		/// These four calls set the wire layout, so any reorder changes what both sides read.
		/// </summary>
		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => slotIndex);
			info.AddValue(() => vitemId);
			info.AddValue(() => serialNumber);
			info.AddValue(() => count);
		}
	}
}
