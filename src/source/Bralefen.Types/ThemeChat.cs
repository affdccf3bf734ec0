/*
 * A chat line for a theme, built from a proclamation, an announcement or explicit fields. It is
 * serialized with sender and message as wide strings.
 */
using Bralefen.Protocols;
using Bralefen.Serialization;

namespace Bralefen.Types
{
	public class ThemeChat : Serializable
	{
		/// <summary>
		/// Empty strings and ICALL_CALL, so no string property starts null.
		/// </summary>
		public ThemeChat() : this(string.Empty, Color.YELLOW, 0, ChatType.ICALL_CALL, string.Empty, ThemeId.INVALID)
		{
		}

		/// <summary>
		/// Keeps only sender and message; the proclamation's scope and scopeParameter are dropped,
		/// color is fixed to yellow, and style is 0.
		/// </summary>
		public ThemeChat(Proclaim proclaim) : this(proclaim.sender, Color.YELLOW, 0, ChatType.PROCLAIM, proclaim.message, ThemeId.INVALID)
		{
		}

		/// <summary>
		/// serviceType is not used, and the announcement's style is narrowed to a byte.
		/// </summary>
		public ThemeChat(ServiceType serviceType, AnnounceContent content) : this(content.sender, content.color, (byte)content.style, ChatType.ANNOUNCE, content.message, ThemeId.INVALID)
		{
		}

		/// <summary>
		/// Only this constructor sets a real themeId; every other one passes ThemeId.INVALID.
		/// </summary>
		public ThemeChat(string sender, Color color, byte style, ChatType chatType, string message, ThemeId themeId)
		{
			this.sender = sender;
			this.color = color;
			this.style = style;
			this.chatType = chatType;
			this.message = message;
			this.themeId = themeId;
		}

		/// <summary>
		/// SerializationInfo still fills these private setters when reading.
		/// </summary>
		public string sender { get; private set; }
		public Color color { get; private set; }
		public byte style { get; private set; }
		public ChatType chatType { get; private set; }
		public string message { get; private set; }
		public ThemeId themeId { get; private set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => sender, StringType.WIDE);
			info.AddValue(() => color);
			info.AddValue(() => style);
			info.AddValue(() => chatType);
			info.AddValue(() => message, StringType.WIDE);
			info.AddValue(() => themeId);
		}
	}
}
