// Example of the user models: the user client's callbacks, of which it prints the session's.
using System.Collections.Generic;
using Bralefen.Types;
using Bralefen.User;

/// <summary>
/// Only the four connection callbacks print, each tagged with the user name; the other interface
/// members have empty bodies, so theme, web page, stats, money, service and other-command callbacks
/// are ignored.
/// </summary>
class UserCallbacks : IUserClientCallbacks
{
	/// <summary>
	/// The name given by Login, so output shows which user's client reported.
	/// </summary>
	string m_name;

	public UserCallbacks(string name)
	{
		m_name = name;
	}

	public void OnConnected() { Program.Print(m_name, "connected"); }
	public void OnConnectFailed(ReconnectParameters parameters) { Program.Print(m_name, "connection failed"); }
	public void OnDisconnected() { Program.Print(m_name, "disconnected"); }
	public void OnAccessDenied() { Program.Print(m_name, "access denied"); }
	public void OnFoundThemes(List<ThemeInfo> themes) { }
	public void OnReplyWebPage(string url, WebPageKind kind) { }
	public void OnReplyLcEncode(string lc, WebPageKind kind, bool isWebFrame) { }
	public void OnReplyCareerStats(CareerStats status) { }
	public void OnMoneyChanged(int money) { }
	public void OnMoneyAdded(int money, int addMoney) { }
	public void OnLiveMoneyAdded(int money, int addMoney) { }
	public void OnServiceEvent(ServiceEvent serviceEvent) { }
	public void OnOtherCmd(uint protocol, string args) { }
}
