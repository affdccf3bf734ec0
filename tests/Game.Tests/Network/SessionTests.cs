/*
 * Tests the login flow against a test server: the login helper (m_login) finds the central server,
 * and the client (m_client) connects through it or straight to the base, then receives pushes from
 * the base. Each test either pumps a MainProcess until a condition holds or waits for a callback
 * entry, and m_calls.log records the callbacks in order.
 */
using Bralefen;
using Bralefen.Types;
using Bralefen.User.Login;
using Xunit;

namespace Game.Tests
{
	public class SessionTests : NetworkTest
	{
		[Fact]
		public void Gt1LoginFindsTheCentralServer()
		{
			// The login is only driven forward by pumping m_login.MainProcess, so m_found stays
			// null until that loop runs.
			m_login.DirectLogin(Params(USER, "127.0.0.1", m_server.l1Port));
			Until(() => null != m_found, m_login.MainProcess);

			Assert.Equal(USER, m_found.username);
			Assert.Equal("pw", m_found.password);
			Assert.NotEqual(0u, m_found.checkKey);
			Assert.Equal("127.0.0.1", m_found.centralStatus.ip);
			Assert.Equal(m_server.loginPort, m_found.centralStatus.port);
		}

		[Fact]
		public void ConnectGoesThroughTheLoginServerToTheBase()
		{
			Connect(USER);

			Assert.True(m_client.IsConnected());
			Assert.Equal(USER, m_client.userName);
			Assert.Equal(m_server.GetMoney(USER), m_client.money);
			Assert.False(m_loginFailed);	// the L1 server closing after the login is no failure
		}

		[Fact]
		public void EmptyUserNameIsDenied()
		{
			// An empty user name is refused the same way on both paths, the L1 login and the
			// client's connection to the login port.
			m_login.DirectLogin(Params(string.Empty, "127.0.0.1", m_server.l1Port));
			Until(() => m_loginDenied, m_login.MainProcess);
			Assert.Equal(AccessDenyReason.USER_NAME_IS_EMPTY, m_login.accessDeniedReason);

			m_client.Connect(Params(string.Empty, "127.0.0.1", m_server.loginPort));
			Until("OnAccessDenied");
			Assert.Equal(AccessDenyReason.USER_NAME_IS_EMPTY, m_client.accessDenyReason);
			Assert.True(m_client.IsDisconnected());
		}

		[Fact]
		public void ClosedPortFailsToConnectAndRetriesAsAsked()
		{
			int port = ClosedPort();
			m_login.DirectLogin(Params(USER, "127.0.0.1", port));
			// No pumping happens first, so the connect failure must already be reported when
			// DirectLogin returns.
			Assert.True(m_loginFailed);
			Assert.Equal(ConnectFailedReason.VERIFY_FAILED, m_login.connectFailedReason);

			var p = Params(USER, "127.0.0.1", port);
			// With one retry allowed, two failures are expected: the first logged as "True", the
			// last as "False".
			p.reconnectMaxTries = 1;
			m_client.Connect(p);
			Until(() => m_client.IsDisconnected(), m_client.MainProcess);
			Assert.Equal(new[] { "OnConnectFailed True", "OnConnectFailed False" }, m_calls.log);
		}

		[Fact]
		public void DirectLoginToBaseSkipsTheLoginServer()
		{
			m_login.DirectLoginToBase(Params(USER, "127.0.0.1", m_server.basePort));
			// The flag is set before Connect, so the client uses the base address from Found() as
			// it is.
			m_client.DirectlyConnectToBase = true;
			m_client.Connect(Found());
			Until("OnConnected");
			Assert.Equal(USER, m_client.userName);
		}

		[Fact]
		public void FailedBaseConnectionIsDeniedAndEnds()
		{
			m_client.DirectlyConnectToBase = true;
			m_client.Connect(Params(USER, "127.0.0.1", ClosedPort()));
			Until("OnDisconnected");
			// A failed direct base connection ends in this order: one failure, a NO_BASE denial,
			// then the disconnect.
			Assert.Equal(new[] { "OnConnectFailed False", "OnAccessDenied", "OnDisconnected" }, m_calls.log);
			Assert.Equal(AccessDenyReason.NO_BASE, m_client.accessDenyReason);
		}

		[Fact]
		public void MoneyPushesReachTheClient()
		{
			Connect(USER);
			Assert.True(m_server.Operate("money alice 500"));
			Until("OnMoneyChanged 500");
			Assert.Equal(500, m_client.money);

			// The add builds on the earlier set value: 500 plus 25 gives 525, and the client's and
			// server's totals must match.
			Assert.True(m_server.Operate("add alice 25"));
			Until("OnMoneyAdded 525 25");
			Assert.Equal(525, m_client.money);
			Assert.Equal(525, m_server.GetMoney(USER));
		}

		[Fact]
		public void TickerReachesOnOtherCmd()
		{
			Connect(USER);
			Assert.True(m_server.Operate("ticker alice 3 7 hello there"));
			// The ticker's arguments arrive joined by ";;", after the command's byte value.
			Until("OnOtherCmd " + (byte)BaseToUserCommandType.BROADCAST_GAME_TICKER + " 3;;7;;hello there");
		}

		[Fact]
		public void DisconnectLogsOut()
		{
			Connect(USER);
			m_client.Disconnect();
			Until("OnDisconnected");
			Assert.True(m_client.IsDisconnected());
			Assert.Equal(UserDisconnectReason.USER_SHUTDOWN, m_client.disconnectReason);
		}
	}
}
