/*
 * Holds the keep-alive timing pair, with interval defaulting to 5 and timeout to 100; both are
 * serialized as uint, interval first.
 */
#region Using Directives

using Bralefen.Serialization;

#endregion

namespace Bralefen
{
	// ThemeKeepAlive通知タイミング設定
	public class ThemeKeepAliveSetting : Serializable
	{
		#region Constant

		public const uint DEFAULT_INTERVAL = 5;
		public const uint DEFAULT_TIMEOUT = 100;

		#endregion

		#region Public Methods

		public ThemeKeepAliveSetting()
		{
			interval = DEFAULT_INTERVAL;
			timeout = DEFAULT_TIMEOUT;
		}

		#endregion

		#region Serialization

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => interval);
			info.AddValue(() => timeout);
		}

		#endregion

		#region Properties

		public uint interval { get; private set; }
		public uint timeout { get; private set; }

		#endregion
	}
}
