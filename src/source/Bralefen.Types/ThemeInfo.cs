/*
 * A theme id and a narrow-string name, serialized in that order. The name starts empty, and the
 * private setters are filled when reading.
 */
using Bralefen.Serialization;

namespace Bralefen.Types
{
	public class ThemeInfo : Serializable
	{
		public ThemeInfo()
		{
			themeName = string.Empty;
		}

		public ThemeId themeId { get; private set; }
		public string themeName { get; private set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => themeId);
			info.AddValue(() => themeName, StringType.NARROW);
		}
	}
}
