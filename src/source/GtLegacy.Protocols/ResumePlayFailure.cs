/*
 * Holds only a game title, added as a narrow string of length 32; it starts empty.
 */
using Bralefen.Serialization;

namespace GtLegacy.Protocols
{
	public class ResumePlayFailure : GtSerializable
	{
		const int TITLE_LENGTH = 32;

		public ResumePlayFailure()
		{
			gameTitle = string.Empty;
		}

		public string gameTitle { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => gameTitle, StringType.NARROW, TITLE_LENGTH);
		}
	}
}
