/*
 * Represents one game theme joined through the user client. Join or JoinByIp asks the user client
 * to join, and OnJoinedGame stores the permit's index, id and name and marks the theme joined.
 * MainProcess sends keep-alives to the base server at the user client's interval. Commands and
 * leave events are passed on to the game's callbacks. Every callback runs through Call, so an
 * exception from game code goes to the exception handler or to the tracer instead of propagating.
 */
using System;
using System.Net;
using Bralefen.Common;
using Bralefen.Types;
using Bralefen.User.Ranking;
using Ishtar;

namespace Bralefen.User.Detail
{
	// one game theme the user joins through the base server
	internal class GameClient : IGameClient
	{
		private UserClient m_userClient;
		private IGameClientCallbacks m_callbacks;
		private ExceptionHandler m_exceptionHandler;
		private bool m_joined;
		private bool m_expelling;
		private long m_keepAliveSentTime;

		public GameClient(UserClient userClient, IGameClientCallbacks callbacks)
		{
			m_userClient = userClient;
			m_callbacks = callbacks;
			themeName = string.Empty;
			// uint.MaxValue marks that there is no game index until a join succeeds.
			gameIndex = uint.MaxValue;
			themeId = ThemeId.INVALID;
			leaveReason = LeaveGameReason.UNLEFT;
			expelReason = LeaveGameReason.UNDEF;
			chatroomModel = new ChatroomModel();
			rankingModel = new RankingModel(userClient, this);
		}

		public string themeName { get; private set; }
		public uint gameIndex { get; private set; }
		public ThemeId themeId { get; private set; }
		public GameId gameId { get; private set; }
		public LeaveGameReason leaveReason { get; private set; }
		public LeaveGameReason expelReason { get; private set; }
		public ChatroomModel chatroomModel { get; private set; }
		public RankingModel rankingModel { get; private set; }

		public void Join(string themeName, ReleaseVersion version)
		{
			this.themeName = themeName;
			m_userClient.JoinGame(this, version);
		}

		public void JoinByIp(IPEndPoint ipEndpoint, ReleaseVersion version)
		{
			m_userClient.JoinGameByIp(this, version, ipEndpoint);
		}

		public void Leave()
		{
			m_userClient.LeaveGame(this, LeaveGameReason.USER_REQUEST);
		}

		public void SendCommand(Command command)
		{
			// Commands are sent by gameIndex, so before a successful join they target
			// uint.MaxValue.
			m_userClient.SendCommandToGame(gameIndex, command);
		}

		public void SetExceptionHandler(ExceptionHandler handler)
		{
			m_exceptionHandler = handler;
		}

		// the game server tells the user to leave
		public void Expel(LeaveGameReason reason)
		{
			// No member clears this flag, so IsExpelling stays true from now on.
			m_expelling = true;
			expelReason = reason;
			m_userClient.LeaveGame(this, reason);
		}

		public bool IsExpelling()
		{
			return m_expelling;
		}

		public bool IsJoined()
		{
			return m_joined;
		}

		public bool IsKeepAliveTimeout()
		{
			// The timeout is in seconds: with a value of 30 this turns true once more than 30000
			// ms have passed since the last send.
			return Environment.TickCount64 - m_keepAliveSentTime > m_userClient.GetThemeKeepAliveTimeout() * 1000L;
		}

		public void MainProcess()
		{
			// With a 10 s interval, a send at 5000 ms is followed by the next one at 15000 ms or
			// later.
			if (Environment.TickCount64 - m_keepAliveSentTime >= m_userClient.GetThemeKeepAliveSendInterval() * 1000L)
			{
				m_keepAliveSentTime = Environment.TickCount64;
				m_userClient.SendThemeKeepAliveToBase(themeName, gameIndex);
			}
		}

		public void OnJoinedGame(PermitJoinGameContent permit)
		{
			if (UserJoinGameResult.SUCCESS != permit.result)
			{
				// On failure nothing is stored and the joined flag stays false.
				Call(m_callbacks.OnJoinFailed);
				return;
			}
			gameIndex = permit.gameIndex;
			themeId = permit.themeId;
			themeName = permit.themeName;
			m_joined = true;
			// Starting the keep-alive clock at the join delays the first keep-alive by a full
			// interval.
			m_keepAliveSentTime = Environment.TickCount64;
			Call(m_callbacks.OnJoined);
		}

		public void OnCommand(Command command)
		{
			Call(() => m_callbacks.OnCommand(command));
		}

		public void OnLeftGame(LeaveGameReason reason)
		{
			m_joined = false;
			leaveReason = reason;
			Call(m_callbacks.OnLeft);
		}

		public void OnUserDisconnecting()
		{
			leaveReason = LeaveGameReason.USER_DISCONNECT;
		}

		private void Call(Action callback)
		{
			try
			{
				callback();
			}
			catch (Exception e)
			{
				if (null != m_exceptionHandler)
				{
					m_exceptionHandler(e);
				}
				else
				{
					Tracer.WriteError(e.Message);
				}
			}
		}
	}
}
