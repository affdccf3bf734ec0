// Stand-in for the login and base servers: one client's socket, in Transmitter's framing and byte "encryption".
using System;
using System.Net.Sockets;
using Bralefen;
using Bralefen.Common;
using GtLegacy.Protocols;

public class Connection
{
	Socket m_socket;
	GameServer m_server;
	bool m_closing;

	public Connection(GameServer server, Socket socket, Func<Connection, Command, bool> handler)
	{
		m_server = server;
		m_socket = socket;
		this.handler = handler;
		themes = new string[BaseUserProtocol.MAX_GAMES_PER_USER];
		rooms = new GameRoom[BaseUserProtocol.MAX_GAMES_PER_USER];
	}

	public Func<Connection, Command, bool> handler { get; private set; }
	public LoginPermissionData login { get; set; }
	public string[] themes { get; private set; }
	public GameRoom[] rooms { get; private set; }
	public string userName { get { return (null == login) ? null : login.userName; } }

	public void Run()
	{
		byte[] head = new byte[3];
		try
		{
			while (Receive(head))
			{
				byte[] content = new byte[head[1] | head[2] << 8];
				if (!Receive(content))
				{
					break;
				}
				for (int i = 0; i < content.Length; i++)
				{
					content[i] = (byte)(0xFF - (content[i] + 0x100 - head[0]) % 0x100);
				}
				Command command = new Command(head[0], content);
				command.ResetContentPosition();
				if (!m_closing)
				{
					m_server.Dispatch(this, command);
				}
			}
		}
		catch (Exception e)
		{
			if (!(e is SocketException || e is ObjectDisposedException))
			{
				m_server.Log(userName + ": " + e.Message);
			}
		}
		Abort();
		m_server.OnClosed(this);
	}

	bool Receive(byte[] buffer)
	{
		for (int read = 0, n; read < buffer.Length; read += n)
		{
			if (0 == (n = m_socket.Receive(buffer, read, buffer.Length - read, SocketFlags.None)))
			{
				return false;
			}
		}
		return true;
	}

	public void Send(Command command)
	{
		byte[] data = new byte[3 + command.contentLength];
		data[0] = command.type;
		data[1] = (byte)command.contentLength;
		data[2] = (byte)(command.contentLength >> 8);
		for (int i = 0; i < command.contentLength; i++)
		{
			data[3 + i] = (byte)((0xFF - command.contentData[i] + command.type) % 0x100);
		}
		try
		{
			m_socket.Send(data);
		}
		catch (Exception)
		{
		}
	}

	// after what was sent: the client reads it, sees the end and closes its side
	public void Close()
	{
		m_closing = true;
		try
		{
			m_socket.Shutdown(SocketShutdown.Send);
		}
		catch (Exception)
		{
		}
	}

	public void Abort()
	{
		m_socket.Close();
	}
}
