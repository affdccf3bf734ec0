/*
 * Reports an inventory result as a one-byte status, ranging from IMAGE_OK through request timeout
 * to a missing recipe image.
 */
using Bralefen.Serialization;

namespace Bralefen.User.Inventory
{
	public class InventoryReport : Serializable
	{
		public enum Type : byte
		{
			IMAGE_OK,
			IMAGE_ID_NOT_FOUND,
			INVALID_FILE_FORMAT,
			FILE_NAME_NOT_SPECIFIC,
			REQUEST_TIMEOUT,
			RECIPE_IMAGE_ID_NOT_FOUND
		}

		public Type type { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => type);
		}
	}
}
