/*
 * Asks for an image by id, type and serial number together with an attribute string. The fields
 * are serialized in that order, with the attribute as a narrow string.
 */
using Bralefen.Serialization;

namespace Bralefen.User.Inventory
{
	public class ImageRequest : Serializable
	{
		public ImageRequest()
		{
			// The parameterless form leaves the attribute empty, not null.
			attribute = string.Empty;
		}

		public ImageRequest(uint id, ImageType type, uint serialNumber, string attribute)
		{
			this.id = id;
			this.type = type;
			this.serialNumber = serialNumber;
			this.attribute = attribute;
		}

		public uint id { get; set; }
		public ImageType type { get; set; }
		public uint serialNumber { get; set; }
		public string attribute { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => id);
			info.AddValue(() => type);
			info.AddValue(() => serialNumber);
			info.AddValue(() => attribute, StringType.NARROW);
		}
	}
}
