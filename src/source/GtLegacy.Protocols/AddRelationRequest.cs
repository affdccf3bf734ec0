/*
 * Asks to add a relation: a user, a target name and a FriendRelation, added in that order, with
 * the name as a narrow string of length 32. The parameterless constructor leaves relation at its
 * enum default.
 */
using Bralefen.Serialization;

namespace GtLegacy.Protocols
{
	public class AddRelationRequest : GtSerializable
	{
		const int NAME_LENGTH = 32;

		public AddRelationRequest()
		{
			user = new UserName();
			name = string.Empty;
		}

		public AddRelationRequest(UserName user, string name, FriendRelation relation)
		{
			this.user = user;
			this.name = name;
			this.relation = relation;
		}

		public UserName user { get; set; }
		public string name { get; set; }
		public FriendRelation relation { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => user);
			info.AddValue(() => name, StringType.NARROW, NAME_LENGTH);
			info.AddValue(() => relation);
		}
	}
}
