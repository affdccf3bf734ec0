/*
 * A message from one user to another: sender and receiver names, a state, and content as a narrow
 * string of length 201, added in that order. Both names start empty, not null.
 */
using Bralefen.Serialization;

namespace GtLegacy.Protocols
{
	public class TalkData : GtSerializable
	{
		const int CONTENT_LENGTH = 201;

		public TalkData()
		{
			fromUser = new UserName();
			toUser = new UserName();
			content = string.Empty;
		}

		public UserName fromUser { get; set; }
		public UserName toUser { get; set; }
		public UserState state { get; set; }
		public string content { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => fromUser);
			info.AddValue(() => toUser);
			info.AddValue(() => state);
			info.AddValue(() => content, StringType.NARROW, CONTENT_LENGTH);
		}
	}
}
