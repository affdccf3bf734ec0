/*
 * Joins a game through the user client's game client against the local server. It checks the join,
 * one spin and the leave, plus a join to an unknown theme. GameCalls records the join, join-failed
 * and leave callbacks and every game command; its other members do nothing.
 */
using System.Collections.Generic;
using Bralefen.Common;
using Bralefen.Types;
using Bralefen.User;
using GameSpace;
using Xunit;

namespace Game.Tests
{
	public class GameClientTests : NetworkTest
	{
		/// <summary>
		/// Gives the game client the name Dolphin and records what the server sends.
		/// </summary>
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

		[Fact]
		public void GameClientJoinsPlaysAndLeaves()
		{
			Connect(USER);
			IGameClient game = m_client.CreateGameClient(m_game);
			// FindThemes answers through the user callbacks, so the test waits on m_calls.themes.
			m_client.FindThemes("IG_Dolphin");
			Until(() => null != m_calls.themes, Step);
			Assert.Equal(new ThemeId(3206), m_calls.themes[0].themeId);

			// After joining, the first command is the join-complete reply.
			game.Join(m_calls.themes[0].themeName, GameDefine.RELEASE_VERSION);
			Until(() => m_game.log.Contains("OnJoined") && 0 < m_game.commands.Count, Step);
			Assert.Equal(Dolphin_Protocol.DOLPHIN_G2U_JOIN_LOBBY_COMPLETE, m_game.commands[0].type);
			// A spin request of two ints, 90 and 9. The money then drops by 90, and the second
			// command is the spin reply.
			var spin = new Command((byte)Dolphin_Protocol.DOLPHIN_U2G_SPIN_REQ);
			spin.WriteInt32(90);
			spin.WriteInt32(9);
			game.SendCommand(spin);
			Until(() => 1 < m_game.commands.Count && GameServer.DEFAULT_MONEY - 90 == m_client.money, Step);
			Assert.Equal(Dolphin_Protocol.DOLPHIN_G2U_SPIN_ACK, m_game.commands[1].type);

			// Leaving on request gives USER_REQUEST as the reason.
			game.Leave();
			Until(() => m_game.log.Contains("OnLeft"), Step);
			Assert.Equal(LeaveGameReason.USER_REQUEST, game.leaveReason);
		}

		[Fact]
		public void JoiningAnUnknownThemeFails()
		{
			Connect(USER);
			// No theme is looked up first; the name alone is refused with OnJoinFailed.
			m_client.CreateGameClient(m_game).Join("NoSuchTheme", GameDefine.RELEASE_VERSION);
			Until(() => m_game.log.Contains("OnJoinFailed"), Step);
		}
	}
}
