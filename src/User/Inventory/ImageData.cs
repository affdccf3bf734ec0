/*
 * Carries one piece of an image: its id, type, serial number, a final-piece flag and the bytes,
 * serialized in that field order.
 */
using System.Collections.Generic;
using Bralefen.Serialization;

namespace Bralefen.User.Inventory
{
	public class ImageData : Serializable
	{
		public ImageData()
		{
			// Starts with an empty byte list rather than null.
			data = new List<byte>();
		}

		public uint id { get; set; }
		public ImageType type { get; set; }
		public uint serialNumber { get; set; }
		public bool isFinalPiece { get; set; }
		public List<byte> data { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => id);
			info.AddValue(() => type);
			info.AddValue(() => serialNumber);
			info.AddValue(() => isFinalPiece);
			info.AddValue(() => data);
		}
	}
}
