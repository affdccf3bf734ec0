using System;

namespace Bralefen.User.Admin
{
	// whether a game master muted the user, or lets the user speak for a while
	public class MuteInfo
	{
		private long m_loudEndTime;

		public MuteInfo()
		{
			muteByMaster = string.Empty;
		}

		public string muteByMaster { get; set; }

		public bool isLoud
		{
			get { return Environment.TickCount64 < m_loudEndTime; }
		}

		public void SetLoud(uint milliseconds)
		{
			m_loudEndTime = Environment.TickCount64 + milliseconds;
		}
	}
}
