/*
 * A result byte and a friend's name, added result first; friend starts as an empty UserName.
 */
using Bralefen.Serialization;

namespace GtLegacy.Protocols
{
	public class GtUserActionNotify : GtSerializable
	{
		public GtUserActionNotify()
		{
			friend = new UserName();
		}

		public byte result { get; set; }
		public UserName friend { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => result);
			info.AddValue(() => friend);
		}
	}
}
