/*
 * Names the theme where chat was sent too fast; themeId is the entire payload.
 */
using Bralefen.Serialization;
using Bralefen.Types;

namespace Bralefen.Protocols
{
	public class ChatTooFast : Serializable
	{
		public ThemeId themeId { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => themeId);
		}
	}
}
