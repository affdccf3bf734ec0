/*
 * Routes Commands in one of two ways. They go to a connected send function, or, in local mode, to
 * a local fake-server function, and the mode is chosen once when the singleton is built.
 * SendToClientCommand rewinds a command's content position and hands it to the receive function.
 * Release clears the mode and all three functions.
 */
using Bralefen.Common;
using UnityEngine;

public class iG_cmdSender {

	static private iG_cmdSender m_Instance = new iG_cmdSender();
	public static iG_cmdSender Instance {get {return m_Instance;}}

	private bool m_bUseLocal = false;
	public bool isLocalMode { get {return m_bUseLocal;} }

	public delegate void cbFunc(Command cmd);
	private cbFunc m_recvFunc = null;
	private cbFunc m_connectSendFunc = null;
	private cbFunc m_localSendFunc = null;

	/// <summary>
	/// m_Instance is still null only while the static initializer builds the singleton, so only the
	/// singleton reads whether ClientNetwork exists. The mode is fixed at that moment, and Release
	/// later forces it to false.
	/// </summary>
	public iG_cmdSender()
	{
		if (m_Instance == null) 
		{
			m_bUseLocal = !ClientNetwork.IsInstanceExist();
		}
	}

	public void setSendFunc(cbFunc connectFunc, cbFunc localFunc = null)
	{
		m_connectSendFunc = connectFunc;
		m_localSendFunc = localFunc;
	}

	public void setSendConnectFunc(cbFunc connectFunc)
	{
		m_connectSendFunc = connectFunc;
	}

	public void setSendLocalFunc(cbFunc localFunc)
	{
		m_localSendFunc = localFunc;
	}

	public void setRecvFunc(cbFunc recvFunc)
	{
		m_recvFunc = recvFunc;
	}

	public void SendToServerCommand(Command cmd)
	{
		// In local mode with no local function set, the command is dropped without a log.
		if (m_bUseLocal) 
		{
			if (m_localSendFunc != null) {
				sendToFakeServer(cmd);
			}
		}
		else
		{
			if (m_connectSendFunc != null) {
				m_connectSendFunc(cmd);
			} else {
				DebugConsole.LogError("iG_cmdSender：請先設定送出封包的Function!");
			}
		}
	}

	public void SendToClientCommand(Command cmd)
	{
		// Without a receive function, the command is dropped silently.
		if (m_recvFunc != null) {
			sendFakeDataToClient(cmd);
		}
	}

	public void Release()
	{
		m_bUseLocal = false;
		m_recvFunc = null;
		m_connectSendFunc = null;
		m_localSendFunc = null;
	}

	// ▼ 送給local fake server
	private void sendToFakeServer(Command cmd)
	{
		m_localSendFunc (cmd);
	}

	// ▲ 側收local fake server 回來的資料
	private void sendFakeDataToClient(Command cmd)
	{
		// Rewinding lets the receiver read the command from its start, even if it was already
		// read.
		cmd.ResetContentPosition ();
		m_recvFunc (cmd);
	}
}
