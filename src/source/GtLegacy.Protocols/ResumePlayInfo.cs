/*
 * Pairs an NmEncodeLoginResult with a game kind short; GetObjectData adds the result first, and
 * the constructor makes it non-null.
 */
using Bralefen.Serialization;

namespace GtLegacy.Protocols
{
	public class ResumePlayInfo : GtSerializable
	{
		public ResumePlayInfo()
		{
			encodeResult = new NmEncodeLoginResult();
		}

		public NmEncodeLoginResult encodeResult { get; set; }
		public short gameKind { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => encodeResult);
			info.AddValue(() => gameKind);
		}
	}
}
