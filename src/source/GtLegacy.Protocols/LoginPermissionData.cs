/*
 * Credentials and flags: user name and password as narrow strings of length 32, then checkkey,
 * clientId, version and permission, added in that order.
 */
using Bralefen.Serialization;

namespace GtLegacy.Protocols
{
	public class LoginPermissionData : GtSerializable
	{
		const int NAME_LENGTH = 32;

		public LoginPermissionData()
		{
			userName = string.Empty;
			password = string.Empty;
		}

		public string userName { get; set; }
		public string password { get; set; }
		public uint checkkey { get; set; }
		public byte clientId { get; set; }
		public byte version { get; set; }
		public byte permission { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => userName, StringType.NARROW, NAME_LENGTH);
			info.AddValue(() => password, StringType.NARROW, NAME_LENGTH);
			info.AddValue(() => checkkey);
			info.AddValue(() => clientId);
			info.AddValue(() => version);
			info.AddValue(() => permission);
		}

		/// <summary>
		/// MemberwiseClone copies the property values; both strings are immutable and the rest are
		/// value types, so the copy shares nothing that can change.
		/// </summary>
		public LoginPermissionData Clone()
		{
			return (LoginPermissionData)MemberwiseClone();
		}
	}
}
