/*
 * Names the theme whose chat is forbidden; its single themeId is the whole payload.
 */
using Bralefen.Serialization;
using Bralefen.Types;

namespace Bralefen.Protocols
{
	public class ChatForbidData : Serializable
	{
		public ThemeId themeId { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => themeId);
		}
	}
}
