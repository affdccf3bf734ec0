/*
 * Runs the client's login sequence from a Unity scene. A caller first calls the static
 * DoStartLogin, which sets a begin flag and, the first time, warms the Big5 converter on a
 * background thread. FixedUpdate waits until both flags are set and then, on its tenth step, calls
 * StartLogin. StartLogin builds one LoginModel and subscribes to its three events. In debug builds
 * it logs in directly with configured credentials; otherwise it asks JSCommandCode for account
 * info, which comes back through OnLocalConnected. The failure handlers share one rule: when the
 * reconnect count has reached its maximum or reconnecting is off, a critical dialog is shown;
 * otherwise only a network check is requested.
 */
using System;
using System.Threading;
using System.Net;
using UnityEngine;
using lannelio;
using Bralefen.Core;
using Bralefen.Base;
using Bralefen.Network;
using Bralefen.Types;
using Bralefen.Serialization;
using Bralefen.User.Login;
using GtLegacy;
using GameSpace;

public class LoginStage : MonoBehaviour
{
	/// <summary>
	/// Created lazily in StartLogin and pumped every fixed step. It is cleared only for an
	/// unrecognised deny reason, so the next StartLogin builds a new model and subscribes to its
	/// events again.
	/// </summary>
	private LoginModel m_loginModel;
	
	/// <summary>
	/// These are static so that credentials assigned before this component exists still reach the
	/// debug branch of StartLogin.
	/// </summary>
	public static string m_sUserName = string.Empty;
	public static string m_sPasswd = string.Empty;
	
	int m_TimeCount = 0;
	
	string lcEncodeData = string.Empty;

	/// <summary>
	/// Set by DoStartLogin and cleared by FixedUpdate just before it launches StartLogin. Together
	/// with m_bStartingLogin it stops DoStartLogin from queuing a second attempt while one is
	/// pending or running.
	/// </summary>
	static bool m_bBeginLogin = false;
	/// <summary>
	/// Set to true only by OnInitBig5Converter, which runs on a separate thread.
	/// </summary>
	static bool m_bInitedBig5Converter = false;
	static bool m_bStartingLogin = false;
	int m_iLoginUpdateCounter;
		
	void Start ()
	{
		TopViewModel.Instance().ShowHideTopFrame(true);
		LobbyLoading.SetEnable(false);
		// Resetting the statics here drops any request DoStartLogin made before this component
		// started. It also marks the converter as not warmed, so a later DoStartLogin starts
		// another warm-up thread.
		m_bBeginLogin = false;
		m_bInitedBig5Converter = false;
		m_bStartingLogin = false;
		m_iLoginUpdateCounter = 0;
	}
	
	void ShowHideLoading(bool flag)
	{
		LoadingMgr.Instance.SetLoadingScreen(flag);
	}
	
	void Update ()
	{
	}
	
	void FixedUpdate()
	{
		if (m_loginModel != null) 
		{
			m_loginModel.MainProcess();
		}

		// StartLogin waits until a start has been requested and the Big5 warm-up has finished.
		if(m_bBeginLogin && m_bInitedBig5Converter)
		{
			m_iLoginUpdateCounter++;
			// The counter counts only qualifying steps. Values 1 to 9 fail the modulo, 10 passes
			// and resets to 0, so the start comes on the tenth fixed step after both flags are
			// set.
			if(m_iLoginUpdateCounter%10 == 0)
			{
				m_iLoginUpdateCounter = 0;
				// The flags change before StartLogin runs, so DoStartLogin cannot queue another
				// attempt meanwhile.
				m_bStartingLogin = true;
				m_bBeginLogin = false;
				StartLogin();
			}
		}
	}
	
	void OnAccessDeniedEvent()
	{
		DebugConsole.Log("OnAccessDeniedEvent:"+m_loginModel.accessDeniedReason);

		// Every deny reason marks pre-login as failed before the branches below run.
		ClientNetwork.Instance.preLoginFailed = true;
		switch (m_loginModel.accessDeniedReason)
		{
		case AccessDenyReason.NO_BASE:
			// Example: with reLoginCount equal to MAX_RECONNECT_TIMES, or with m_iDoReconnect at
			// 0, the dialog appears and both counters reset to 0. With a count below the maximum
			// and reconnect on, only m_bCheckNetwork is raised.
			if(ClientNetwork.Instance.reLoginCount >= ClientNetwork.Instance.MAX_RECONNECT_TIMES || ClientNetwork.Instance.m_iDoReconnect == 0)
			{
				TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg((byte)m_loginModel.accessDeniedReason), OnCloseExitBox);
				IG_ErrorMessageUI.Instance().ShowUI(false);
				ClientNetwork.Instance.reLoginCount = 0;
				ClientNetwork.Instance.m_iDoReconnect = 0;
			}
			else
			{
				ClientNetwork.Instance.m_bCheckNetwork = true;
			}
			break;
		case AccessDenyReason.USER_NAME_NOT_FOUND:
		case AccessDenyReason.DUPLICATE_LOGIN:
		case AccessDenyReason.PASSWORD_INCORRECT:
		case AccessDenyReason.INVALID_PROTOCOL_VERSION:
		case AccessDenyReason.ACCOUNT_BANNED:
		case AccessDenyReason.USER_NAME_IS_EMPTY:
		case AccessDenyReason.RELOGIN_TOO_FAST:
		case AccessDenyReason.ACCOUNT_HK:
			if(ClientNetwork.Instance.reLoginCount >= ClientNetwork.Instance.MAX_RECONNECT_TIMES || ClientNetwork.Instance.m_iDoReconnect == 0)
			{
				TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg((byte)m_loginModel.accessDeniedReason), OnCloseExitBox);
				IG_ErrorMessageUI.Instance().ShowUI(false);
				ClientNetwork.Instance.reLoginCount = 0;
				ClientNetwork.Instance.m_iDoReconnect = 0;
			}
			else
			{
				ClientNetwork.Instance.m_bCheckNetwork = true;
			}
			break;
		default:
			if(ClientNetwork.Instance.reLoginCount >= ClientNetwork.Instance.MAX_RECONNECT_TIMES || ClientNetwork.Instance.m_iDoReconnect == 0)
			{
				// Unlisted reasons show one fixed message code with the raw reason appended,
				// rather than a message looked up by the reason itself.
				TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg(190u)+"("+ m_loginModel.accessDeniedReason +")", OnCloseExitBox);
				IG_ErrorMessageUI.Instance().ShowUI(false);
				ClientNetwork.Instance.reLoginCount = 0;
				ClientNetwork.Instance.m_iDoReconnect = 0;
			}
			else
			{
				ClientNetwork.Instance.m_bCheckNetwork = true;
			}
			// Only this branch discards the model.
			m_loginModel = null;
			break;
		}
	}

	void OnFoundL1Server(Gt1LoginTransceiverEventDesc desc)
	{
		DebugConsole.Log(" OnFoundL1Server...  ");
		ConnectParameters conParam = new ConnectParameters();
		conParam.userName = desc.username;
		conParam.password = desc.password;
		conParam.checkKey = desc.checkKey;
		// IPAddress.Parse throws FormatException when the status address is not a numeric IP
		// string.
		conParam.ipEndpoint = new IPEndPoint(IPAddress.Parse(desc.centralStatus.ip),desc.centralStatus.port);
		conParam.initialGameName = GameDefine.GAME_NAME;

		// The second argument is true outside develop-debug builds.
		ClientNetwork.Instance.DoLogin (conParam, !GameEngine.Instance().IsDevelopDebug());
	}

	void OnLoginFailedEvent()
	{
		DebugConsole.Log("OnLoginFailedEvent:" + m_loginModel.connectFailedReason);
		// Unlike the access-denied handler, this clears both start flags, so DoStartLogin can
		// request a fresh attempt. Only m_iDoReconnect is reset here; reLoginCount is left as it
		// is.
		m_bBeginLogin = false;
		m_bStartingLogin = false;
		ClientNetwork.Instance.preLoginFailed = true;
		if(ClientNetwork.Instance.reLoginCount >= ClientNetwork.Instance.MAX_RECONNECT_TIMES || ClientNetwork.Instance.m_iDoReconnect == 0)
		{
			TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.LOGINFAILED_UNKNOWN)+"("+ m_loginModel.connectFailedReason +")", OnCloseExitBox);
			IG_ErrorMessageUI.Instance().ShowUI(false);
			ClientNetwork.Instance.m_iDoReconnect = 0;
		}
		else
		{
			ClientNetwork.Instance.m_bCheckNetwork = true;
		}
	}

	/// <summary>
	/// This is the confirm callback for every critical dialog in this class. It clears
	/// m_bStartingLogin but not m_bBeginLogin, then hands control back to ClientNetwork.
	/// </summary>
	public void OnCloseExitBox()
	{
		LobbyLoading.SetEnable(false);
		m_bStartingLogin = false;
		ClientNetwork.Instance.OnReturnLogin();
	}
	
	/// <summary>
	/// 登入大廳
	/// </summary>
	void StartLogin()
	{
		// The model and its handlers are set up once; later calls reuse them, so no handler is
		// subscribed twice.
		if (m_loginModel == null) 
		{
			LoginModelDesc desc = new LoginModelDesc();
			desc.gameKind = GameDefine.GAME_ID;
			m_loginModel = new LoginModel(desc);
				
			//使用BIG5
			Bralefen.Serialization.Serializer.stringEncoding = SerializationStringEncoding.BIG5;
				
			//Event 1 找到可以接受Login的中心
			m_loginModel.OnFoundCentralStatusEvent += new LoginModel.EventDelegate_Gt1LoginTransceiverEventDesc(OnFoundL1Server);
				
			//Event 2 帳號/密碼 有誤 或者沒有辦法登入
			m_loginModel.OnAccessDeniedEvent += new LoginModel.EventDelegate(OnAccessDeniedEvent);
				
			//Event 3 登入嘗試失敗 變成Offiline狀態
			m_loginModel.OnConnectFailedByGt1LoginEvent += new LoginModel.EventDelegate(OnLoginFailedEvent);
		}
			
		if (GameEngine.Instance().IsDevelopDebug())
		{
			DebugConsole.Log("Start Debug Login..");
			ConnectParameters param = new ConnectParameters();
			param.userName = m_sUserName;
			param.password = m_sPasswd;
			
			string IP = GameConfig_IG.instance.GetLoginServerIP();
			// int.Parse throws when the configured port is not numeric.
			int PORT = int.Parse(GameConfig_IG.instance.GetLoginServerPort());
			param.ipEndpoint = new IPEndPoint(IPAddress.Parse(IP), PORT);
			DebugConsole.Log(param.userName + ", " + IP + ", " + PORT);

			{
				LoginInfo accountInfo = new LoginInfo();
				accountInfo.account = param.userName;
				accountInfo.pswd = param.password;
				accountInfo.baseip = param.ipEndpoint.Address.ToString();
				accountInfo.baseport = param.ipEndpoint.Port;
				GameEngine.Instance().m_accountInfo = accountInfo;
				DebugConsole.Log("GameEngine.Instance().m_accountInfo = accountInfo;");
				if(accountInfo.temp.IndexOf("[SWITCH_DEFAULT_MONEYMODE]") != -1)
				{
					GameSetting.instance.SwitchDefaultMoneyMode();
				}
				DebugConsole.Log("[config.xml assign]" + param.userName);
			}

			// The debug path uses DirectLogin, while the release path in OnLocalConnected uses
			// DirectLoginToBase.
			m_loginModel.DirectLogin(param);
		} 
		else
		{
			DebugConsole.Log("Release Login..");
			// The release path is asynchronous and continues in OnLocalConnected.
			JSCommandCode.Instance().getAccountInfo(OnLocalConnected);
		}
	}
	
	public void OnLocalConnected(LoginInfo accountInfo)
	{
		// A null reply and a positive result both end in a critical dialog. A positive result is
		// used directly as the message code; zero or negative results go on to connect.
		if (accountInfo == null)
		{
			TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.ACCESSDENIED_INVALID_PROTOCOL_VERSION), OnCloseExitBox);
			return;
		}
		if(accountInfo.result > 0)
		{
			TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg((UInt32)accountInfo.result), OnCloseExitBox);
			return;
		}

		DebugConsole.Log("Start Direct Login..");
		// The account info is stored on GameEngine before the connection starts, as in the debug
		// path.
		GameEngine.Instance().m_accountInfo = accountInfo;
		ConnectParameters param = new ConnectParameters();
		param.userName = accountInfo.account;
		param.password = accountInfo.pswd;
		string sIP = accountInfo.baseip;
		int nPort = accountInfo.baseport;
		param.ipEndpoint = new IPEndPoint(IPAddress.Parse(sIP), nPort);
		
		DebugConsole.Log("[lobby give]" + param.userName);
		
		m_loginModel.DirectLoginToBase(param);
	}

	void OnGUI()
	{
    }

	//讓Lobby早一點開始連到Login伺服器
	public static void DoStartLogin()
	{
		// A new request is ignored while one is pending or running.
		if(!m_bBeginLogin && !m_bStartingLogin)
		{
			m_bBeginLogin = true;
			if(!m_bInitedBig5Converter)
			{
				// The warm-up thread starts only if warm-up has not finished; FixedUpdate keeps
				// polling the flag it sets.
				Thread oThread = new Thread (OnInitBig5Converter);
				oThread.Start();
			}
		}
	}
	public static void OnInitBig5Converter()
	{
		// A tricky way to speed up the first conversion of Big5.
		Bralefen.Serialization.Big5Converter.ToBig5(" ");
		// The flag is set only after the conversion returns.
		m_bInitedBig5Converter = true;
	}

	/// <summary>
	/// The warm-up flag is left set, so a later DoStartLogin does not start another thread.
	/// </summary>
	public static void Reset()
	{
		m_bBeginLogin = false;
		m_bStartingLogin = false;
	}
}
