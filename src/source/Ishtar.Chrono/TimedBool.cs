/*
 * Start stores a deadline in Environment.TickCount64 milliseconds; the bool conversion compares
 * the clock with it, and Clear only drops the started flag.
 */
using System;

namespace Ishtar.Chrono
{
	// true once the started period has passed, until cleared
	public class TimedBool
	{
		bool m_started;
		long m_endTime;

		public void Start(TimeSpan period)
		{
			m_started = true;
			// The cast drops fractions: a period of 1.9 ms adds 1.
			m_endTime = Environment.TickCount64 + (long)period.TotalMilliseconds;
		}

		public void Clear()
		{
			m_started = false;
		}

		public static implicit operator bool(TimedBool timedBool)
		{
			return timedBool.m_started && Environment.TickCount64 >= timedBool.m_endTime;
		}
	}
}
