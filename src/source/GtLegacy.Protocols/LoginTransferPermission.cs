/*
 * Carries a PERMISSION_TYPE and a content string, added in that order with content as a narrow
 * string of length 128; content starts empty.
 */
using Bralefen.Serialization;
using GtLegacy.Network;

namespace GtLegacy.Protocols
{
	public class LoginTransferPermission : GtSerializable
	{
		const int CONTENT_LENGTH = 128;

		public LoginTransferPermission()
		{
			content = string.Empty;
		}

		public PERMISSION_TYPE permission { get; set; }
		public string content { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => permission);
			info.AddValue(() => content, StringType.NARROW, CONTENT_LENGTH);
		}
	}
}
