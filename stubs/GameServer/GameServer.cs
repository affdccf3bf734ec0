// Stand-in for the login and base servers: the GT1 L1 login server, the Bralefen login server and the base server on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Bralefen;
using Bralefen.Common;
using Bralefen.Protocols;
using Bralefen.Serialization;
using Bralefen.Types;
using Bralefen.User.Transceiver;
using GtLegacy;
using GtLegacy.Network;
using GtLegacy.Protocols;

public class GameServer
{
	public const int DEFAULT_L1_PORT = 9300;
	public const int DEFAULT_MONEY = 100000;
	public const string USAGE = "usage: money <user> <balance> | add <user> <amount> | ticker <user> <gameId> <msgId> <text> | next <user> <value> (the joined game's next round)";
	const string HOST = "127.0.0.1";
	const string CENTRAL_NAME = "GameTower2";
	const byte REQUEST_TRANSFER_COMMAND = 17;	// LoginTransceiver's

	int m_wantedL1Port;
	Socket m_l1, m_login, m_base;
	uint m_lastCheckKey = 1000;
	object m_lock = new object();
	List<Connection> m_connections = new List<Connection>();
	Dictionary<string, int> m_money = new Dictionary<string, int>();
	Dictionary<string, uint> m_accounts = new Dictionary<string, uint>();
	Dictionary<string, Connection> m_users = new Dictionary<string, Connection>();
	Dictionary<string, Connection> m_transfers = new Dictionary<string, Connection>();
	Dictionary<string, uint> m_themes = new Dictionary<string, uint>();
	UserModels m_userModels = new UserModels();

	public GameServer(int l1Port)
	{
		m_wantedL1Port = l1Port;
	}

	public int l1Port { get { return ((IPEndPoint)m_l1.LocalEndPoint).Port; } }
	public int loginPort { get { return ((IPEndPoint)m_login.LocalEndPoint).Port; } }
	public int basePort { get { return ((IPEndPoint)m_base.LocalEndPoint).Port; } }

	public void Start()
	{
		m_l1 = Listen(m_wantedL1Port, OnL1Command);
		m_login = Listen(0, OnLoginCommand);
		m_base = Listen(0, OnBaseCommand);
	}

	public void Stop()
	{
		m_l1.Close();
		m_login.Close();
		m_base.Close();
		lock (m_lock)
		{
			m_connections.ForEach(c => c.Abort());
		}
	}

	public int GetMoney(string userName)
	{
		lock (m_lock)
		{
			return m_money.ContainsKey(userName) ? m_money[userName] : DEFAULT_MONEY;
		}
	}

	public bool Push(string userName, Command command)
	{
		lock (m_lock)
		{
			Connection c;
			if (!m_users.TryGetValue(userName, out c))
			{
				Log(userName + " is not logged in");
				return false;
			}
			c.Send(command);
			return true;
		}
	}

	// a game's charge or pay: the base pushes the new credit
	internal void AddMoney(string userName, int amount)
	{
		m_money[userName] = GetMoney(userName) + amount;
		Push(userName, new Command((byte)BaseToUserCommandType.NOTIFY_MONEY_CHANGED, m_money[userName]));
	}

	// an operator line (USAGE); true once pushed to the logged-in user
	public bool Operate(string line)
	{
		string[] words = line.Split(new char[] { ' ' }, 5, StringSplitOptions.RemoveEmptyEntries);
		int value, msgId = 0;
		if (3 > words.Length || !int.TryParse(words[2], out value) || ("ticker" == words[0] && (4 > words.Length || !int.TryParse(words[3], out msgId))))
		{
			Log(USAGE);
			return false;
		}
		string user = words[1];
		lock (m_lock)
		{
			if (!m_users.ContainsKey(user))
			{
				Log(user + " is not logged in");
				return false;
			}
			Command command;
			switch (words[0])
			{
			case "money":
				m_money[user] = value;
				command = new Command((byte)BaseToUserCommandType.NOTIFY_MONEY_CHANGED, value);
				break;
			case "add":
				m_money[user] += value;
				command = new Command((byte)BaseToUserCommandType.NOTIFY_Add_MONEY_CHANGED);
				command.WriteUint32((uint)m_money[user]);
				command.WriteInt32(value);
				break;
			case "next":
				return Array.Exists(m_users[user].rooms, r => null != r && r.Next(value));
			case "ticker":
				command = new Command((byte)BaseToUserCommandType.BROADCAST_GAME_TICKER);
				command.WriteInt32(value);
				command.WriteInt32(msgId);
				command.WriteString((4 < words.Length) ? words[4] : string.Empty, StringType.WIDE);
				break;
			default:
				Log(USAGE);
				return false;
			}
			return Push(user, command);
		}
	}

	internal void Log(string text)
	{
		Console.WriteLine("GameServer: " + text);
	}

	Socket Listen(int port, Func<Connection, Command, bool> handler)
	{
		Socket listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		listener.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
		listener.Bind(new IPEndPoint(IPAddress.Loopback, port));
		listener.Listen(16);
		Thread thread = new Thread(() => Accept(listener, handler));
		thread.IsBackground = true;
		thread.Start();
		return listener;
	}

	void Accept(Socket listener, Func<Connection, Command, bool> handler)
	{
		try
		{
			while (true)
			{
				Connection c = new Connection(this, listener.Accept(), handler);
				lock (m_lock)
				{
					m_connections.Add(c);
				}
				Thread thread = new Thread(c.Run);
				thread.IsBackground = true;
				thread.Start();
			}
		}
		catch (Exception)
		{	// Stop closed the listener
		}
	}

	internal void OnClosed(Connection c)
	{
		lock (m_lock)
		{
			m_connections.Remove(c);
			if (null != c.userName && m_users.ContainsKey(c.userName) && c == m_users[c.userName])
			{
				m_users.Remove(c.userName);
				m_userModels.OnLogout(c);
			}
		}
	}

	// Transmitter's keep-alive and its VERIFY handshake, then the server's own commands
	internal void Dispatch(Connection c, Command command)
	{
		lock (m_lock)
		{
			if ((byte)PROTOCOL_CLIENT.ALIVE == command.type)
			{
				c.Send(new Command((byte)PROTOCOL_SERVER.ALIVE, command.ReadUint32()));
			}
			else if (null == c.login)
			{
				Verify(c, command);
			}
			else if (!c.handler(c, command) && (byte)PROTOCOL_CLIENT.NEXT_LOGIN != command.type)
			{
				Log(string.Format("{0}: unhandled command {1}", c.userName, command.type));
			}
		}
	}

	void Verify(Connection c, Command command)
	{
		if ((byte)PROTOCOL_SERVER.VERIFY != command.type)
		{
			c.Close();
			return;
		}
		LoginPermissionData data = command.ReadObject<LoginPermissionData>();
		bool empty = string.IsNullOrEmpty(data.userName);
		data.permission = (byte)(empty ? PERMISSION_TYPE.USER_NSME_IS_EMPTY : PERMISSION_TYPE.OK);
		if (0 == data.checkkey)
		{
			data.checkkey = ++m_lastCheckKey;
		}
		c.Send(new Command((byte)PROTOCOL_SERVER.VERIFY, data));
		if (!empty)
		{
			c.login = data;
		}
	}

	bool OnL1Command(Connection c, Command command)
	{
		if ((byte)PROTOCOL_CLIENT.NEXT_LOGIN == command.type)
		{
			CentralServerStatus status = new CentralServerStatus();
			status.name = CENTRAL_NAME;
			status.ip = HOST;
			status.port = loginPort;
			c.Send(new Command((byte)Gt1LoginProtocol.L2C_SERVER_STATUS, status));
			PaymentStatus payment = new PaymentStatus();
			payment.usufruct = (byte)UsuFructState.UFS_FREE;
			c.Send(new Command((byte)Gt1LoginProtocol.L2C_PAYMENT_TYPE, payment));
		}
		else if ((byte)Gt1LoginProtocol.C2L_HSENCODE == command.type)
		{
			c.Send(new Command((byte)Gt1LoginProtocol.L2C_CONNECTION_TRANSFER_ACK, c.login));
		}
		else if ((byte)Gt1LoginProtocol.C2L_CONNECTION_TRANSFER_PERMITTED == command.type)
		{
			c.Close();
		}
		else
		{
			return false;
		}
		return true;
	}

	bool OnLoginCommand(Connection c, Command command)
	{
		if (REQUEST_TRANSFER_COMMAND != command.type)
		{
			return false;
		}
		RequestTransferContent request = command.ReadObject<RequestTransferContent>();
		PermitTransferContent permit = new PermitTransferContent();
		permit.baseAddress = HOST;
		permit.basePort = (uint)basePort;
		c.Send(new Command((byte)LoginToUserCommandType.PERMIT_TRANSFER, permit));
		m_transfers[c.userName] = c;
		Log(c.userName + " transfers to the base for " + request.gameName);
		return true;
	}

	bool OnBaseCommand(Connection c, Command command)
	{
		byte type = command.type;
		if ((byte)BaseType.USER_REGISTER == type)
		{
			Register(c, command.ReadObject<GameProfile>());
		}
		else if ((byte)BaseType.USER_FIND_GAME_THEMES == type)
		{
			string gameName = command.ReadString(StringType.NARROW);
			List<ThemeInfo> themes = new List<ThemeInfo>();
			if (0 < gameName.Length)
			{
				themes.Add(Theme(gameName + "_1"));
			}
			new SequenceCommandSender<ThemeInfo, EmptyType>(c.Send, (byte)BaseToUserCommandType.RETURN_GAME_THEMES).Send(themes);
		}
		else if ((byte)BaseType.USER_REQUEST_JOIN_GAME == type)
		{
			Join(c, command.ReadObject<RequestJoinGame>().themeName);
		}
		else if ((byte)BaseType.USER_REQUEST_JOIN_GAME_BY_IP == type)
		{
			Join(c, Theme(command.ReadObject<RequestJoinGameByIp>().ipAddressAndPort).themeName);
		}
		else if ((byte)BaseType.USER_REQUEST_LEAVE_GAME == type)
		{
			uint gameIndex = command.ReadObject<RequestLeaveGame>().gameIndex;
			PermitLeaveGameContent permit = new PermitLeaveGameContent();
			permit.rejected = !IsJoined(c, gameIndex);
			permit.gameIndex = gameIndex;
			if (!permit.rejected)
			{
				c.themes[gameIndex] = null;
				c.rooms[gameIndex] = null;
			}
			Command reply = new Command((byte)BaseToUserCommandType.PERMIT_LEAVE_GAME, permit);
			reply.WriteObject(NoRefill());
			c.Send(reply);
		}
		else if ((byte)UserToBaseCommandType.REDIRECT_TO_GAME == type)
		{
			RedirectContent content = RedirectCommand.InputRedirectCommand(command.contentData);
			if (!IsJoined(c, content.someIndex))
			{
				return false;
			}
			GameRoom room = c.rooms[content.someIndex];
			if (null == room)
			{
				Log(string.Format("{0}: no game server plays {1}", c.userName, c.themes[content.someIndex]));
			}
			else
			{
				room.OnCommand(content.packageCommand);
			}
		}
		else if ((byte)BaseType.USER_LOGOUT == type)
		{
			Log(c.userName + " logs out");
			c.Close();
		}
		else
		{
			return (byte)MessageToBaseType.USER_KEEPALIVE == type || m_userModels.OnCommand(c, command);
		}
		return true;
	}

	void Register(Connection c, GameProfile profile)
	{
		string name = c.userName;
		if (!m_money.ContainsKey(name))
		{
			m_money[name] = DEFAULT_MONEY;
			m_accounts[name] = (uint)m_accounts.Count + 1;
		}
		m_users[name] = c;
		Command info = new Command((byte)BaseToUserCommandType.USER_INFO);
		info.WriteString(name, StringType.NARROW);	// UserProfile: userName, nickname, accountId
		info.WriteString(name, StringType.WIDE);
		info.WriteObject(new AccountId(m_accounts[name]));
		UserCredit credit = new UserCredit();
		credit.money = m_money[name];
		info.WriteObject(credit);
		info.WriteObject(new UserStatus());
		info.WriteObject(NoRefill());
		c.Send(info);
		m_userModels.OnLogin(c, new AccountId(m_accounts[name]));
		Log(string.Format("{0} registers from {1}, money {2}", name, profile.name, credit.money));

		Connection login;
		if (m_transfers.TryGetValue(name, out login))
		{
			m_transfers.Remove(name);
			login.Send(new Command((byte)LoginToUserCommandType.COMPLETE_TRANSFER));
			login.Close();
		}
	}

	// PERMIT_JOIN_GAME: PermitJoinGameContent's result, gameIndex, themeId, themeName, themeTitle
	void Join(Connection c, string themeName)
	{
		uint themeId = 0;
		int index = Array.IndexOf(c.themes, null);
		bool permitted = 0 <= index && m_themes.TryGetValue(themeName, out themeId);
		Command permit = new Command((byte)BaseToUserCommandType.PERMIT_JOIN_GAME);
		permit.WriteObject(permitted ? UserJoinGameResult.SUCCESS : UserJoinGameResult.UNDEF);
		permit.WriteUint32(permitted ? (uint)index : uint.MaxValue);
		permit.WriteObject(new ThemeId(themeId));
		permit.WriteString(themeName, StringType.NARROW);
		permit.WriteString(themeName, StringType.WIDE);
		c.Send(permit);
		Log(string.Format("{0} joins {1}: {2}", c.userName, themeName, permitted ? index.ToString() : "refused"));
		if (permitted)
		{
			c.themes[index] = themeName;
			c.rooms[index] = GameRoom.Create(themeName);
			if (null != c.rooms[index])
			{
				c.rooms[index].Join(this, c, (uint)index);
			}
		}
	}

	ThemeInfo Theme(string themeName)
	{
		uint themeId;
		if (!m_themes.TryGetValue(themeName, out themeId))
		{
			GameRoom room = GameRoom.Create(themeName);
			m_themes[themeName] = themeId = (null != room) ? room.themeId : (uint)m_themes.Count + 1;
		}
		Command layout = new Command();
		layout.WriteObject(new ThemeId(themeId));
		layout.WriteString(themeName, StringType.NARROW);
		layout.ResetContentPosition();
		return layout.ReadObject<ThemeInfo>();
	}

	static bool IsJoined(Connection c, uint gameIndex)
	{
		return gameIndex < c.themes.Length && null != c.themes[gameIndex];
	}

	static DailyRefillResult NoRefill()
	{
		DailyRefillResult refill = new DailyRefillResult();
		refill.refilledAmount = -1;
		return refill;
	}
}
