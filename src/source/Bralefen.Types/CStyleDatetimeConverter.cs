/*
 * Converts between C-style whole seconds and DateTime values.
 */
using System;

namespace Bralefen.Types
{
	// C time_t seconds since 1970 UTC
	public static class CStyleDatetimeConverter
	{
		static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static DateTime ConvertCStyleTicksToCShapDatetime(int ticks)
		{
			// Example: 86400 gives midnight on 2 January 1970 UTC, returned as local time.
			return EPOCH.AddSeconds(ticks).ToLocalTime();
		}

		public static int ConvertCShapDatetimeToCStyleTicks(DateTime time)
		{
			// ToUniversalTime treats an Unspecified time as local; the cast drops fractional
			// seconds.
			return (int)(time.ToUniversalTime() - EPOCH).TotalSeconds;
		}
	}
}
