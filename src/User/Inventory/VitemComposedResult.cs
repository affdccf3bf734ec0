/*
 * Serializes a compose result as a one-byte type followed by the recipe id.
 */
using Bralefen.Serialization;

namespace Bralefen.User.Inventory
{
	public class VitemComposedResult : Serializable
	{
		public enum Type : byte
		{
		}

		public Type type { get; set; }
		public uint recipeId { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => type);
			info.AddValue(() => recipeId);
		}
	}
}
