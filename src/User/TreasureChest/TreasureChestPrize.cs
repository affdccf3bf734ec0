/*
 * Serializes to nothing, because its description names no members at all.
 */
using Bralefen.Serialization;

namespace Bralefen.User.TreasureChest
{
	public class TreasureChestPrize : Serializable
	{
		public void GetObjectData(SerializationInfo info)
		{
		}
	}
}
