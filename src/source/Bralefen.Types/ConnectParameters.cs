using System;
using System.Net;

namespace Bralefen.Types
{
	// a value: whoever keeps a copy keeps it as it was
	public struct ConnectParameters
	{
		public string userName;
		public string password;
		public uint checkKey;
		public IPEndPoint ipEndpoint;
		public string initialGameName;
		public uint reconnectMaxTries;
		public TimeSpan reconnectDelay;
	}
}
