/*
 * A user with a list of FriendData_IG entries; both start non-null and empty, and GetObjectData
 * adds the user before the list.
 */
using System.Collections.Generic;
using Bralefen.Serialization;

namespace GtLegacy.Protocols
{
	public class FriendList : GtSerializable
	{
		public FriendList()
		{
			user = new UserName();
			friends = new List<FriendData_IG>();
		}

		public UserName user { get; set; }
		public List<FriendData_IG> friends { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => user);
			info.AddValue(() => friends);
		}
	}
}
