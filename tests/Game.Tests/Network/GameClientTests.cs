using System.Collections.Concurrent;
using System.Collections.Generic;
using Bralefen.Common;
using Bralefen.User;
using GameSpace;
using Xunit;

namespace Game.Tests
{
	public class GameClientTests : NetworkTest
	{
		class GameCalls : IGameClientCallbacks
		{
			public readonly List<string> log = new List<string>();
			public readonly List<Command> commands = new List<Command>();

			public IGameClient GetInterface() { return null; }
			public void OnInit(IUserClient userClient, string sGameName) { }
			public void OnUpdate() { }
			public void Join(string themeName) { }
			public void Leave() { }
			public void SendCommand(Command command) { }
			public void OnJoined() { log.Add("OnJoined"); }
			public void OnJoinFailed() { log.Add("OnJoinFailed"); }
			public void OnLeft() { log.Add("OnLeft"); }
			public void OnCommand(Command command) { commands.Add(command); }
			public void GetNetData(Command command) { }
			public void OnMoneyChanged(int money) { }
			public void OnMoneyAdded(int money, int addMoney) { }
			public void OnLiveMoneyAdded(int money, int addMoney) { }
			public string GetGameName() { return "Dolphin"; }
			public void OnReconnectNotify() { }
		}

		readonly GameCalls m_game = new GameCalls();

		static Command Bet()
		{
			var command = new Command(9);
			command.WriteInt32(42);
			return command;
		}

		[Fact]
		public void GameClientJoinsTalksAndLeaves()
		{
			var atServer = new ConcurrentQueue<Command>();
			m_server.OnGameCommand += (user, gameIndex, command) => atServer.Enqueue(command);
			Connect(USER);
			IGameClient game = m_client.CreateGameClient(m_game);
			m_client.FindThemes("Dolphin");
			Until(() => null != m_calls.themes, Step);
			Assert.Equal("Dolphin_1", m_calls.themes[0].themeName);

			game.Join(m_calls.themes[0].themeName, GameDefine.RELEASE_VERSION);
			Until(() => m_game.log.Contains("OnJoined"), Step);
			game.SendCommand(Bet());
			Until(() => 0 < m_game.commands.Count, Step);
			Command sent;
			Assert.True(atServer.TryDequeue(out sent));
			Assert.Equal(9, sent.type);
			Assert.Equal(42, sent.ReadInt32());
			Assert.Equal(9, m_game.commands[0].type);
			Assert.Equal(42, m_game.commands[0].ReadInt32());

			game.Leave();
			Until(() => m_game.log.Contains("OnLeft"), Step);
			Assert.Equal(LeaveGameReason.USER_REQUEST, game.leaveReason);
		}

		[Fact]
		public void JoiningAnUnknownThemeFails()
		{
			Connect(USER);
			m_client.CreateGameClient(m_game).Join("NoSuchTheme", GameDefine.RELEASE_VERSION);
			Until(() => m_game.log.Contains("OnJoinFailed"), Step);
		}
	}
}
