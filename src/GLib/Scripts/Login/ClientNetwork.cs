/*
 * Keeps one persistent component that owns the user's session. DoLogin creates a UserClient that
 * reports back to this object, and Update pumps that client and the registered game client every
 * frame. The callbacks pass money changes and commands on to GameEngine and to the active game.
 * Logout, disconnect and a return to the lobby drop the game client. Login failures, access
 * denials and disconnects other than a user shutdown show a critical message whose confirm button
 * returns to the login scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Bralefen.Types;
using Bralefen.User;
using Bralefen.User.Detail;

// the user's session with the base server: logs in, runs the user client and the game client every frame
public class ClientNetwork : MonoBehaviour, IUserClientCallbacks
{
	public const string LOGIN_SCENE = "Login";
	public const string LOBBY_SCENE = "Lobby";

	private static ClientNetwork m_Instance = null;

	public IUserClient m_userClient = null;
	private UserClient m_client = null;
	private IGameClientCallbacks m_gameClient = null;
	private uint m_uiThemeId;

	public bool preLoginFailed = false;
	public int reLoginCount = 0;
	public int MAX_RECONNECT_TIMES = 5;
	public int m_iDoReconnect = 0;
	public bool m_bCheckNetwork = false;

	/// <summary>
	/// Created on first access as a new GameObject that survives scene loads, so every caller
	/// shares one instance.
	/// </summary>
	public static ClientNetwork Instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject go = new GameObject("ClientNetwork");
				DontDestroyOnLoad(go);
				m_Instance = go.AddComponent<ClientNetwork>();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// Lets callers check for the instance without the getter's side effect of creating it.
	/// </summary>
	public static bool IsInstanceExist()
	{
		return m_Instance != null;
	}

	void Update()
	{
		if (m_client != null)
		{
			m_client.MainProcess();
		}
		if (m_gameClient != null)
		{
			m_gameClient.OnUpdate();
		}
	}

	public void DoLogin(ConnectParameters param, bool bDirectlyConnectToBase)
	{
		DebugConsole.Log("ClientNetwork.DoLogin: " + param.userName + ", " + param.ipEndpoint);
		// Each login makes a fresh UserClient, and m_userClient exposes that same object through
		// the interface.
		m_client = new UserClient(this);
		m_client.DirectlyConnectToBase = bDirectlyConnectToBase;
		m_userClient = m_client;
		m_client.Connect(param);
	}

	public void DoLogout()
	{
		// Dropping the game client stops Update from calling it.
		m_gameClient = null;
		if (m_client != null)
		{
			m_client.Disconnect();
		}
	}

	public void OnReturnLogin()
	{
		DoLogout();
		Application.LoadLevel(LOGIN_SCENE);
	}

	// the game has left already (its home button) or been left (the game server's shutdown)
	public void OnReturnSelectGame()
	{
		m_gameClient = null;
		Application.LoadLevel(LOBBY_SCENE);
	}

	public void RegistGameClient(IGameClientCallbacks client, int themeId, string gameName)
	{
		// Stores the theme id for OnFoundThemes to match later, then hands the game the user
		// client, which is still null if DoLogin has not run.
		m_gameClient = client;
		m_uiThemeId = (uint)themeId;
		client.OnInit(m_userClient, gameName);
	}

	private void ShowError(uint code)
	{
		TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg(code), OnReturnLogin);
	}

	public void OnConnected()
	{
		DebugConsole.Log("ClientNetwork.OnConnected: " + m_client.userName);
		preLoginFailed = false;
		GameEngine.Instance().OnConnected();
		// Loading the lobby here triggers OnLevelWasLoaded, which then shows the user panel.
		Application.LoadLevel(LOBBY_SCENE);
	}

	void OnLevelWasLoaded(int level)
	{
		// Shows the user panel only on lobby loads made while a user client exists.
		if (Application.loadedLevelName == LOBBY_SCENE && m_client != null)
		{
			GameEngine.Instance().showUserPanel();
		}
	}

	public void OnConnectFailed(ReconnectParameters parameters)
	{
		// When a reconnect is wanted, no message is shown.
		if (!parameters.wantReconnect)
		{
			ShowError(lannelio.GameErrorCode.LOGINFAILED_LOGIN_FAILED);
		}
	}

	public void OnDisconnected()
	{
		// The reason is read before m_client is cleared below.
		UserDisconnectReason reason = m_client.disconnectReason;
		DebugConsole.Log("ClientNetwork.OnDisconnected: " + reason);
		m_client = null;
		m_userClient = null;
		m_gameClient = null;
		if (reason != UserDisconnectReason.USER_SHUTDOWN)
		{
			// Reasons other than shutdown map to codes offset by 200, so a reason value of 3 gives
			// code 203.
			ShowError(200u + (uint)reason);
		}
	}

	public void OnAccessDenied()
	{
		DebugConsole.Log("ClientNetwork.OnAccessDenied: " + m_client.accessDenyReason);
		ShowError((uint)m_client.accessDenyReason);
	}

	public void OnFoundThemes(List<ThemeInfo> themes)
	{
		foreach (ThemeInfo theme in themes)
		{
			// Joins only the first theme whose id equals the registered one. With no registered
			// game nothing is joined and the warning is logged.
			if (m_gameClient != null && theme.themeId == new ThemeId(m_uiThemeId))
			{
				m_gameClient.Join(theme.themeName);
				return;
			}
		}
		DebugConsole.LogWarning("ClientNetwork.OnFoundThemes: no theme " + m_uiThemeId);
	}

	public void OnReplyWebPage(string url, WebPageKind kind)
	{
	}

	public void OnReplyLcEncode(string lc, WebPageKind kind, bool isWebFrame)
	{
	}

	public void OnReplyCareerStats(CareerStats status)
	{
	}

	public void OnMoneyChanged(int money)
	{
		// GameEngine always gets the update, and the active game gets it only when one is
		// registered.
		GameEngine.Instance().OnMoneyChanged(money);
		if (m_gameClient != null)
		{
			m_gameClient.OnMoneyChanged(money);
		}
	}

	public void OnMoneyAdded(int money, int addMoney)
	{
		GameEngine.Instance().OnMoneyAdded(money, addMoney);
		if (m_gameClient != null)
		{
			m_gameClient.OnMoneyAdded(money, addMoney);
		}
	}

	public void OnLiveMoneyAdded(int money, int addMoney)
	{
		GameEngine.Instance().OnLiveMoneyAdded(money, addMoney);
		if (m_gameClient != null)
		{
			m_gameClient.OnLiveMoneyAdded(money, addMoney);
		}
	}

	public void OnServiceEvent(ServiceEvent serviceEvent)
	{
	}

	public void OnOtherCmd(uint protocol, string args)
	{
		GameEngine.Instance().OnOtherCmd(protocol, args);
	}
}
