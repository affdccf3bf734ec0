/*
 * Holds no data; both the copy constructor and the description do nothing.
 */
using Bralefen.Serialization;

namespace Bralefen.Types
{
	public class UserStatus : Serializable
	{
		public UserStatus()
		{
		}

		public UserStatus(UserStatus status)
		{
		}

		public void GetObjectData(SerializationInfo info)
		{
		}
	}
}
