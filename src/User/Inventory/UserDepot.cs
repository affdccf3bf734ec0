/*
 * Pairs an account with a one-byte count, serialized account first.
 */
using Bralefen.Serialization;
using Bralefen.Types;

namespace Bralefen.User.Inventory
{
	public class UserDepot : Serializable
	{
		public AccountId accountId { get; set; }
		public byte count { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => accountId);
			info.AddValue(() => count);
		}
	}
}
