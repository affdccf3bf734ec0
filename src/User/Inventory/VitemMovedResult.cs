/*
 * Carries the outcome of moving an item between two slots: whether it succeeded, how it applied,
 * and both slots' data, serialized in member order.
 */
using Bralefen.Serialization;

namespace Bralefen.User.Inventory
{
	public class VitemMovedResult : Serializable
	{
		public enum Type : byte
		{
			CHANGE,
			SWAP,
			COMBINE
		}

		public VitemMovedResult()
		{
			// Both slot objects exist from construction, so GetObjectData never hands a null from
			// or to to the serializer, whether writing or reading.
			from = new VitemData();
			to = new VitemData();
		}

		public bool succeeded { get; set; }
		public Type type { get; set; }
		public VitemData from { get; set; }
		public VitemData to { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => succeeded);
			info.AddValue(() => type);
			info.AddValue(() => from);
			info.AddValue(() => to);
		}
	}
}
