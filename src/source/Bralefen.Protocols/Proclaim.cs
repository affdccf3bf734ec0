/*
 * A proclamation carrying a scope, a scope parameter, and sender and message as wide strings.
 * ThemeChat's Proclaim constructor copies only sender and message.
 */
using Bralefen.Serialization;

namespace Bralefen.Protocols
{
	public class Proclaim : Serializable
	{
		public Proclaim()
		{
			sender = string.Empty;
			message = string.Empty;
		}

		public ProclaimScope scope { get; set; }
		public uint scopeParameter { get; set; }
		public string sender { get; set; }
		public string message { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => scope);
			info.AddValue(() => scopeParameter);
			info.AddValue(() => sender, StringType.WIDE);
			info.AddValue(() => message, StringType.WIDE);
		}
	}
}
