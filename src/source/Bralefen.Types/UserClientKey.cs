/*
 * Carries only a short gameId, described the same way for binary and JSON, so both forms hold that
 * single value.
 */
using Bralefen.Serialization;

namespace Bralefen.Types
{
	public class UserClientKey : Serializable, Jsonlizable
	{
		public UserClientKey()
		{
		}

		public UserClientKey(short gameId)
		{
			this.gameId = gameId;
		}

		public short gameId { get; private set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => gameId);
		}

		public void GetObjectData(JsonlizationInfo info)
		{
			info.AddValue(() => gameId);
		}
	}
}
