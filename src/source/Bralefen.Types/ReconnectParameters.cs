/*
 * Says whether to reconnect and how long to wait before trying.
 */
using System;

namespace Bralefen.Types
{
	public class ReconnectParameters
	{
		public bool wantReconnect;
		public TimeSpan delay;
	}
}
