/*
 * Holds one chest's state as exchanged over the wire. GetObjectData lists all eight properties,
 * and their order is the layout, so adding or reordering one changes what both sides read.
 */
using System;
using Bralefen.Serialization;

namespace Bralefen.User.TreasureChest
{
	public class TreasureChest : Serializable
	{
		public uint index { get; set; }
		public TreasureChestKind kind { get; set; }
		public bool isExpired { get; set; }
		public bool isUsed { get; set; }
		public DateTime endTime { get; set; }
		public bool isLightening { get; set; }
		public bool isOnTrading { get; set; }
		public uint sellCost { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => index);
			info.AddValue(() => kind);
			info.AddValue(() => isExpired);
			info.AddValue(() => isUsed);
			info.AddValue(() => endTime);
			info.AddValue(() => isLightening);
			info.AddValue(() => isOnTrading);
			info.AddValue(() => sellCost);
		}
	}
}
