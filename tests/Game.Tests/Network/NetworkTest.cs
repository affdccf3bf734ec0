/*
 * Base for the network tests. Each test gets its own game server, started in the constructor and
 * stopped in Dispose, plus a user client that logs its callbacks in UserCalls and a GT1 login
 * model. Connect first runs the GT1 login to find the central status. It then connects the user
 * client with the parameters that Found builds from that status, and Step pumps both. Until
 * repeats a step until a condition holds, and fails after five seconds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Threading;
using Bralefen.Types;
using Bralefen.User;
using Bralefen.User.Detail;
using Bralefen.User.Login;
using GameSpace;
using GtLegacy;
using Xunit;

namespace Game.Tests
{
	// the stand-in server on free loopback ports, the GT1 login model and a user client that records its callbacks
	public abstract class NetworkTest : IDisposable
	{
		protected const string USER = "alice";
		/// <summary>
		/// Created with 0 and started in the constructor; l1Port is the port the GT1 login is sent
		/// to.
		/// </summary>
		protected readonly GameServer m_server = new GameServer(0);
		protected readonly UserCalls m_calls = new UserCalls();
		internal readonly UserClient m_client;
		protected readonly LoginModel m_login = new LoginModel(new LoginModelDesc { gameKind = GameDefine.GAME_ID });
		/// <summary>
		/// Set by the login's found-central-status event; Connect and Login wait for it.
		/// </summary>
		protected Gt1LoginTransceiverEventDesc m_found;
		/// <summary>
		/// Set by the access-denied and connect-failed login events.
		/// </summary>
		protected bool m_loginDenied, m_loginFailed;

		protected NetworkTest()
		{
			m_server.Start();
			m_client = new UserClient(m_calls);
			m_login.OnFoundCentralStatusEvent += desc => m_found = desc;
			m_login.OnAccessDeniedEvent += () => m_loginDenied = true;
			m_login.OnConnectFailedByGt1LoginEvent += () => m_loginFailed = true;
		}

		/// <summary>
		/// xUnit makes a new instance for each test and calls Dispose after it, so each test's
		/// server is stopped.
		/// </summary>
		public void Dispose() { m_server.Stop(); }

		protected static ConnectParameters Params(string userName, string ip, int port)
		{
			var p = new ConnectParameters();
			p.userName = userName;
			// Every user logs in with the password pw.
			p.password = "pw";
			p.ipEndpoint = new IPEndPoint(IPAddress.Parse(ip), port);
			p.initialGameName = GameDefine.GAME_NAME;
			return p;
		}

		// runs step until done, a few seconds at most
		protected static void Until(Func<bool> done, Action step)
		{
			var watch = Stopwatch.StartNew();
			while (!done())
			{
				// Checked before each step, so a done condition that never holds fails the test
				// after five seconds.
				Assert.True(watch.ElapsedMilliseconds < 5000, "timed out");
				step();
				Thread.Sleep(1);
			}
		}

		/// <summary>
		/// Pumps login and client until the named callback is in the log.
		/// </summary>
		protected void Until(string call) { Until(() => m_calls.log.Contains(call), Step); }

		protected void Step() { m_login.MainProcess(); m_client.MainProcess(); }

		// as LoginStage does: the GT1 login, then the user client with what it found
		protected void Connect(string userName)
		{
			m_login.DirectLogin(Params(userName, "127.0.0.1", m_server.l1Port));
			Until(() => null != m_found, m_login.MainProcess);
			m_client.Connect(Found());
			Until("OnConnected");
		}

		protected ConnectParameters Found()
		{
			// Connects to the central status that the login found, with the password and check key
			// it was given in place of pw.
			var p = Params(m_found.username, m_found.centralStatus.ip, m_found.centralStatus.port);
			p.password = m_found.password;
			p.checkKey = m_found.checkKey;
			return p;
		}

		/// <summary>
		/// Binds a listener to a free loopback port, reads the port and stops, giving a port where
		/// nothing listens.
		/// </summary>
		protected static int ClosedPort()
		{
			var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}
	}

	public class UserCalls : IUserClientCallbacks
	{
		/// <summary>
		/// Each entry is the callback's name followed by its arguments, and Until(string) matches
		/// it whole.
		/// </summary>
		public readonly List<string> log = new List<string>();
		public List<ThemeInfo> themes;

		public void OnConnected() { log.Add("OnConnected"); }
		public void OnConnectFailed(ReconnectParameters parameters) { log.Add("OnConnectFailed " + parameters.wantReconnect); }
		public void OnDisconnected() { log.Add("OnDisconnected"); }
		public void OnAccessDenied() { log.Add("OnAccessDenied"); }
		/// <summary>
		/// Keeps its own copy of the list passed in.
		/// </summary>
		public void OnFoundThemes(List<ThemeInfo> themes) { this.themes = new List<ThemeInfo>(themes); }
		public void OnReplyWebPage(string url, WebPageKind kind) { }
		public void OnReplyLcEncode(string lc, WebPageKind kind, bool isWebFrame) { }
		public void OnReplyCareerStats(CareerStats status) { }
		public void OnMoneyChanged(int money) { log.Add("OnMoneyChanged " + money); }
		public void OnMoneyAdded(int money, int addMoney) { log.Add("OnMoneyAdded " + money + " " + addMoney); }
		public void OnLiveMoneyAdded(int money, int addMoney) { }
		public void OnServiceEvent(ServiceEvent serviceEvent) { }
		public void OnOtherCmd(uint protocol, string args) { log.Add("OnOtherCmd " + protocol + " " + args); }
	}
}
