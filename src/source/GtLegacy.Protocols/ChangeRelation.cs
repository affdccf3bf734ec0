/*
 * Names a user, a friend and the relation between them, added in that order. The parameterless
 * constructor gives empty names and the default relation; the other stores its arguments as given,
 * nulls included.
 */
using Bralefen.Serialization;

namespace GtLegacy.Protocols
{
	public class ChangeRelation : GtSerializable
	{
		public ChangeRelation()
		{
			user = new UserName();
			friend = new UserName();
		}

		public ChangeRelation(UserName user, UserName friend, FriendRelation relation)
		{
			this.user = user;
			this.friend = friend;
			this.relation = relation;
		}

		public UserName user { get; set; }
		public UserName friend { get; set; }
		public FriendRelation relation { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => user);
			info.AddValue(() => friend);
			info.AddValue(() => relation);
		}
	}
}
