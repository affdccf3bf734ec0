// Stand-in for the games' servers: a room plays a joined game's server plainly for one user, one class a game.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using Bralefen.Common;
using Bralefen;
using Bralefen.User.Transceiver;

public abstract class GameRoom
{
	GameServer m_server;
	Connection m_user;
	uint m_gameIndex;

	// the game name the client finds its themes by, and the theme id it joins
	public abstract string gameName { get; }
	public abstract uint themeId { get; }

	// what the game server sends once the user has joined, and its answer to each game command
	public abstract void OnJoin();
	public abstract void OnCommand(Command command);

	// an operator line's value for the room's next round (e.g. where the next spin leads); false where the game takes none
	public virtual bool Next(int value) { return false; }

	protected string userName { get { return m_user.userName; } }
	// false once the user has left the game (a room's timer stops then)
	protected bool joined { get { return Array.IndexOf(m_user.rooms, this) >= 0; } }
	protected int money { get { return m_server.GetMoney(userName); } }

	protected void Send(Command command)
	{
		m_user.Send(RedirectCommand.OutputRedirectCommand((byte)BaseToUserCommandType.REDIRECT_FROM_GAME, m_gameIndex, command));
	}

	// the base pushes the new credit to the user, as it does for a game's charge and pay
	protected void AddMoney(int amount)
	{
		m_server.AddMoney(userName, amount);
	}

	protected void Log(string text)
	{
		m_server.Log(gameName + ": " + text);
	}

	// a game command of Int32 values, as the slot games' answers are
	protected static Command Reply(int type, params int[] values)
	{
		Command reply = new Command((byte)type);
		foreach (int value in values)
		{
			reply.WriteInt32(value);
		}
		return reply;
	}

	// hands a command to the game's own offline server and returns what it answers through iG_cmdSender
	protected static List<Command> AskLocalServer(Action ask)
	{
		FieldInfo recv = typeof(iG_cmdSender).GetField("m_recvFunc", BindingFlags.NonPublic | BindingFlags.Instance);
		object client = recv.GetValue(iG_cmdSender.Instance);
		List<Command> replies = new List<Command>();
		iG_cmdSender.Instance.setRecvFunc(replies.Add);
		try
		{
			ask();
		}
		finally
		{
			recv.SetValue(iG_cmdSender.Instance, client);
		}
		return replies;
	}

	static readonly List<Type> s_rooms = typeof(GameRoom).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(GameRoom))).ToList();

	// the room of the game whose themes are named after it, or null when this server has none
	public static GameRoom Create(string themeName)
	{
		foreach (Type type in s_rooms)
		{
			GameRoom room = (GameRoom)Activator.CreateInstance(type);
			if (themeName.StartsWith(room.gameName + "_"))
			{
				return room;
			}
		}
		return null;
	}

	internal void Join(GameServer server, Connection user, uint gameIndex)
	{
		m_server = server;
		m_user = user;
		m_gameIndex = gameIndex;
		OnJoin();
	}
}
