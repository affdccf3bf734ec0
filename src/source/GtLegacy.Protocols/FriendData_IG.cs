/*
 * One friend entry: a UserName, a relation and a state, added in that order. The two-argument
 * constructor sets no relation, so relation keeps its enum default.
 */
using Bralefen.Serialization;

namespace GtLegacy.Protocols
{
	public class FriendData_IG : GtSerializable
	{
		public FriendData_IG()
		{
			bio = new UserName();
		}

		public FriendData_IG(UserName bio, UserState state)
		{
			this.bio = bio;
			this.state = state;
		}

		public UserName bio { get; set; }
		public FriendRelation relation { get; set; }
		public UserState state { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => bio);
			info.AddValue(() => relation);
			info.AddValue(() => state);
		}
	}
}
