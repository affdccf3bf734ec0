/*
 * Answers a leave-game request. gameIndex defaults to uint.MaxValue rather than 0, so an unset
 * index cannot match game 0.
 */
using Bralefen.Serialization;

namespace Bralefen.Protocols
{
	public class PermitLeaveGameContent : Serializable
	{
		public PermitLeaveGameContent()
		{
			gameIndex = uint.MaxValue;
		}

		public bool rejected { get; set; }
		public uint gameIndex { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => rejected);
			info.AddValue(() => gameIndex);
		}
	}
}
