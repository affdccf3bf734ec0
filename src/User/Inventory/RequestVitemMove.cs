/*
 * Requests moving an item between slots, giving the source and target slot indexes with the item
 * id in each, serialized in that order.
 */
using Bralefen.Serialization;

namespace Bralefen.User.Inventory
{
	public class RequestVitemMove : Serializable
	{
		/// <summary>
		/// The empty constructor leaves all four values at 0.
		/// </summary>
		public RequestVitemMove()
		{
		}

		public RequestVitemMove(uint fromSlotIndex, uint fromVitemId, uint toSlotIndex, uint toVitemId)
		{
			this.fromSlotIndex = fromSlotIndex;
			this.fromVitemId = fromVitemId;
			this.toSlotIndex = toSlotIndex;
			this.toVitemId = toVitemId;
		}

		public uint fromSlotIndex { get; set; }
		public uint fromVitemId { get; set; }
		public uint toSlotIndex { get; set; }
		public uint toVitemId { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => fromSlotIndex);
			info.AddValue(() => fromVitemId);
			info.AddValue(() => toSlotIndex);
			info.AddValue(() => toVitemId);
		}
	}
}
