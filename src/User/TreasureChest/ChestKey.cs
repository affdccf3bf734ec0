/*
 * Holds a count of chest keys of one kind, serialized as kind then amount.
 */
using Bralefen.Serialization;

namespace Bralefen.User.TreasureChest
{
	public class ChestKey : Serializable
	{
		public ChestKeyKind kind { get; set; }
		public uint amount { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => kind);
			info.AddValue(() => amount);
		}
	}
}
