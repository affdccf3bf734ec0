/*
 * Pairs a user with a friend's data. GetObjectData adds user, then friend, to the
 * SerializationInfo, and the constructor makes both non-null.
 */
using Bralefen.Serialization;

namespace GtLegacy.Protocols
{
	public class AddRelationPermit : GtSerializable
	{
		public AddRelationPermit()
		{
			user = new UserName();
			friend = new FriendData_IG();
		}

		public UserName user { get; set; }
		public FriendData_IG friend { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => user);
			info.AddValue(() => friend);
		}
	}
}
