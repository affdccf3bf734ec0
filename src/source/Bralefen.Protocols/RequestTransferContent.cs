/*
 * Asks to transfer into a game by index and narrow-string name. The default has index
 * uint.MaxValue and an empty name; the two-argument constructor stores gameName as given, even
 * null.
 */
using Bralefen.Serialization;

namespace Bralefen.Protocols
{
	public class RequestTransferContent : Serializable
	{
		public RequestTransferContent()
		{
			gameIndex = uint.MaxValue;
			gameName = string.Empty;
		}

		public RequestTransferContent(uint gameIndex, string gameName)
		{
			this.gameIndex = gameIndex;
			this.gameName = gameName;
		}

		public uint gameIndex { get; set; }
		public string gameName { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => gameIndex);
			info.AddValue(() => gameName, StringType.NARROW);
		}
	}
}
