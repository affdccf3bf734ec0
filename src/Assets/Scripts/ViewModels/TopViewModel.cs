/*
 * Runs the top bar of the game screen with Unity's legacy GUI and NGUI widgets: the money or
 * credit readout, a lock icon with a hover tip, a menu with option, history, help and exit
 * entries, an options panel for mute and volume, a modal message box, and a scrolling broadcast
 * ticker. Awake wires widget clicks to ButtonClick and ButtonClickMessageUI, and Start pushes
 * saved sound options into SoundManager. Broadcast text is queued by AddBroadcastMessage, moved by
 * FixedUpdate, and drawn and measured in OnGUI; FixedUpdate relies on the width measured in the
 * last OnGUI pass. Message boxes share the priority, countdown and handler fields that
 * ShowMessageUI sets and that Update and DefaultBtn_CloseWindow advance or reset.
 */
using UnityEngine;

public class TopViewModel : MonoBehaviour
{
	/// <summary>
	/// Money units per credit. It divides m_nowMoney in GetCredit and is shown as a ratio by
	/// GetMoneyText; Start sets it to 100.
	/// </summary>
	protected float m_ChangeRate = 100f;

	/// <summary>
	/// Display mode for the money area: 1 shows currency symbol and money, 2 shows credits;
	/// SetMoneyMode forces any other value to 1.
	/// </summary>
	protected int m_iMoneyMode = 1;

	protected bool m_bBradcastVisible = true;

	public UIRoot View;

	/// <summary>
	/// Balance in hundredths of the displayed money unit, so 12345 is shown as "123.45".
	/// </summary>
	protected uint m_nowMoney;

	protected bool m_bCanChangeMoney;

	protected int m_iBroadcastOffset;

	/// <summary>
	/// Seconds left on the message box countdown, decreased each frame by Update.
	/// </summary>
	private float messageCountDownTimer;

	/// <summary>
	/// Countdown length the message box was opened with; Update runs the countdown only while this
	/// is above zero, and DefaultBtn_CloseWindow zeroes it.
	/// </summary>
	private float messageCurrentCountTime;

	/// <summary>
	/// Message text as passed in, with its "%s" placeholder kept so Update can insert the remaining
	/// seconds again each frame.
	/// </summary>
	private string messageCountDownStr = string.Empty;

	public UIPanel MessageUIPanel;

	public UILabel MessageUILabel;

	public UIButton MessageUIConfirmButton;

	public UIButton MessageUIOKButton;

	public UIButton MessageUINOButton;

	public UIPanel BroadcastUIPanel;

	public UILabel BroadcastUILabel;

	public UITexture BroadcastUIBG;

	private System.Collections.Generic.List<string> m_BroadcastMsgList = new System.Collections.Generic.List<string>();

	public UIPanel OptionUIPanel;

	public UISprite[] OptionMusicVolumeBar;

	public UISprite[] OptionSoundVolumeBar;

	public UILabel OptionVersionText;

	public UIImageButton OptionSoundMuteOnBtn;

	public UIImageButton OptionSoundMuteOffBtn;

	public UIImageButton OptionMusicMuteOnBtn;

	public UIImageButton OptionMusicMuteOffBtn;

	public UITexture OptionMask;

	/// <summary>
	/// Priority of the message box now open, or None when closed; ShowMessageUI compares against it
	/// to decide whether a new message may replace the current one.
	/// </summary>
	private TopViewModel.MessageUI_Priority CurrentMsgUIPriority;

	protected bool m_isLockUpdateMoney;

	public UILabel Bar_MoneyLabel;

	public UILabel Bar_MessageLabel;

	public UILabel Bar_Currency;

	public UILabel Bar_Credit;

	public UILabel Bar_Point;

	public GameObject Bar_Lock;

	private string m_sCurrentTipText = string.Empty;

	private string m_sLockTipText = string.Empty;

	private GUIStyle m_guiStyleTip;

	public GameObject Bar_Menu;

	public UISprite Option_BG;

	public UISprite Menu_BG;

	public UISprite ToolBar_BG;

	public UIImageButton Bar_Menu_Btn;

	public UIImageButton Bar_Menu_ExitBtn;

	public UIImageButton Bar_Menu_HelpBtn;

	public UIImageButton Bar_Menu_HistoryBtn;

	public UIImageButton Bar_Menu_OptionBtn;

	/// <summary>
	/// Set when a message box opens and by Update while a key is held; cleared by Update on the
	/// first frame with no key pressed.
	/// </summary>
	public bool m_bStopGetKey;

	/// <summary>
	/// Pixels the ticker moves left on each FixedUpdate step.
	/// </summary>
	public float fMoveSpeed = 3f;

	/// <summary>
	/// Horizontal offset of the ticker text inside its window; it starts at RunTrainWidth (right
	/// edge) and decreases toward minus the text width.
	/// </summary>
	private float RunTrainPos;

	private string ShowRunTrainString;

	private Vector2 vec;

	/// <summary>
	/// Total width of the ticker segments as measured in the last RunTrainWindow call; FixedUpdate
	/// uses it to tell when the text has scrolled fully off the left side.
	/// </summary>
	private float ShowStringSize;

	private float RunTrainWidth = 944f;

	private float RunTrainLeft;

	private float RunTrainTop;

	public Texture2D txBkImage;

	/// <summary>
	/// Colored segments of the ticker message now on screen, in drawing order; OnGUI draws the
	/// ticker only while this is non-empty.
	/// </summary>
	private System.Collections.Generic.List<GUIShowForLabel> listShowTable = new System.Collections.Generic.List<GUIShowForLabel>();

	/// <summary>
	/// Queue of broadcast messages already converted to bracket color markup, taken from the front
	/// one at a time by FixedUpdate.
	/// </summary>
	private System.Collections.Generic.List<string> m_List = new System.Collections.Generic.List<string>();

	public GameObject MainScene;

	public event TopViewModel.TopMenuEventDelegate ReportEvent;

	public event TopViewModel.TopMenuEventDelegate ExplainEvent;

	public event TopViewModel.TopMenuEventDelegate messageConfirmEvent;

	public event TopViewModel.TopMenuEventDelegate messageYesEvent;

	public event TopViewModel.TopMenuEventDelegate messageNoEvent;

	public event TopViewModel.TopMenuEventDelegate messageTimeOutEvent;

	public bool islockMoneyAndCredit()
	{
		return m_isLockUpdateMoney;
	}

	/// <summary>
	/// Hides the message box, menu, broadcast and option panels, and hooks clicks. The menu, option
	/// and money-area hooks are looked up by scene path and are only attached when Bar_MenuBtn is
	/// found; the later lookups assume their objects exist too.
	/// </summary>
	private void Awake()
	{
		MessageUIPanel.gameObject.SetActive(false);
		CurrentMsgUIPriority = TopViewModel.MessageUI_Priority.None;
		UIEventListener.Get(MessageUIConfirmButton.gameObject).onClick = ButtonClickMessageUI;
		UIEventListener.Get(MessageUIOKButton.gameObject).onClick = ButtonClickMessageUI;
		UIEventListener.Get(MessageUINOButton.gameObject).onClick = ButtonClickMessageUI;
		GameObject gameObject = GameObject.Find("TopframeContainer/UI Root (2D)/Camera/Anchor/Panel/Bar_MenuBtn");
		if (gameObject != null)
		{
			UIEventListener.Get(gameObject).onClick = ButtonClick;
			gameObject = GameObject.Find("TopframeContainer/UI Root (2D)/Camera/Anchor/Panel/Bar_Lock");
			UIEventListener.Get(gameObject).onHover = LockHover;
			gameObject = GameObject.Find("TopframeContainer/UI Root (2D)/Camera/Anchor/Panel/Bar_Menu/Bar_Menu_XBtn");
			UIEventListener.Get(gameObject).onClick = ButtonClick;
			gameObject = GameObject.Find("TopframeContainer/UI Root (2D)/Camera/Anchor/Panel/Bar_Menu/Bar_Menu_OptionBtn");
			UIEventListener.Get(gameObject).onClick = ButtonClick;
			gameObject = GameObject.Find("TopframeContainer/UI Root (2D)/Camera/Anchor/Panel/Bar_Menu/Bar_Menu_HistoryBtn");
			UIEventListener.Get(gameObject).onClick = ButtonClick;
			gameObject = GameObject.Find("TopframeContainer/UI Root (2D)/Camera/Anchor/Panel/Bar_Menu/Bar_Menu_HelpBtn");
			UIEventListener.Get(gameObject).onClick = ButtonClick;
			gameObject = GameObject.Find("TopframeContainer/UI Root (2D)/Camera/Anchor/Panel/Bar_Menu/Bar_Menu_ExitBtn");
			UIEventListener.Get(gameObject).onClick = ButtonClick;
			gameObject = GameObject.Find("TopframeContainer/UI Root (2D)/Camera/Option_Anchor/Option_Panel/Option_Exit_Btn");
			UIEventListener.Get(gameObject).onClick = ButtonClick;
			UIEventListener.Get(OptionMusicMuteOffBtn.gameObject).onClick = ButtonClick;
			UIEventListener.Get(OptionMusicMuteOnBtn.gameObject).onClick = ButtonClick;
			gameObject = GameObject.Find("TopframeContainer/UI Root (2D)/Camera/Option_Anchor/Option_Panel/Option_MusicVolumeDown_Btn");
			UIEventListener.Get(gameObject).onClick = ButtonClick;
			gameObject = GameObject.Find("TopframeContainer/UI Root (2D)/Camera/Option_Anchor/Option_Panel/Option_MusicVolumeUp_Btn");
			UIEventListener.Get(gameObject).onClick = ButtonClick;
			UIEventListener.Get(OptionSoundMuteOffBtn.gameObject).onClick = ButtonClick;
			UIEventListener.Get(OptionSoundMuteOnBtn.gameObject).onClick = ButtonClick;
			gameObject = GameObject.Find("TopframeContainer/UI Root (2D)/Camera/Option_Anchor/Option_Panel/Option_SoundVolumeDown_Btn");
			UIEventListener.Get(gameObject).onClick = ButtonClick;
			gameObject = GameObject.Find("TopframeContainer/UI Root (2D)/Camera/Option_Anchor/Option_Panel/Option_SoundVolumeUp_Btn");
			UIEventListener.Get(gameObject).onClick = ButtonClick;
			gameObject = GameObject.Find("TopframeContainer/UI Root (2D)/Camera/Anchor/Panel/Bar_MoneyArea");
			UIEventListener.Get(gameObject).onClick = ButtonClick;
		}
		Bar_Menu.SetActive(false);
		// The broadcast label starts empty and parked at x = 512; ticker text itself is drawn by
		// OnGUI, not by this label.
		BroadcastUILabel.text = string.Empty;
		Vector3 localPosition = BroadcastUILabel.transform.localPosition;
		localPosition.x = 512f;
		BroadcastUILabel.transform.localPosition = localPosition;
		BroadcastUIPanel.gameObject.SetActive(false);
		OptionUIPanel.gameObject.SetActive(false);
		ShowRunTrainString = "tese[#FF000080]twstdfsf";
		// The point label stays hidden until SetPointText first gives it text.
		if (Bar_Point.gameObject != null)
		{
			Bar_Point.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Swaps background and menu button sprites for a skin: types 0 and 1 use the same default set,
	/// 2 uses the "_GW" backgrounds with default buttons, and 3 uses "_PB" sprites everywhere. Any
	/// other value changes nothing.
	/// </summary>
	private void ChangeUI(int iUIType)
	{
		if (iUIType == 0)
		{
			Option_BG.spriteName = "volume_bg2";
			Option_BG.MakePixelPerfect();
			Menu_BG.spriteName = "Menu";
			Menu_BG.MakePixelPerfect();
			ToolBar_BG.spriteName = "toolbar";
			ToolBar_BG.MakePixelPerfect();
			Bar_Menu_Btn.normalSprite = "help_normal";
			Bar_Menu_Btn.pressedSprite = "help_press";
			Bar_Menu_Btn.hoverSprite = "help_hover";
			Bar_Menu_ExitBtn.normalSprite = "exit_normal";
			Bar_Menu_ExitBtn.pressedSprite = "exit_press";
			Bar_Menu_ExitBtn.hoverSprite = "exit_hover";
			Bar_Menu_HelpBtn.normalSprite = "help_normal";
			Bar_Menu_HelpBtn.pressedSprite = "help_press";
			Bar_Menu_HelpBtn.hoverSprite = "help_hover";
			Bar_Menu_HistoryBtn.normalSprite = "history_normal";
			Bar_Menu_HistoryBtn.pressedSprite = "history_press";
			Bar_Menu_HistoryBtn.hoverSprite = "history_hover";
			Bar_Menu_OptionBtn.normalSprite = "option_normal";
			Bar_Menu_OptionBtn.pressedSprite = "option_press";
			Bar_Menu_OptionBtn.hoverSprite = "option_hover";
		}
		else if (iUIType == 1)
		{
			Option_BG.spriteName = "volume_bg2";
			Option_BG.MakePixelPerfect();
			Menu_BG.spriteName = "Menu";
			Menu_BG.MakePixelPerfect();
			ToolBar_BG.spriteName = "toolbar";
			ToolBar_BG.MakePixelPerfect();
			Bar_Menu_Btn.normalSprite = "help_normal";
			Bar_Menu_Btn.pressedSprite = "help_press";
			Bar_Menu_Btn.hoverSprite = "help_hover";
			Bar_Menu_ExitBtn.normalSprite = "exit_normal";
			Bar_Menu_ExitBtn.pressedSprite = "exit_press";
			Bar_Menu_ExitBtn.hoverSprite = "exit_hover";
			Bar_Menu_HelpBtn.normalSprite = "help_normal";
			Bar_Menu_HelpBtn.pressedSprite = "help_press";
			Bar_Menu_HelpBtn.hoverSprite = "help_hover";
			Bar_Menu_HistoryBtn.normalSprite = "history_normal";
			Bar_Menu_HistoryBtn.pressedSprite = "history_press";
			Bar_Menu_HistoryBtn.hoverSprite = "history_hover";
			Bar_Menu_OptionBtn.normalSprite = "option_normal";
			Bar_Menu_OptionBtn.pressedSprite = "option_press";
			Bar_Menu_OptionBtn.hoverSprite = "option_hover";
		}
		else if (iUIType == 2)
		{
			Option_BG.spriteName = "volume_bg2_GW";
			Option_BG.MakePixelPerfect();
			Menu_BG.spriteName = "Menu_GW";
			Menu_BG.MakePixelPerfect();
			ToolBar_BG.spriteName = "toolbar_GW";
			ToolBar_BG.MakePixelPerfect();
			Bar_Menu_Btn.normalSprite = "help_normal";
			Bar_Menu_Btn.pressedSprite = "help_press";
			Bar_Menu_Btn.hoverSprite = "help_hover";
			Bar_Menu_ExitBtn.normalSprite = "exit_normal";
			Bar_Menu_ExitBtn.pressedSprite = "exit_press";
			Bar_Menu_ExitBtn.hoverSprite = "exit_hover";
			Bar_Menu_HelpBtn.normalSprite = "help_normal";
			Bar_Menu_HelpBtn.pressedSprite = "help_press";
			Bar_Menu_HelpBtn.hoverSprite = "help_hover";
			Bar_Menu_HistoryBtn.normalSprite = "history_normal";
			Bar_Menu_HistoryBtn.pressedSprite = "history_press";
			Bar_Menu_HistoryBtn.hoverSprite = "history_hover";
			Bar_Menu_OptionBtn.normalSprite = "option_normal";
			Bar_Menu_OptionBtn.pressedSprite = "option_press";
			Bar_Menu_OptionBtn.hoverSprite = "option_hover";
		}
		else if (iUIType == 3)
		{
			Option_BG.spriteName = "volume_bg2_PB";
			Option_BG.MakePixelPerfect();
			Menu_BG.spriteName = "Menu_PB";
			Menu_BG.MakePixelPerfect();
			ToolBar_BG.spriteName = "toolbar_PB";
			ToolBar_BG.MakePixelPerfect();
			Bar_Menu_Btn.normalSprite = "help_normal_PB";
			Bar_Menu_Btn.pressedSprite = "help_press_PB";
			Bar_Menu_Btn.hoverSprite = "help_hover_PB";
			Bar_Menu_ExitBtn.normalSprite = "exit_normal_PB";
			Bar_Menu_ExitBtn.pressedSprite = "exit_press_PB";
			Bar_Menu_ExitBtn.hoverSprite = "exit_hover_PB";
			Bar_Menu_HelpBtn.normalSprite = "help_normal_PB";
			Bar_Menu_HelpBtn.pressedSprite = "help_press_PB";
			Bar_Menu_HelpBtn.hoverSprite = "help_hover_PB";
			Bar_Menu_HistoryBtn.normalSprite = "history_normal_PB";
			Bar_Menu_HistoryBtn.pressedSprite = "history_press_PB";
			Bar_Menu_HistoryBtn.hoverSprite = "history_hover_PB";
			Bar_Menu_OptionBtn.normalSprite = "option_normal_PB";
			Bar_Menu_OptionBtn.pressedSprite = "option_press_PB";
			Bar_Menu_OptionBtn.hoverSprite = "option_hover_PB";
		}
	}

	/// <summary>
	/// Walks every descendant of pRoot depth first and moves each BoxCollider's center down in y:
	/// by 10 for objects whose name contains "Option_Exit_Btn", by 18 for all others, logging the
	/// name in that case. Shifts are relative to the current center, so each call moves the
	/// colliders again. The result is null on every path.
	/// </summary>
	private GameObject FindChildBoxCollider(GameObject pRoot)
	{
		if (pRoot == null)
		{
			return null;
		}
		Transform component = pRoot.GetComponent<Transform>();
		foreach (Transform item in component)
		{
			GameObject gameObject = item.gameObject;
			BoxCollider component2 = gameObject.GetComponent<BoxCollider>();
			if (component2 != null)
			{
				// The continue also skips the recursion below, so children of an Option_Exit_Btn
				// object are not adjusted.
				if (gameObject.name.IndexOf("Option_Exit_Btn") != -1)
				{
					BoxCollider boxCollider = component2;
					Vector3 center = component2.center;
					float x = center.x;
					Vector3 center2 = component2.center;
					float y = center2.y - 10f;
					Vector3 center3 = component2.center;
					boxCollider.center = new Vector3(x, y, center3.z);
					continue;
				}
				BoxCollider boxCollider2 = component2;
				Vector3 center4 = component2.center;
				float x2 = center4.x;
				Vector3 center5 = component2.center;
				float y2 = center5.y - 18f;
				Vector3 center6 = component2.center;
				boxCollider2.center = new Vector3(x2, y2, center6.z);
				UnityEngine.Debug.Log(gameObject.name);
			}
			Transform component3 = item.gameObject.GetComponent<Transform>();
			if (component3.childCount != 0)
			{
				FindChildBoxCollider(item.gameObject);
			}
		}
		return null;
	}

	/// <summary>
	/// Applies saved sound options, resets the exchange rate to 100 and disables money-mode
	/// switching; callers that need other values set them after Start.
	/// </summary>
	private void Start()
	{
		InitOptionSetting();
		SetChangeRate(100f);
		SetMoneyCanChange(false);
		// Collider adjustment of MainScene happens only when the OS string contains "Windows 7",
		// the engine is in VIP mode and MainScene is assigned.
		if (SystemInfo.operatingSystem.IndexOf("Windows 7") != -1 && GameEngine.Instance().IsVIPMode() && MainScene != null)
		{
			FindChildBoxCollider(MainScene);
		}
		GameObject gameObject = GameObject.Find("Screen Mask Root (2D)/Camera/Anchor/Panel/MaskL");
		GameObject gameObject2 = GameObject.Find("Screen Mask Root (2D)/Camera/Anchor/Panel/MaskR");
		if (gameObject != null)
		{
			// Screen mask halves are pushed to x = -622 and 622; either is skipped if its path is
			// not found.
			gameObject.transform.localPosition = new Vector3(-622f, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
		}
		if (gameObject2 != null)
		{
			gameObject2.transform.localPosition = new Vector3(622f, gameObject2.transform.localPosition.y, gameObject2.transform.localPosition.z);
		}
		HideLock();
	}

	/// <summary>
	/// Advances the ticker at the fixed timestep. Once the position passes minus the measured text
	/// width the message is dropped; when nothing is showing, the next queued message is parsed and
	/// started at the right edge. Example: width 944, speed 3 and text 300 wide scroll from 944 to
	/// below -300, about 415 steps.
	/// </summary>
	private void FixedUpdate()
	{
		RunTrainPos -= fMoveSpeed;
		if (RunTrainPos < 0f - ShowStringSize)
		{
			RunTrainPos = RunTrainWidth + ShowStringSize;
			listShowTable.Clear();
		}
		if (m_List.Count > 0 && listShowTable.Count == 0)
		{
			AddRunTrainString(m_List[0]);
			RunTrainPos = RunTrainWidth;
			m_List.RemoveAt(0);
		}
	}

	/// <summary>
	/// Parses one bracket-markup message into colored segments by splitting on "[-]" and then on
	/// "]". Example: "ab[FF0000]Hi[-]" becomes "ab" in the default color and "Hi" with red 1, green
	/// 0, blue 0. Text without "]" becomes one default-colored segment.
	/// </summary>
	private void AddRunTrainString(string strShowData)
	{
		string[] array = strShowData.Split(new string[1]
		{
			"[-]"
		}, System.StringSplitOptions.None);
		// String.Split returns at least one element, so the else branch below is not reached by
		// this split.
		if (array.Length > 0)
		{
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i].Length != 0)
				{
					string text = array[i];
					string[] array2 = text.Split(new string[1]
					{
						"]"
					}, System.StringSplitOptions.None);
					if (array2.Length < 2)
					{
						GUIShowForLabel plainLabel = new GUIShowForLabel();
						plainLabel.ShowString = text;
						plainLabel.color = new UnityEngine.Color(255f, 255f, 255f);
						listShowTable.Add(plainLabel);
						continue;
					}
					GUIShowForLabel gUIShowForLabel = new GUIShowForLabel();
					gUIShowForLabel.ShowString = array2[1];
					string text2 = array2[0];
					int colorStart = text2.IndexOf('[');
					// Text before "[" is emitted as its own default-colored segment, and text2 is
					// trimmed to start at "[" so the fixed offsets below read the hex digits.
					if (colorStart > 0)
					{
						GUIShowForLabel prefixLabel = new GUIShowForLabel();
						prefixLabel.ShowString = text2.Substring(0, colorStart);
						prefixLabel.color = new UnityEngine.Color(255f, 255f, 255f);
						listShowTable.Add(prefixLabel);
						text2 = text2.Substring(colorStart);
					}
					// Reads characters 1 to 6 as three two-digit hex pairs and scales each to
					// 0..1, so "80" gives 128/255; a tag shorter than seven characters or with
					// non-hex digits throws here.
					string text3 = text2.Substring(1, 2);
					string text4 = text2.Substring(3, 2);
					string text5 = text2.Substring(5, 2);
					gUIShowForLabel.color = new UnityEngine.Color((float)System.Convert.ToInt32(text3, 16) / 255f, (float)System.Convert.ToInt32(text4, 16) / 255f, (float)System.Convert.ToInt32(text5, 16) / 255f);
					listShowTable.Add(gUIShowForLabel);
				}
			}
		}
		else
		{
			GUIShowForLabel gUIShowForLabel2 = new GUIShowForLabel();
			gUIShowForLabel2.ShowString = strShowData;
			gUIShowForLabel2.color = new UnityEngine.Color(255f, 255f, 255f);
			listShowTable.Add(gUIShowForLabel2);
		}
	}

	/// <summary>
	/// Draws the ticker background and then each segment left to right from RunTrainPos, advancing
	/// by each segment's measured width. The summed width is stored in ShowStringSize for
	/// FixedUpdate.
	/// </summary>
	private void RunTrainWindow(int windowID)
	{
		GUI.DrawTexture(new Rect(0f, 0f, RunTrainWidth, 20f), txBkImage);
		float num = 0f;
		for (int i = 0; i < listShowTable.Count; i++)
		{
			GUIStyle gUIStyle = new GUIStyle();
			gUIStyle.fontSize = 14;
			// Width is measured with the skin's label style at font size 14 while drawing uses
			// gUIStyle, so both sizes are set to 14 to keep them matching.
			GUI.skin.label.fontSize = 14;
			gUIStyle.alignment = TextAnchor.MiddleLeft;
			gUIStyle.normal.textColor = listShowTable[i].color;
			string showString = listShowTable[i].ShowString;
			vec = GUI.skin.label.CalcSize(new GUIContent(showString));
			GUI.Label(new Rect(RunTrainPos + num, 0f, vec.x, vec.y), showString, gUIStyle);
			num += vec.x;
		}
		ShowStringSize = num;
	}

	/// <summary>
	/// The tip style is built lazily on the first call because GUI.skin may only be read inside
	/// OnGUI.
	/// </summary>
	private void OnGUI()
	{
		if (m_guiStyleTip == null)
		{
			m_guiStyleTip = new GUIStyle(GUI.skin.textArea);
			m_guiStyleTip.wordWrap = true;
			m_guiStyleTip.alignment = TextAnchor.MiddleCenter;
		}
		if (listShowTable.Count > 0)
		{
			// Centers the ticker on screen, then shifts it by the broadcast offset; for a 1280
			// wide screen and width 944 the left edge is 168 + RunTrainLeft.
			Rect screenRect = new Rect((float)(Screen.width / 2) - RunTrainWidth / 2f + RunTrainLeft, RunTrainTop, RunTrainWidth, 20f);
			GUI.Window(0, screenRect, RunTrainWindow, string.Empty, GUIStyle.none);
		}
		// Draws the lock tip as a 160 by 80 box placed 80 left of and 100 above the cursor, with
		// its left edge clamped at 0.
		if (m_sCurrentTipText != string.Empty)
		{
			float x = Event.current.mousePosition.x;
			float y = Event.current.mousePosition.y;
			float num = x - 80f;
			float num2 = y - 100f;
			if (num < 0f)
			{
				num = 0f;
			}
			Rect position = new Rect(num, num2, 160f, 80f);
			GUI.TextArea(position, m_sCurrentTipText, m_guiStyleTip);
		}
	}

	/// <summary>
	/// Finds the component by its fixed scene path on every call; logs a warning and returns null
	/// when the object is missing.
	/// </summary>
	public static TopViewModel Instance()
	{
		GameObject gameObject = GameObject.Find("TopframeContainer/TopFrameViewModel");
		if (gameObject != null)
		{
			return gameObject.GetComponent<TopViewModel>();
		}
		UnityEngine.Debug.LogWarning("Error! can not find TopViewModel GameObject");
		return null;
	}

	public void SetSignal(SingnalType type)
	{
	}

	/// <summary>
	/// Reapplies the default money mode and currency symbol from GameSetting each time the frame is
	/// shown or hidden.
	/// </summary>
	public void ShowHideTopFrame(bool flag)
	{
		SetMoneyMode(lannelio.GameSetting.instance.GetDefaultMoneyMode());
		SetCurrencyText(lannelio.GameSetting.instance.GetCurrentSymbol());
		View.gameObject.SetActive(flag);
	}

	/// <summary>
	/// Example: 12345 shows "123.45" as money and, at rate 100, 123 credits.
	/// </summary>
	public void SetMoney(uint Money)
	{
		m_nowMoney = Money;
		double num = (double)m_nowMoney;
		Bar_MoneyLabel.text = (num / 100.0).ToString("0.00");
		Bar_Credit.text = GetCredit().ToString();
	}

	public float GetRealMoney()
	{
		return (float)m_nowMoney / 100f;
	}

	public uint GetMoney()
	{
		return m_nowMoney;
	}

	/// <summary>
	/// Formats the exchange rate as "1 = " plus symbol plus rate / 100; a rate of 250 gives "1 = "
	/// + symbol + "2.5".
	/// </summary>
	public string GetMoneyText()
	{
		int num = 1;
		float num2 = m_ChangeRate / 100f;
		return num + " = " + lannelio.GameSetting.instance.GetCurrentSymbol() + num2;
	}

	public void SetChangeRate(float val)
	{
		m_ChangeRate = val;
	}

	public void SetMoneyCanChange(bool val)
	{
		m_bCanChangeMoney = val;
	}

	/// <summary>
	/// Mode 1 shows currency and money labels and hides credits; mode 2 does the reverse.
	/// </summary>
	public void SetMoneyMode(int iMode)
	{
		if (iMode != 1 && iMode != 2)
		{
			iMode = 1;
		}
		m_iMoneyMode = iMode;
		if (m_iMoneyMode == 1)
		{
			if (Bar_Currency.gameObject != null)
			{
				Bar_Currency.gameObject.SetActive(true);
			}
			if (Bar_MoneyLabel.gameObject != null)
			{
				Bar_MoneyLabel.gameObject.SetActive(true);
			}
			if (Bar_Credit.gameObject != null)
			{
				Bar_Credit.gameObject.SetActive(false);
			}
		}
		else if (m_iMoneyMode == 2)
		{
			if (Bar_Currency.gameObject != null)
			{
				Bar_Currency.gameObject.SetActive(false);
			}
			if (Bar_MoneyLabel.gameObject != null)
			{
				Bar_MoneyLabel.gameObject.SetActive(false);
			}
			if (Bar_Credit.gameObject != null)
			{
				Bar_Credit.gameObject.SetActive(true);
			}
		}
	}

	protected void SetCurrencyText(string currency)
	{
		Bar_Currency.text = currency;
	}

	public void SetPointText(string point)
	{
		Bar_Point.gameObject.SetActive(true);
		Bar_Point.text = point;
	}

	/// <summary>
	/// Integer division truncates: 12399 at rate 100 gives 123.
	/// </summary>
	public uint GetCredit()
	{
		uint num = m_nowMoney / (uint)m_ChangeRate;
		return num;
	}

	public void SetMessage(string msg)
	{
		Bar_MessageLabel.color = UnityEngine.Color.cyan;
		Bar_MessageLabel.text = msg;
	}

	/// <summary>
	/// Turns HTML-style font tags into the bracket markup AddRunTrainString expects and queues the
	/// result: "&lt;font color='#00FF00'&gt;Go&lt;/font&gt;" becomes "[00FF00]Go[-]", and bold tags
	/// are dropped.
	/// </summary>
	public void AddBroadcastMessage(string msg)
	{
		string text = msg;
		text = text.Replace("<font color='#", "[");
		text = text.Replace("'>", "]");
		text = text.Replace("<b>", string.Empty);
		text = text.Replace("</b>", string.Empty);
		text = text.Replace("</font>", "[-]");
		m_List.Add(text);
	}

	/// <summary>
	/// Sets the ticker's horizontal offset and width; the background texture takes the width as its
	/// x scale and the offset as its x position.
	/// </summary>
	public void SetBroadcastSetting(bool bVisible, int iOffsetX, int iWidth)
	{
		m_bBradcastVisible = bVisible;
		m_iBroadcastOffset = iOffsetX;
		RunTrainLeft = iOffsetX;
		RunTrainWidth = iWidth;
		BroadcastUIBG.transform.localScale = new Vector3(iWidth, BroadcastUIBG.transform.localScale.y, BroadcastUIBG.transform.localScale.z);
		BroadcastUIBG.transform.localPosition = new Vector3(iOffsetX, BroadcastUIBG.transform.localPosition.y, BroadcastUIBG.transform.localPosition.z);
	}

	public void SetBroadcastTop(int iTop)
	{
		RunTrainTop = iTop;
	}

	public void SetVersionText(string VersionText)
	{
		OptionVersionText.text = VersionText;
	}

	/// <summary>
	/// Hover on the lock icon copies the stored tip into the text OnGUI draws; leaving clears it,
	/// which stops the tip from being drawn.
	/// </summary>
	private void LockHover(GameObject button, bool bkind)
	{
		if (bkind)
		{
			m_sCurrentTipText = m_sLockTipText;
		}
		else
		{
			m_sCurrentTipText = string.Empty;
		}
	}

	public void ShowLock()
	{
		Bar_Lock.gameObject.SetActive(true);
	}

	public void HideLock()
	{
		Bar_Lock.gameObject.SetActive(false);
	}

	public void SetLockTipText(string sTipText)
	{
		m_sLockTipText = sTipText;
	}

	/// <summary>
	/// Dispatches every hooked button by substring of its object name, taking the first branch that
	/// matches.
	/// </summary>
	private void ButtonClick(GameObject obj)
	{
		DebugConsole.Log("ButtonClick(" + obj.name + ")");
		if (obj.name.Contains("Bar_MenuBtn"))
		{
			Bar_Menu.SetActive(!Bar_Menu.activeSelf);
		}
		else if (obj.name.Contains("Bar_Menu_XBtn"))
		{
			Bar_Menu.SetActive(false);
		}
		else if (obj.name.Contains("Bar_Menu_OptionBtn"))
		{
			UpdateOptionSetting();
			OptionUIPanel.gameObject.SetActive(true);
			Bar_Menu.SetActive(false);
		}
		else if (obj.name.Contains("Bar_Menu_HistoryBtn"))
		{
			Bar_Menu.SetActive(false);
			GameEngine.Instance().ShowHistoryPage();
		}
		else if (obj.name.Contains("Bar_Menu_HelpBtn"))
		{
			Bar_Menu.SetActive(false);
			GameEngine.Instance().ShowHelpPage();
		}
		else if (obj.name.Contains("Bar_Menu_ExitBtn"))
		{
			GameEngine.Instance().askCloseGame();
			Bar_Menu.SetActive(false);
		}
		else if (obj.name.Contains("Option_Exit_Btn"))
		{
			OptionUIPanel.gameObject.SetActive(false);
		}
		else if (obj.name.Contains("Option_MusicMuteOff_Btn"))
		{
			lannelio.SoundManager.Instance().SetMusicMute(true);
			UpdateOptionSetting();
		}
		else if (obj.name.Contains("Option_MusicMuteOn_Btn"))
		{
			lannelio.SoundManager.Instance().SetMusicMute(false);
			UpdateOptionSetting();
		}
		else if (obj.name.Contains("Option_SoundMuteOff_Btn"))
		{
			lannelio.SoundManager.Instance().SetSoundMute(true);
			UpdateOptionSetting();
		}
		else if (obj.name.Contains("Option_SoundMuteOn_Btn"))
		{
			lannelio.SoundManager.Instance().SetSoundMute(false);
			UpdateOptionSetting();
		}
		else if (obj.name.Contains("Option_MusicVolumeDown_Btn"))
		{
			float musicVolume = lannelio.SoundManager.Instance().GetMusicVolume();
			// 0.0714285746 is 1/14, one step of the 14-segment volume bar drawn by
			// UpdateOptionSetting.
			musicVolume -= 0.0714285746f;
			lannelio.SoundManager.Instance().SetMusicVolume(musicVolume);
			UpdateOptionSetting();
		}
		else if (obj.name.Contains("Option_MusicVolumeUp_Btn"))
		{
			float musicVolume2 = lannelio.SoundManager.Instance().GetMusicVolume();
			musicVolume2 += 0.0714285746f;
			lannelio.SoundManager.Instance().SetMusicVolume(musicVolume2);
			UpdateOptionSetting();
		}
		else if (obj.name.Contains("Option_SoundVolumeDown_Btn"))
		{
			float soundVolume = lannelio.SoundManager.Instance().GetSoundVolume();
			soundVolume -= 0.0714285746f;
			lannelio.SoundManager.Instance().SetSoundVolume(soundVolume);
			UpdateOptionSetting();
		}
		else if (obj.name.Contains("Option_SoundVolumeUp_Btn"))
		{
			float soundVolume2 = lannelio.SoundManager.Instance().GetSoundVolume();
			soundVolume2 += 0.0714285746f;
			lannelio.SoundManager.Instance().SetSoundVolume(soundVolume2);
			UpdateOptionSetting();
		}
		else if (obj.name.Contains("Option_FullScreen_Off_Cb"))
		{
			if (Screen.fullScreen)
			{
				Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, false, 30);
				OptionUIPanel.gameObject.SetActive(false);
			}
			UpdateOptionSetting();
		}
		else if (obj.name.Contains("Option_FullScreen_On_Cb"))
		{
			if (!Screen.fullScreen)
			{
				Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true, 30);
				OptionUIPanel.gameObject.SetActive(false);
			}
			UpdateOptionSetting();
		}
		else if (obj.name.Contains("Option_Quality_High_Cb"))
		{
			if (QualitySettings.GetQualityLevel() != 1)
			{
				QualitySettings.SetQualityLevel(1);
				OptionUIPanel.gameObject.SetActive(false);
			}
			UpdateOptionSetting();
		}
		else if (obj.name.Contains("Option_Quality_Low_Cb"))
		{
			if (QualitySettings.GetQualityLevel() != 0)
			{
				QualitySettings.SetQualityLevel(0);
				OptionUIPanel.gameObject.SetActive(false);
			}
			UpdateOptionSetting();
		}
		else if (obj.name.Contains("Bar_MoneyArea") && m_bCanChangeMoney)
		{
			if (m_iMoneyMode == 1)
			{
				SetMoneyMode(2);
			}
			else if (m_iMoneyMode == 2)
			{
				SetMoneyMode(1);
			}
		}
	}

	/// <summary>
	/// Pushes the saved mute flags and volumes into SoundManager; Start calls this before the
	/// options panel is ever shown.
	/// </summary>
	private void InitOptionSetting()
	{
		lannelio.OptionItem optionItem = lannelio.OptionSetting.instance.GetOptionItem();
		lannelio.SoundManager.Instance().SetSoundMute(optionItem.m_bSoundMute);
		lannelio.SoundManager.Instance().SetMusicMute(optionItem.m_bMusicMute);
		lannelio.SoundManager.Instance().SetSoundVolume(optionItem.m_fSoundVolume);
		lannelio.SoundManager.Instance().SetMusicVolume(optionItem.m_fMusicVolume);
	}

	/// <summary>
	/// Refreshes the options panel from SoundManager, then writes the current sound state back into
	/// the option item and saves it, so every button that calls this also persists the settings.
	/// </summary>
	private void UpdateOptionSetting()
	{
		bool soundIsMute = lannelio.SoundManager.Instance().GetSoundIsMute();
		if (soundIsMute)
		{
			OptionSoundMuteOnBtn.gameObject.SetActive(true);
			OptionSoundMuteOffBtn.gameObject.SetActive(false);
		}
		else
		{
			OptionSoundMuteOnBtn.gameObject.SetActive(false);
			OptionSoundMuteOffBtn.gameObject.SetActive(true);
		}
		bool musicIsMute = lannelio.SoundManager.Instance().GetMusicIsMute();
		if (musicIsMute)
		{
			OptionMusicMuteOnBtn.gameObject.SetActive(true);
			OptionMusicMuteOffBtn.gameObject.SetActive(false);
		}
		else
		{
			OptionMusicMuteOnBtn.gameObject.SetActive(false);
			OptionMusicMuteOffBtn.gameObject.SetActive(true);
		}
		float soundVolume = lannelio.SoundManager.Instance().GetSoundVolume();
		// Segment i is lit when i/14 is below the volume; at volume 0.5 segments 0 to 6 light.
		// Sprite names use i + 1 padded to three digits, so i = 0 gives "001" and i = 11 gives
		// "012".
		for (int i = 0; i < 14; i++)
		{
			float num = (float)(i * 1) / 14f;
			string text = "0";
			if (i + 1 >= 10)
			{
				text += (i + 1).ToString();
			}
			else
			{
				text = text + "0" + (i + 1).ToString();
			}
			if (num < soundVolume)
			{
				OptionSoundVolumeBar[i].spriteName = "volume_light_" + text;
				OptionSoundVolumeBar[i].MakePixelPerfect();
			}
			else
			{
				OptionSoundVolumeBar[i].spriteName = "volume_dark_" + text;
				OptionSoundVolumeBar[i].MakePixelPerfect();
			}
		}
		float musicVolume = lannelio.SoundManager.Instance().GetMusicVolume();
		for (int j = 0; j < 14; j++)
		{
			float num2 = (float)(j * 1) / 14f;
			string text2 = "0";
			if (j + 1 >= 10)
			{
				text2 += (j + 1).ToString();
			}
			else
			{
				text2 = text2 + "0" + (j + 1).ToString();
			}
			if (num2 < musicVolume)
			{
				OptionMusicVolumeBar[j].spriteName = "volume_light_" + text2;
				OptionMusicVolumeBar[j].MakePixelPerfect();
			}
			else
			{
				OptionMusicVolumeBar[j].spriteName = "volume_dark_" + text2;
				OptionMusicVolumeBar[j].MakePixelPerfect();
			}
		}
		OptionVersionText.text = string.Empty;
		OptionVersionText.text = lannelio.Version.VERSION;
		lannelio.OptionItem optionItem = lannelio.OptionSetting.instance.GetOptionItem();
		optionItem.m_bSoundMute = lannelio.SoundManager.Instance().GetSoundIsMute();
		optionItem.m_bMusicMute = lannelio.SoundManager.Instance().GetMusicIsMute();
		optionItem.m_fSoundVolume = lannelio.SoundManager.Instance().GetSoundVolume();
		optionItem.m_fMusicVolume = lannelio.SoundManager.Instance().GetMusicVolume();
		lannelio.OptionSetting.instance.SaveOption();
	}

	private void OnActivate()
	{
		DebugConsole.Log("OnActivate");
	}

	/// <summary>
	/// Raises ExplainEvent for objects whose name contains "_explain".
	/// </summary>
	private void ButtonClickShowUI(GameObject obj)
	{
		if (obj.name.Contains("_explain") && this.ExplainEvent != null)
		{
			this.ExplainEvent();
		}
	}

	/// <summary>
	/// Routes message box clicks by name suffix ("_OK", "_NO", "_Confirm") to the matching event.
	/// </summary>
	private void ButtonClickMessageUI(GameObject obj)
	{
		if (obj.name.Contains("_OK"))
		{
			if (messageYesEvent != null)
			{
				messageYesEvent();
			}
		}
		else if (obj.name.Contains("_NO"))
		{
			if (messageNoEvent != null)
			{
				messageNoEvent();
			}
		}
		else if (obj.name.Contains("_Confirm") && messageConfirmEvent != null)
		{
			messageConfirmEvent();
		}
	}

	/// <summary>
	/// Replaces every message handler list with DefaultBtn_CloseWindow, dropping earlier callbacks
	/// so any button or timeout closes the box.
	/// </summary>
	public void ClearMessageEvent()
	{
		messageConfirmEvent = DefaultBtn_CloseWindow;
		messageYesEvent = DefaultBtn_CloseWindow;
		messageNoEvent = DefaultBtn_CloseWindow;
		messageTimeOutEvent = DefaultBtn_CloseWindow;
	}

	public bool IsShowMessageUI()
	{
		return MessageUIPanel.gameObject.activeSelf;
	}

	/// <summary>
	/// Hiding resets the priority to None so the next ShowMessageUI call is accepted.
	/// </summary>
	public void ShowHideMessageUI(bool flag)
	{
		MessageUIPanel.gameObject.SetActive(flag);
		if (!flag)
		{
			CurrentMsgUIPriority = TopViewModel.MessageUI_Priority.None;
		}
	}

	/// <summary>
	/// Lower enum values rank higher, and a message is refused when the box already holds a higher
	/// one. Example: with a Warning (1) open, Common (2) is ignored, while Warning or Critical (0)
	/// replaces it; with nothing open (None, 3) all are accepted. Callbacks are added after the
	/// default close handler, so they run after the box closes.
	/// </summary>
	public void ShowMessageUI(MessageUI_Priority r_Type, MessageUI_BtnType r_BtnType, string r_Content, TopMenuEventDelegate r_CallbackOK = null, TopMenuEventDelegate r_CallbackCancel = null, int CountDownSecond = 0, TopMenuEventDelegate r_CallbackTimeOut = null)
	{
		if (CurrentMsgUIPriority < r_Type)
		{
			return;
		}
		ClearMessageEvent();
		MessageUIPanel.gameObject.SetActive(true);
		MessageUIConfirmButton.gameObject.SetActive(false);
		MessageUIOKButton.gameObject.SetActive(false);
		MessageUINOButton.gameObject.SetActive(false);
		switch (r_BtnType)
		{
		case MessageUI_BtnType.OnlyConfirm:
			MessageUIConfirmButton.gameObject.SetActive(true);
			if (r_CallbackOK != null)
			{
				messageConfirmEvent += r_CallbackOK;
			}
			break;
		case MessageUI_BtnType.YesNo:
			MessageUIOKButton.gameObject.SetActive(true);
			MessageUINOButton.gameObject.SetActive(true);
			if (r_CallbackOK != null)
			{
				messageYesEvent += r_CallbackOK;
			}
			if (r_CallbackCancel != null)
			{
				messageNoEvent += r_CallbackCancel;
			}
			break;
		case MessageUI_BtnType.None:
			if (r_CallbackOK != null)
			{
				messageConfirmEvent += r_CallbackOK;
			}
			break;
		}
		messageCurrentCountTime = CountDownSecond;
		messageCountDownTimer = CountDownSecond;
		messageCountDownStr = string.Empty;
		// With a countdown, "%s" in the text shows whole seconds left, starting at
		// CountDownSecond, and the template is kept for Update.
		if (CountDownSecond > 0)
		{
			int num = (int)messageCountDownTimer;
			if (r_CallbackTimeOut != null)
			{
				messageTimeOutEvent += r_CallbackTimeOut;
			}
			messageCountDownStr = r_Content;
			r_Content = r_Content.Replace("%s", num.ToString());
		}
		CurrentMsgUIPriority = r_Type;
		MessageUILabel.color = UnityEngine.Color.white;
		MessageUILabel.text = r_Content;
		// Blocks key handling until every key has been released, so a key already down when the
		// box opens is not taken as input for it.
		m_bStopGetKey = true;
	}

	private void DefaultBtn_CloseWindow()
	{
		MessageUIPanel.gameObject.SetActive(false);
		CurrentMsgUIPriority = TopViewModel.MessageUI_Priority.None;
		messageCurrentCountTime = 0f;
		messageCountDownTimer = 0f;
		messageCountDownStr = string.Empty;
	}

	public void SetMessageUILabelText(string text)
	{
		MessageUILabel.color = UnityEngine.Color.white;
		MessageUILabel.text = text;
	}

	public void EnableExplain(bool flag)
	{
	}

	/// <summary>
	/// Counts down an open message box: with 5 seconds the label shows 5, then 4 once 0.3 s have
	/// passed, as the timer truncates. At zero the timeout event fires; with the handlers
	/// ShowMessageUI installs, the default close zeroes messageCurrentCountTime, so the countdown
	/// stops after one firing.
	/// </summary>
	private void Update()
	{
		if (messageCurrentCountTime > 0f)
		{
			messageCountDownTimer -= Time.deltaTime;
			if (messageCountDownTimer > 0f)
			{
				int num = (int)messageCountDownTimer;
				MessageUILabel.text = messageCountDownStr.Replace("%s", num.ToString());
			}
			else if (messageTimeOutEvent != null)
			{
				messageTimeOutEvent();
			}
		}
		if (!Input.anyKeyDown && m_bStopGetKey)
		{
			m_bStopGetKey = false;
		}
		// A keyboard key, not left or right mouse, pressed while a confirm-only box is open sets
		// the flag again.
		if (!m_bStopGetKey && Input.anyKeyDown && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1) && IsShowMessageUI() && MessageUIConfirmButton.gameObject.activeSelf)
		{
			m_bStopGetKey = true;
		}
	}

	public enum MessageUI_BtnType
	{
		OnlyConfirm = 0,
		YesNo = 1,
		None = 2
	}

	/// <summary>
	/// Lower values rank higher in ShowMessageUI; None marks a closed message box.
	/// </summary>
	public enum MessageUI_Priority
	{
		Critical = 0,
		Warning = 1,
		Common = 2,
		None = 3
	}

	public enum SingnalType
	{
		None = 1,
		Minimal = 2,
		Medium = 3,
		Strong = 4,
		Max = 5
	}

	public delegate void TopMenuEventBoolDelegate(bool flag);

	public delegate void TopMenuEventDelegate();
}
