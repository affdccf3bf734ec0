/*
 * Links the game window to a separate lobby process through Win32 window messages. Awake reads the
 * command line for the lobby title, game name and a fullscreen marker, finds both windows by
 * title, retitles the main window, swaps in wndProc as its window procedure, and announces itself
 * to the lobby. Outgoing text goes through SendCopyData, which turns spaces into ideographic
 * spaces and splits text longer than 50 characters into chunks, marking them by adding 1000, 2000
 * or 3000 to the type. wndProc and OnCopyData undo this and pass whole messages to _OnCopyData.
 * Update checks every ten seconds that the lobby still exists, OpenURL starts or raises web
 * windows tracked in m_winTitles, and OnClose notifies them and the lobby before ending the
 * process.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Instance looks this component up on the GameObject named MainEntry, so it must be attached
/// there.
/// </summary>
public class MFCSendData : MonoBehaviour
{
	//===define as ralteRel ===//
	private const string WEBWIN_EXE = @"../../../Lobby/webwin.exe";
	
	//caption borderless for debug.
	private const bool BORDERLESS_TEST = false;
	
	//messages.
	private const int WM_COPYDATA = 0x4A;
	private const int WM_LBUTTONDOWN = 0x0201;
	private const int WM_NCLBUTTONDOWN = 0x00a1;
	private const int WM_MENUSELECT = 0x011F;
	private const int WM_EXITMENULOOP = 0x0212;
	private const int WM_313 = 0x0313;
	private const int WM_GETICON = 0x007f;
	private const int WM_ENTERMENULOOP = 0x0212;
	private const int WM_INITMENU = 0x116;
	private const int WM_INITMENUPOPUP = 0x0117;
	private const int WM_NCRBUTTONDOWN = 0x00a4;
	private const int WM_SYSCOMMAND = 0x0112; 
	private const int HTCAPTION = 2;
	
	//DWORD Window Style.
	private const int GWL_WNDPROC = -4;
	private const int GWL_STYLE = -16;

	//ShowWindow ParamEters
	private const int SW_NORMAL = 1;
	private const int SW_SHOW = 5;
	
	private const int WS_CHILD = 0x40000000;
	private const int WS_BORDER       = 0x00800000;
	private const int WS_DLGFRAME     = 0x00400000;
	private const int WS_POPUP = 0x00800000;
	/// <summary>
	/// Start clears this combined style to remove the caption in fullscreen mode.
	/// </summary>
	private const int WS_CAPTION      = WS_BORDER | WS_DLGFRAME;  /* WS_BORDER | WS_DLGFRAME  */

	//SetWpos.
	private const short SWP_NOMOVE = 0x2;
	private const int SWP_NOSIZE = 0x0001;
	private const short SWP_NOZORDER = 0x0004; /*Z-Order 不更動*/
	private const int SWP_FRAMECHANGED = 0x0020;
	private const int SWP_SHOWWINDOW    = (0x0040);
	
	private const int SM_CXSCREEN = 0;
	private const int SM_CYSCREEN = 1;
	//===end width ===//

	//message types. this must be set same as MFC.
	public const int GAME2LOBBY_OPENED				= 1	;	// send when game has opened.
	public const int GAME2LOBBY_CLOSED 				= 2	;	// send when game sent PARENT2CHILD_CLOSED.
	public const int CHILD2PARENT_OPENED			= 3	;	// send when webwin has opened.
	public const int CHILD2PARENT_CLOSED			= 4	;	// send when webwin has received PARENT2CHILD_CLOSED.
	public const int PARENT2CHILD_CLOSED			= 5	;	// send when receive CHILD2PARENT_CLOSED.
	public const int PARENT2CHILD_TOP				= 6	;	// send when player touch url button in game.
	public const int WIN2WIN_SENDDATA				= 7	;	// send when js postMessage().
	public const int WIN2LOBBY_ISLOGIN				= 8 ;   // send when webwin ask game isLogin().  
	public const int LOBBY2WIN_ISLOGIN_ACK			= 9 ;   // send when postMessage back to webwin( see QB#0018565)
	public const int GAME2LOBBY_PATCH_MSG			= 10;   // send when patch start
	public const int GAME2LOBBY_PATCH_PROGRESS		= 11;
	public const int GAME2LOBBY_PATCH_FINISH		= 12;
	
	
	/// <summary>
	/// lpData is marshalled as a wide-string pointer. _SendCopyData always sets cbData to 512, and
	/// wndProc handles only messages with that value.
	/// </summary>
	public struct COPYDATASTRUCT {
		public int dwData;
		public int cbData;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string lpData;
	}
	
	[DllImport("User32.dll")]
	private static extern int FindWindow(
		string lpClassName,
		string lpWindowName
		);
	
	[DllImport("user32", EntryPoint="SendMessageA")]
	private static extern int SendMessage(
		int Hwnd,
		int wMsg,
		int wParam,
		ref COPYDATASTRUCT lParam
		);
	
	[DllImport("user32.dll", CharSet=CharSet.Auto)]
	private static extern System.IntPtr SendMessage(
		System.IntPtr hWnd, 
		uint Msg, 
		System.IntPtr wParam, 
		System.IntPtr lParam
		);
	
	[DllImport("user32.dll")]
	private static extern bool SetWindowText(
		int Hwnd,
		string lpString
		);

	[DllImport("user32.dll")]
	private static extern System.IntPtr GetForegroundWindow();
	
	[DllImport("User32.dll")]
	private static extern int SetForegroundWindow(
		int hWnd
		);
	
	[DllImport("user32.dll")]
	private static extern uint GetWindowThreadProcessId(
		System.IntPtr hWnd,
		System.IntPtr ProcessId
		);

	[DllImport("kernel32.dll")]
	private static extern uint GetCurrentThreadId();
	
	[DllImport("user32.dll")]
	private static extern bool ShowWindow(
		System.IntPtr hWnd,
		int nCmdShow
		);

	[DllImport("USER32.DLL",SetLastError = false)]
	public static extern int GetWindowLong(System.IntPtr hWnd, int nIndex);
	
	[DllImport("user32.dll")]
	private static extern bool AttachThreadInput(
		uint idAttach,
		uint idAttachTo,
		bool fAttach
		);
	
	[DllImport("user32.dll")]
	private static extern System.IntPtr SetWindowLong(
		System.IntPtr hWnd,
		int nIndex,
		System.IntPtr dwNewLong
		);
	
	[DllImport("user32.dll")]
	private static extern System.IntPtr SetWindowPos(
		System.IntPtr hWnd,
		int hWndInsertAfter,
		int x,
		int Y,
		int cx,
		int cy,
		int wFlags
		);
	
	[DllImport("user32.dll")]
	private static extern int SetWindowRgn(
		System.IntPtr hWnd,
		System.IntPtr hRgn, 
		bool bRedraw);
	
	[DllImport("gdi32.dll")]
	private static extern System.IntPtr CreateRoundRectRgn(
		int x1,
		int y1,
		int x2,
		int y2,
		int cx,
		int cy);
	
	[DllImport("user32.dll")]
	private static extern System.IntPtr CallWindowProc(
		System.IntPtr lpPrevWndFunc,
		System.IntPtr hWnd,
		uint Msg,
		System.IntPtr wParam,
		System.IntPtr lParam
		);

	[DllImport("User32.dll")]
	public static extern System.IntPtr GetSystemMetrics(int nIndex);

	string[] m_args;
	/// <summary>
	/// The window handles are plain ints; 0 means not found, and every use checks for a value
	/// greater than 0.
	/// </summary>
	int m_hMainWindow;
	int m_hLobbyWindow;
	string m_sLobbyTitle = "";
	string m_sGameName = "";
	string m_sMainWindowTitle = "";
	/// <summary>
	/// Set when the lobby orders a close, so OnClose does not send GAME2LOBBY_CLOSED back to it.
	/// </summary>
	bool m_isCloseByLobby = false;
	
	/// <summary>
	/// This holds the window procedure that SetWindowLong returned. wndProc forwards messages to
	/// it, and OnDisable puts it back.
	/// </summary>
	System.IntPtr oldWndProcPtr;
	System.IntPtr newWndProcPtr;
	
	public delegate System.IntPtr WndProcDelegate(
		System.IntPtr hWnd,
		uint msg,
		System.IntPtr wParam,
		System.IntPtr lParam
		);
	/// <summary>
	/// Keeping the delegate in a field keeps it reachable, so it is not garbage-collected while the
	/// window still calls it through newWndProcPtr.
	/// </summary>
	WndProcDelegate newWndProc;

	/// <summary>
	/// Collects the chunks of a split message until its final chunk arrives.
	/// </summary>
	string m_sCopyDataBuffer = "";
	
	/// <summary>
	/// Titles of the web windows opened by OpenURL, in the form "page title - main window title".
	/// </summary>
	public List<string> m_winTitles = new List<string>();   
	
	void Awake()
	{
		DontDestroyOnLoad(this);
		// In the web player there are no command-line windows to link, so all setup is skipped.
		if(Application.isWebPlayer)
		{
			return;
		}
		m_args = System.Environment.GetCommandLineArgs();
		// Index 5 holds the lobby title, 4 the game name and 8 extra flags. Each is read only when
		// the array is long enough, and "%20" is turned back into spaces.
		if( m_args.Length >= 6 )
		{
			m_sLobbyTitle = m_args[5];
			m_sLobbyTitle = m_sLobbyTitle.Replace("%20", " ");
		}
		if( m_args.Length >= 5 )
		{
			m_sGameName = m_args[4];
			m_sGameName = m_sGameName.Replace("%20", " ");
		}
		if( m_args.Length >= 9 )
		{
			string sExtandTmp = m_args[8];
			if(sExtandTmp.IndexOf("[FULLSCREEN]") != -1)
			{
				GameEngine.Instance().SetVipMode(true);
			}
		}
		m_hMainWindow = FindWindow(null, GameSpace.GameDefine.GAME_TITLE);
		if( m_sLobbyTitle.Length > 0 )
		{
			m_hLobbyWindow = FindWindow(null, m_sLobbyTitle);
		}
		else
		{
			m_hLobbyWindow = 0;
		}
		if( m_args.Length >= 6 )
		{
			string sTitleTmp = m_sGameName;
			sTitleTmp = sTitleTmp.Replace("%20", " ");
			// Example: game name "A%20B" and lobby "L" give the title "A B - L". With fewer than
			// six arguments the title stays empty, which makes OpenURL do nothing.
			sTitleTmp = sTitleTmp + " - " + m_sLobbyTitle;
			m_sMainWindowTitle = sTitleTmp;
			if(m_hMainWindow>0)
			{
				SetWindowText(m_hMainWindow, m_sMainWindowTitle);
			}
		}
		if(m_hMainWindow>0)
		{
			newWndProc = new WndProcDelegate(wndProc);
			newWndProcPtr = Marshal.GetFunctionPointerForDelegate(newWndProc);
			// From here on, every message to the main window passes through wndProc first.
			oldWndProcPtr = SetWindowLong(new System.IntPtr(m_hMainWindow), GWL_WNDPROC, newWndProcPtr);
		}
		//==通知已載入，換取game啟動
		SendCopyData(m_hLobbyWindow, GAME2LOBBY_OPENED, m_sGameName);
	}
	
	public void ChangeWindowPos()
	{
		// Moves the window to the screen origin and keeps its size. Start invokes it two seconds
		// after resizing the window.
		SetWindowPos (new System.IntPtr (m_hMainWindow), 0, 0, 0, 0, 0, SWP_NOSIZE);
	}
	
	public static MFCSendData Instance()
	{
		// The object is searched by name on every call, and the method returns null when it is
		// missing.
		GameObject obj = GameObject.Find("MainEntry");
		if(obj != null)
		{
			return obj.GetComponent<MFCSendData>();
		}
		else
		{
			DebugConsole.LogWarning("Error! can not find MFCSendData GameObject");
			return null;
		}
	}
	
	void Start()
	{
		if(m_hMainWindow>0)
		{
			if(GameEngine.Instance().IsVIPMode())
			{
				// An insert-after value of -1 places the window topmost. The window covers the
				// screen, loses its caption, and is placed again so the changed frame takes
				// effect.
				SetWindowPos (new System.IntPtr (m_hMainWindow), -1, 0, 0, Screen.currentResolution.width, Screen.currentResolution.height, SWP_SHOWWINDOW);
				int style = GetWindowLong (new System.IntPtr (m_hMainWindow), GWL_STYLE);
				SetWindowLong (new System.IntPtr (m_hMainWindow), GWL_STYLE, new System.IntPtr (style & ~WS_CAPTION));
				SetWindowPos (new System.IntPtr (m_hMainWindow), -1, 0, 0, Screen.currentResolution.width, Screen.currentResolution.height, SWP_SHOWWINDOW);
				ShowWindow (new System.IntPtr (m_hMainWindow), SW_SHOW);
			}
			else
			{
				if(m_hLobbyWindow>0)
				{
					// The game window is raised only when a lobby window was found.
					gotoTop();
				}
				//change height and width.
				Screen.SetResolution( 944, 708, false );
				
				//change window position.
				Invoke("ChangeWindowPos", 2f);
			}
		}
	}
	
	public void gotoTop()
	{
		if(m_hMainWindow>0)
		{
			// Attaching this thread's input to the foreground window's thread lets
			// SetForegroundWindow take effect; the threads are detached again afterwards.
			uint dwThreadId = GetWindowThreadProcessId(GetForegroundWindow(), System.IntPtr.Zero);
			uint dwThread = GetCurrentThreadId();
			AttachThreadInput(dwThread, dwThreadId, true);
			ShowWindow(new System.IntPtr(m_hMainWindow), SW_NORMAL);
			SetForegroundWindow(m_hMainWindow);
			AttachThreadInput(dwThread, dwThreadId, false);
		}
	}


	/// <summary>
	/// The timer starts at 0, so the first Update runs the check at once, and later checks come
	/// every 10 seconds.
	/// </summary>
	float LobbyAliveTimer = 0f;
	void Update()
	{
		if(Application.isWebPlayer)
		{
			return ;
		}
		LobbyAliveTimer -= Time.deltaTime;
		if( LobbyAliveTimer < 0f )
		{
			LobbyAliveTimer = 10f;
			OnLobbyAliveTimer();
		}
	}
	
	void FixedUpdate()
	{
	}

	void OnLobbyAliveTimer()
	{
		int WindowHandle = 0;
		// Without a lobby title there is nothing to watch, so the check is skipped.
		if( m_sLobbyTitle.Length > 0 )
		{
			WindowHandle = FindWindow(null, m_sLobbyTitle);
		}
		else
		{
			return ;
		}

		// If the lobby window has gone, the game logs out and shows a dialog whose confirm button
		// closes the engine.
		if(WindowHandle == 0)
		{
			TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.LOCALCONNECT_LOBBY_ALIVE_TIMEOUT), GameEngine.Instance().Close);
			ClientNetwork.Instance.DoLogout();
			GameEngine.Instance().mfcGoTop();
		}
	}
	
	public void OpenURL(string url)
	{
		if(m_sMainWindowTitle.Length == 0)
		{
			//no main window.
			return;
		}
		
		// Expects a query of the form title=...&width=...&height=.... Example:
		// "page?title=My%20Page&width=800&height=600" with main title "G - L" gives titlePartNew
		// "My Page - G - L" and the arguments "G%20-%20L My%20Page 800 600" followed by the full
		// URL.
		int nIndex = url.IndexOf("?");
		string gerUrl = "";
		string setParams = "";
		if(nIndex >= 0)
		{
			setParams = url.Substring(nIndex + 1);
			gerUrl = url.Substring(0, nIndex);
			
			//title
			string strtitle = "title=";
			string strwidth = "&width=";
			int nPosT = setParams.IndexOf(strtitle);
			int nPosW = setParams.IndexOf(strwidth);
			if(nPosT < 0 || nPosW < 0)
				return;
			
			/*set refix*/
			string titlePart = setParams.Substring(nPosT+strtitle.Length, nPosW - (nPosT+strtitle.Length));
			string titlePartNew = titlePart.Replace("%20", " ") + " - " + m_sMainWindowTitle;
			string refixPart = m_sMainWindowTitle.Replace(" ", "%20");
			
			strwidth = "width=";
			string strheight = "&height=";
			nPosW = setParams.IndexOf(strwidth);
			int nPosH = setParams.IndexOf(strheight);
			if(nPosW < 0 || nPosH < 0)
				return;
			string widthPart = setParams.Substring(nPosW+strwidth.Length, nPosH - (nPosW+strwidth.Length));
			string heightPart = setParams.Substring(nPosH+strheight.Length);

			string openparam = refixPart + " " + titlePart + " " + widthPart + " " + heightPart + " " + url;
			
			//try to switch the previous window.
			int NewWindowHandle = FindWindow(null, titlePartNew);
			// If a web window with the same title is already open, it is raised instead of
			// starting a second one.
			if(NewWindowHandle>0)
			{
				SendCopyData(NewWindowHandle, PARENT2CHILD_TOP, "");
			}
			else
			{
				//try to open new window.
				try { 
					System.Diagnostics.Process MyProcess = new System.Diagnostics.Process();
					// The path is resolved relative to the Unity data folder. The title is
					// recorded only after Start returns without an exception.
					MyProcess.StartInfo.FileName = Application.dataPath + @"/../../../Lobby/webwin.exe";
					MyProcess.StartInfo.Arguments = openparam;
					MyProcess.Start();
					
					m_winTitles.Add(titlePartNew);
				} 
				catch(System.Exception e)
				{
					DebugConsole.LogError("MFCSendData::OpenURL has Exception!" + e.ToString());
				}
			}
			
		}//pos "?" found.
		
	}
	
	public void OnClose()
	{
		try
		{
			//force to close all web window opened.
			for(int i=0;i<m_winTitles.Count;i++)
			{
				// Each web window is found again by its title; titles with no matching window are
				// skipped.
				SendCopyData(m_winTitles[i], PARENT2CHILD_CLOSED, "");   
			}
			m_winTitles.Clear();
			if(!m_isCloseByLobby)
			{
				if( m_hLobbyWindow > 0)
				{
					SendCopyData(m_hLobbyWindow, GAME2LOBBY_CLOSED, m_sGameName);
				}
			}
			
			// Killing the process ends it here, so nothing after this call runs.
			System.Diagnostics.Process.GetCurrentProcess().Kill();
		}
		catch(System.Exception)
		{
			DebugConsole.LogError("OnClose has Exception!");
		}
	}

	void OnDisable()
	{
		if(m_hMainWindow>0)
		{
			// Restores the original procedure so the window no longer calls into this object.
			SetWindowLong(new System.IntPtr(m_hMainWindow), GWL_WNDPROC, oldWndProcPtr);
			m_hMainWindow = 0;
		}
		m_hLobbyWindow = 0;
		oldWndProcPtr = System.IntPtr.Zero;
		newWndProcPtr = System.IntPtr.Zero;
		newWndProc = null;
	}

	private System.IntPtr wndProc(System.IntPtr hWnd, 
	                              uint msg, 
	                              System.IntPtr wParam, 
	                              System.IntPtr lParam)
	{

		try 
		{
			if(m_hMainWindow>0)
			{
		        // These messages return 0 without ever reaching the original window procedure.
		        if((msg == WM_MENUSELECT) || msg == WM_EXITMENULOOP || msg == (WM_313) || msg == WM_GETICON 
		          		|| msg == WM_ENTERMENULOOP || msg == WM_INITMENU || msg == WM_INITMENUPOPUP || msg == WM_NCRBUTTONDOWN )
		        {
		            return new System.IntPtr(0);
		        }   
		        else if (msg==WM_SYSCOMMAND && (wParam.ToInt32()==0xF093))
		        {
		            return new System.IntPtr(0);
		        }  
		        else if(msg == WM_COPYDATA) 
				{
					/* Recieve Data and it's type. */
					COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(lParam, 
					                                                            typeof(COPYDATASTRUCT));
					string sCSMessage = cds.lpData;
					int iMsgType = cds.dwData;
					if(cds.cbData == 512) //再次送回時byte數可能改變
					{
						// Undoes the space substitution made by SendCopyData.
						sCSMessage = sCSMessage.Replace("\u3000", " ");   
						OnCopyData(iMsgType, sCSMessage);
					}
				}
			}
		} 
		catch (System.Exception)
		{
			DebugConsole.LogError("wndProc Recieve (" + msg + ") has Exception!");
		}
        
        // Every message that did not return above, including handled copy data, still goes on to
        // the original procedure.
        return CallWindowProc(oldWndProcPtr, hWnd, msg, wParam, lParam);  
    }
	
	private void OnCopyData(int iMsgType, string sData )
	{
		// Example: a 120-character message of type 7 arrives as 1007 (50 chars), 2007 (50) and
		// 3007 (20). The buffer is reset, extended twice, and then passed on whole as type 7.
		// Types up to 1000 are passed on directly.
		if(iMsgType>1000)
		{
			if(iMsgType<2000)
			{
				m_sCopyDataBuffer = sData;
			}
			else if(iMsgType>=2000 && iMsgType<3000)
			{
				m_sCopyDataBuffer = m_sCopyDataBuffer + sData;
			}
			else
			{
				m_sCopyDataBuffer = m_sCopyDataBuffer + sData;
				_OnCopyData(iMsgType-3000, m_sCopyDataBuffer);
			}
		}
		else
		{
			_OnCopyData(iMsgType, sData);
		}
	}
	
	private void _OnCopyData(int iMsgType, string sData )
	{
		switch (iMsgType) 
		{
		case WIN2WIN_SENDDATA:
			// Splits at the first colon into a numeric key and a payload. A non-numeric key makes
			// int.Parse throw, and wndProc's catch logs it.
			string[] str = sData.Split(new string[] { ":" }, 2, System.StringSplitOptions.None);
			if(str.Length == 2)
			{
				JSCommandCode.Instance().JSRecieveData(int.Parse(str[0]), str[1]);
			}
			break;

		case PARENT2CHILD_CLOSED:
			// Marks the close as lobby-initiated before OnClose runs, so no close notice is sent
			// back.
			m_isCloseByLobby = true;
			OnClose();
			break;
		case CHILD2PARENT_CLOSED:
			{
				// Rebuilds the title the same way OpenURL recorded it, so a closed web window is
				// dropped from the list.
				string titleTmp = sData.Replace("%20", " ") + " - " + m_sMainWindowTitle;
				for(int i=0;i<m_winTitles.Count;i++)
				{
					if(titleTmp == m_winTitles[i])
					{
						m_winTitles.Remove(titleTmp);
					}
				}
			}
			break;
		case PARENT2CHILD_TOP:
			gotoTop();
			break;
		default:
			DebugConsole.Log("_OnCopyData -> default [sData]=" + sData );
            break;
		}
	}
	
	public void SendDataToLobby(int key, string arg1, string arg2)
	{
		if(m_hLobbyWindow > 0)
		{
			SendDataToMFCHandle(m_hLobbyWindow, key, arg1, arg2);
		}
	}

	private void SendDataToMFCByTitle(string sTitle, int key, string arg1, string arg2)
	{
		int nHendleTemp = FindWindow(null, sTitle);
		if(nHendleTemp > 0)
		{
			SendDataToMFCHandle(nHendleTemp, key, arg1, arg2);
		}
	}
	
	private void SendDataToMFCHandle(int iHandle, int key, string arg1, string arg2)
	{
		if(iHandle <= 0)
		{
			return;
		}
		
		// Keys below 200 get the game name appended. Example: key 5, arg1 "x", arg2 "y" gives
		// "5:x;;Game,y"; with an empty arg1 it gives "5:Game,y".
		if(key < 200)
		{
			if(arg1.Length > 0)
			{
				arg1 = arg1 + ";;" + m_sGameName;
			}
			else
			{
				arg1 += m_sGameName;
			}
		}
		
		string strSend;
		if(arg2.Length > 0)
		{
			strSend = key.ToString() + ":" + arg1 + "," + arg2;
		}
		else
		{
			strSend = key.ToString() + ":" + arg1;
		}
		SendCopyData(iHandle, WIN2WIN_SENDDATA, strSend);
	}
	
	private void SendCopyData(string sTitle, int msgType, string transDataCS)
	{
		int iHandle = FindWindow(null, sTitle);
		if(iHandle > 0)
		{
			SendCopyData(iHandle, msgType, transDataCS);
		}
	}

	private void SendCopyData(int iHandle, int msgType, string transDataCS)
	{	
		// Spaces become U+3000 before sending, and wndProc turns them back. The swap is one
		// character for one, so the chunk lengths below are unchanged.
		transDataCS = transDataCS.Replace(" ", "\u3000");

		int CopyDataMaxLength = 50;
		// Chunks are 50 characters, so text of 51 to 100 characters goes out as a 1000 chunk and a
		// 3000 chunk; only longer text has 2000 chunks between them.
		if(transDataCS.Length > CopyDataMaxLength)
		{
			int iMsgTypeAdd = 1000;
			string transDataCSTemp = "";
			while(transDataCS.Length > 0)
			{
				if(transDataCS.Length > CopyDataMaxLength)
				{
					transDataCSTemp = transDataCS.Substring(0, CopyDataMaxLength);
					transDataCS = transDataCS.Substring(CopyDataMaxLength, transDataCS.Length - CopyDataMaxLength);
				}
				else
				{
					transDataCSTemp = transDataCS;
					transDataCS = "";
				}
				_SendCopyData(iHandle, msgType+iMsgTypeAdd, transDataCSTemp);

				if(transDataCS.Length > CopyDataMaxLength)
				{
					iMsgTypeAdd = 2000;
				}
				else
				{
					iMsgTypeAdd = 3000;
				}
			}
			
		}
		else
		{
			_SendCopyData(iHandle, msgType, transDataCS);
		}
		
	}
	
	private void _SendCopyData(int iHandle, int msgType, string transDataCS)
	{
		try
		{
			if(iHandle>0)
			{
				/* FrontEnd -> Backend cds  */
				COPYDATASTRUCT cds = new COPYDATASTRUCT();
				cds.lpData = transDataCS; /* Copy data to cds */
				/* MsgType :  IOTCL_... Can Regedit */
				cds.dwData = msgType;
				cds.cbData = 512; //Unity dll must set 512, as mfc one.
				/* Send Message */
				SendMessage(iHandle, WM_COPYDATA, 0, ref cds);
			}
			
		}
		catch (System.Exception)
		{
			DebugConsole.LogError("_RealSendCopyData Send (" + msgType + ") has Exception!");   
		}
	}
	
	public static int GET_X_LPARAM(int lParam) 
	{
		// Keeps the low 16 bits. For example, 0x00640032 gives x = 50.
		return (lParam & 0xffff);
	}
	
	public static int GET_Y_LPARAM(int lParam) 
	{
		// The shift keeps the sign of the high word. For the same value, 0x00640032 gives y = 100.
		return (lParam >> 16);
	}
	
	void OnGUI()
    {
	}
}
