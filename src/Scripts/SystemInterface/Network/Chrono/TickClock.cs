/*
 * Truncates the 64-bit tick count to uint, wrapping about every 49.7 days.
 */
using System;

namespace GtLegacy.Network.Chrono
{
	// monotonic milliseconds, wrapping
	public static class TickClock
	{
		public static uint now
		{
			get { return (uint)Environment.TickCount64; }
		}
	}
}
