/*
 * Its description names no members, so it writes and reads nothing.
 */
using Bralefen.Serialization;

namespace Bralefen.Types
{
	public class EmptyType : Serializable
	{
		public void GetObjectData(SerializationInfo info)
		{
		}
	}
}
