/*
 * Answers a slot-range query with the account, the begin and end slot indexes and a list of item
 * records, serialized in that order. The item list starts empty.
 */
using System.Collections.Generic;
using Bralefen.Serialization;
using Bralefen.Types;

namespace Bralefen.User.Inventory
{
	public class ReplyChestVitemInfo : Serializable
	{
		public ReplyChestVitemInfo()
		{
			vitems = new List<VitemData>();
		}

		public AccountId accountId { get; set; }
		public uint beginSlotIndex { get; set; }
		public uint endSlotIndex { get; set; }
		public List<VitemData> vitems { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => accountId);
			info.AddValue(() => beginSlotIndex);
			info.AddValue(() => endSlotIndex);
			info.AddValue(() => vitems);
		}
	}
}
