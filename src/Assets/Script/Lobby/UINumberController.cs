/*
 * Drives the game HUD numbers and win counters. Once the join-room ack arrives, Update fills the
 * hot and cold number labels, the factor, the bet and win labels and the colour bar from the
 * client's join data. SetBigWin and SetMegaWin store a digit string and a start time for each
 * slot. Each frame, Update then calls the matching counter, which spins each digit through 0 to 9
 * before it settles. This continues until ShowBigWinEndNum or ShowMegaWinEndNum writes the final
 * digits and clears the string. Showing a win panel pauses music, and Update resumes it once all
 * three panels are hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class UINumberController : MonoBehaviour {
	public UILabel MaximumNumber;

	public UILabel MinimumNumber;

	public UILabel BetNumber;

	public UILabel WinNumber;

	public UILabel FactorNumber;
	///////////////////////////////////////////////////
	static int MegaWinSpriteMaxSize = 6;
	
	/// <summary>
	/// Big-win digit slots. With the six mega-win and three you-win slots, this limits how many
	/// digits an amount may have once its decimal point is removed.
	/// </summary>
	static int NumberSpriteMaxSize = 4;
	
	static int YouWinNumberMaxSize = 3;
	
	/// <summary>
	/// Four labels each for hot numbers, cold numbers and their counts, filled once from the first
	/// eight entries of the join-room lists.
	/// </summary>
	public UILabel[] HotNumber = new UILabel[4];
	
	public UILabel[] ColdNumber = new UILabel[4];
	
	public UILabel[] HotNumberCount = new UILabel[4];
	
	public UILabel[] ColdNumberCount = new UILabel[4];
	
	/************************************************/
	// big win number
	
	public GameObject BigWinPanel;

	public GameObject YouWinPanel;	

	public GameObject MegaWinPanel;

	/// <summary>
	/// SetMegaWin shifts this 45 units left for each unused mega-win slot.
	/// </summary>
	public GameObject MegaWinNumberObjectPostion;
	
	/// <summary>
	/// Found by hierarchy path in Start; its x position is set from how many digits are visible.
	/// </summary>
	GameObject BigWinNumberPanel;
	
	GameObject MegaWinNumberPanel;
	
	GameObject[] MegaWinNumberObject = new GameObject[MegaWinSpriteMaxSize];
	
	GameObject[] NumberObject = new GameObject[NumberSpriteMaxSize];
	
	GameObject[] YouWinNumberObject = new GameObject[YouWinNumberMaxSize];
	
	/// <summary>
	/// Sprite names from the big-win digit atlas, read once in Start. The big and mega counters
	/// index this list by digit value, so entry n must be digit n's sprite.
	/// </summary>
	List<string> mSpriteNames = new List<string>();
	
	UISprite[] mNumberSprite = new UISprite[NumberSpriteMaxSize];
	
	UISprite[] mYouWinNumberSprite = new UISprite[YouWinNumberMaxSize];
	
	UISprite[] mMegaWinNumberSprite = new UISprite[MegaWinSpriteMaxSize];
	
	/// <summary>
	/// The you-win atlas's sprite names, indexed by digit value in the same way.
	/// </summary>
	List<string> mYouWinSpriteNames = new List<string>();
	
	/// <summary>
	/// Digits of the pending big-win amount. While the string is non-empty, Update keeps calling
	/// ShowBigWinCountNum; ShowBigWinEndNum empties it.
	/// </summary>
	string strBigWinShowNum = string.Empty;
	
	string strMegaWinShowNum = string.Empty;
	
	/// <summary>
	/// Seconds since the last SetBigWin or SetMegaWin. Both counters share it, so while both
	/// strings are non-empty it gains two frame times per Update.
	/// </summary>
	float fCountTime;
	
	/// <summary>
	/// Start time in seconds for each slot. A value of 0 keeps the slot hidden, a value below -0.1
	/// shows its final digit at once, and any other value makes the slot spin once fCountTime
	/// passes it.
	/// </summary>
	float[] fObjectCountTime = new float[NumberSpriteMaxSize];
	
	/// <summary>
	/// The final digit each big-win slot settles on.
	/// </summary>
	int[] nObjectNum = new int[NumberSpriteMaxSize];
	
	float[] fMegaWinObjectCountTime = new float[MegaWinSpriteMaxSize];
	
	int[] nMegaWinObjectNum = new int[MegaWinSpriteMaxSize];
	
	float mDelta = 0;
	
	int mIndex = 0;
	
	int mFPS = 20;
	
	bool mLoop = true;
	
	bool[] ShowStatNum = new bool[10];
	
	float fTempShowCountTime;
	
	static float fShowCountNumTime = 3.0f;
	
	static float fWaitShowNumTime = 3f;
	
	int MaxNumShowCount;
	
	public bool loop
	{
		get { return mLoop; }
		set { mLoop = value; }
	}
	/// <summary>
	/// Set when a win panel pauses the music; Update clears it and resumes the music after all
	/// three win panels close.
	/// </summary>
	bool SetMusicPause = false;
	
	/// <summary>
	/// Seconds a spinning digit stays on one value; a digit settles after 20 such steps.
	/// </summary>
	float m_CountTimeLevel;
	/// <summary>
	/// Makes the room-info fill in Update run only once.
	/// </summary>
	bool isRoomInfoShown = false;

	///////////////////////////////////////////////////
	[SerializeField]
	public float MaxBarLength = 270.0f;
	/// <summary>
	/// UpdateBar sets the x scale of entries 0 and 1 to MaxBarLength times the bar's fraction.
	/// </summary>
	[SerializeField]
	public GameObject[] ColorBar = new GameObject[3];
	
	/// <summary>
	/// Percentage labels for the red bar, the green bar and the remainder.
	/// </summary>
	[SerializeField]
	public UILabel[] ColorBarValue = new UILabel[3];
	
	// Use this for initialization
	void Start () 
	{
		// Finds mega-win digit objects NUMBER_1 to NUMBER_6 by fixed hierarchy path; a missing
		// object leaves its slot and sprite null.
		for ( int i = 0 ; i < MegaWinSpriteMaxSize; i++)
		{
			string strName = (i + 1).ToString();
			MegaWinNumberObject[i] = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/UI Set/MEGA WIN Panel/MEGA WIN/NUMBER/" + "NUMBER_" + strName + " (BIG WIN NUMBER)");
			if(MegaWinNumberObject[i] != null)
			{
				mMegaWinNumberSprite[i] = MegaWinNumberObject[i].GetComponent<UISprite>() as UISprite;
			}
		}
		MegaWinNumberPanel = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/UI Set/MEGA WIN Panel/MEGA WIN/NUMBER");
		// The mega-win panel starts hidden.
		MegaWinPanel.SetActive(false);
		for(int i = 0; i < NumberSpriteMaxSize; i++)
		{
			string strName = (i+1).ToString();
			NumberObject[i] = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/UI Set/BIG WIN Panel/BIG WIN/NUMBER/" + "NUMBER_" + strName + " (BIG WIN NUMBER)");
			if(NumberObject[i] != null)
			{
				mNumberSprite[i] = NumberObject[i].GetComponent<UISprite>() as UISprite;
				// Sprite names come only from the first big-win sprite found, so every big-win
				// slot, and the mega-win slots that reuse this list, must share that atlas's
				// order.
				if(mNumberSprite[i] != null && mSpriteNames.Count == 0)
				{
					foreach (UISpriteData sprite in mNumberSprite[i].atlas.spriteList) mSpriteNames.Add(sprite.name);
				}
			}
		}
		BigWinNumberPanel = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/UI Set/BIG WIN Panel/BIG WIN/NUMBER");
		
		for(int i = 0; i < YouWinNumberMaxSize; i++)
		{
			string strName = (i+1).ToString();
			YouWinNumberObject[i] = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/UI Set/You WIN Panel/You WIN/NUMBER/" + "NUMBER_" + strName + " (BIG WIN NUMBER)");
			if(YouWinNumberObject[i] != null)
			{
				mYouWinNumberSprite[i] = YouWinNumberObject[i].GetComponent<UISprite>() as UISprite;
				// The you-win names are collected once, from the first you-win sprite found.
				if(mYouWinNumberSprite[i] != null && mYouWinSpriteNames.Count == 0)
				{
					foreach (UISpriteData sprite in mYouWinNumberSprite[i].atlas.spriteList) mYouWinSpriteNames.Add(sprite.name);
				}
			}
		}
	}
	/* 
	 * 
	 * 統一的處理 錯誤的 各個panel 結果顯示的地方是在判斷一次 joinrackack已經的到對應的資料
	 * */
	// Update is called once per frame
	void Update () {
		// 中獎數值的變化
		if(strBigWinShowNum.Length != 0)
			ShowBigWinCountNum(Time.deltaTime);
		// Each counter keeps running while its digit string is non-empty.
		if(strMegaWinShowNum.Length != 0)
			ShowMegaWinCountNum(Time.deltaTime);
		if(SetMusicPause)
		{
			// Music resumes only after the big, mega and you-win panels are all inactive.
			if(BigWinPanel.activeSelf == false && MegaWinPanel.activeSelf == false && YouWinPanel.activeSelf == false)
			{
				SetMusicPause = false;
				GameEngine.Instance().SetMusicPause(false);
			}
		}
		
		// The first frame with the ack sets the flag and falls through; every other frame returns
		// here, so the code below runs once.
		if(isRoomInfoShown == false && SicBo3D.SicBo3DGameClient.isJoinRoomAck == true)
		{
			isRoomInfoShown = true;
		}
		else
			return;
		List<uint> hotnumber;
		List<uint> coldnumber;
		List<string> hotnumberFoCive = new List<string>();
		List<string> coldnumberFoCive = new List<string>();
		
		List<string> hotnumberCount = new List<string>();
		List<string> coldnumberCount = new List<string>();
		
		// An as-cast yields null if the field is not a List<uint>. Each list holds pairs, with the
		// number at an even index and its count at the next odd one.
		hotnumber = SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecHotNumber as List<uint>;
		coldnumber = SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecColdNumber as List<uint>;
		
		for(int i = 0; i < 8; i+=2)
		{
			if(hotnumber != null && coldnumber != null)
			{
				// Example: a hot list starting 5, 12, 9, 10 gives numbers 5 and 9 with counts 12
				// and 10.
				hotnumberFoCive.Add(hotnumber[i].ToString());
				coldnumberFoCive.Add(coldnumber[i].ToString());
				
				hotnumberCount.Add(hotnumber[i+1].ToString());
				coldnumberCount.Add(coldnumber[i+1].ToString());
			}
		}
		
		UpdateHotNumber(hotnumberFoCive);
		UpdateColdNumber(coldnumberFoCive);
		UpdateHotNumberCount(hotnumberCount);
		UpdateColdNumberCount(coldnumberCount);
		
		// The cast binds before the division, so the ratio divides as a float: 250 becomes "2.50".
		float factor =(float) SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio / 100;
		SetFactorNumber(factor.ToString("0.00"));
		UpdateBetNumber("0.00");
		UpdateWinNumber("0.00");
		
		// Roll counts at index 2 and index 0, divided by 100, give the red and green fractions;
		// for example, 45 becomes 0.45.
		float red_value =(float) SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecRollCount[2] / 100;
		float green_value = (float)SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecRollCount[0] / 100;
		UpdateBar(red_value,green_value);
		
		// The big-win and you-win panels are hidden once the room data is in place.
		BigWinPanel.SetActive(false);
		YouWinPanel.SetActive(false);
	}

	
	void SetFactorNumber(string str)
	{
		FactorNumber.text = str;
	}
	// hot
	public void UpdateHotNumber(List<string> list)
	{
		// The list needs at least four entries; entry i goes to label i. The three methods below
		// follow the same rule.
		for(int i = 0; i < 4; i++)
		{
			HotNumber[i].text = list[i];
		}
	}
	public void UpdateColdNumber(List<string> list)
	{
		for(int i = 0; i < 4; i++)
		{
			ColdNumber[i].text = list[i];
		}
	}
	
	public void UpdateHotNumberCount(List<string> list)
	{
		for(int i = 0; i < 4; i++)
		{
			HotNumberCount[i].text = list[i];
		}
	}
	public void UpdateColdNumberCount(List<string> list)
	{
		for(int i = 0; i < 4; i++)
		{
			ColdNumberCount[i].text = list[i];
		}
	}
	public void UpdateMaximumNumber(string str)
	{
		MaximumNumber.text = str;
	}
	
	public void UpdateMinimumNumber(string str)
	{
		MinimumNumber.text = str;
	}
	
	public void UpdateBetNumber(string str)
	{
		BetNumber.text = str;
	}
	
	public void UpdateWinNumber(string str)
	{
		WinNumber.text = str;
	}
	
	// 設置 進度
	public void UpdateBar(float red_value, float green_value)
	{
		// Only the x scale varies, while y stays 14 and z stays 1. With a length of 270, a red
		// fraction of 0.45 gives a width of 121.5.
		Vector3 zero = new Vector3(MaxBarLength * (float)red_value,14.0f,1.0f);
		Vector3 one = new Vector3(MaxBarLength * (float)green_value,14.0f,1.0f);

		ColorBar[0].transform.localScale = zero;
		ColorBar[1].transform.localScale = one;
		
		// Both percentages are floored and the third label takes the remainder, so the three
		// labels sum to 100. For example, 0.455 and 0.30 give 45%, 30% and 25%.
		int redpercent = Mathf.FloorToInt((float)red_value * 100);
		int greenpercent = Mathf.FloorToInt((float)green_value * 100);
		ColorBarValue[0].text = redpercent.ToString() + "%";
		ColorBarValue[1].text = greenpercent.ToString() + "%";
		ColorBarValue[2].text = (100 - redpercent - greenpercent).ToString() + "%";
	}
	/// <summary>
	/// Jumps the big-win counter to its final digits. With nothing pending, every slot resets to
	/// the atlas's first sprite name.
	/// </summary>
	public void ShowBigWinEndNum()
	{
		if(strBigWinShowNum.Length == 0)
		{
			for(int i = 0; i < NumberSpriteMaxSize; i++)
			{
				if(mSpriteNames.Count != 0 && mNumberSprite[i] != null)
				{
					if(mSpriteNames[0] != null)
					{
						mNumberSprite[i].spriteName = mSpriteNames[0];
						mNumberSprite[i].MakePixelPerfect();
					}
				}
			}
		}
		else
		{
			for(int i = 0; i < strBigWinShowNum.Length; i++)
			{
				
				string str = strBigWinShowNum.Substring(i,1);
				int nNum;
				int.TryParse(str,out nNum);
				
				// Right-aligns the digits: with four slots, "567" fills slots 1 to 3.
				int nIndex = NumberSpriteMaxSize - strBigWinShowNum.Length;
				if(mNumberSprite[nIndex + i] != null)
				{
					// A character that fails to parse leaves nNum at 0, so it shows the digit-0
					// sprite.
					mNumberSprite[nIndex + i].spriteName = mSpriteNames[nNum];
					mNumberSprite[nIndex + i].MakePixelPerfect();
					NumberObject[nIndex + i].SetActive(true);
				}
			}
			// Emptying the string stops Update from animating over the final digits.
			strBigWinShowNum = string.Empty;
		}
	}
	
	/// <summary>
	/// Does the same for the six mega-win slots.
	/// </summary>
	public void ShowMegaWinEndNum()
	{
		if(strMegaWinShowNum.Length == 0)
		{
			for(int i = 0; i < MegaWinSpriteMaxSize; i++)
			{
				if(mSpriteNames.Count != 0 && mMegaWinNumberSprite[i] != null)
				{
					if(mSpriteNames[0] != null)
					{
						mMegaWinNumberSprite[i].spriteName = mSpriteNames[0];
						mMegaWinNumberSprite[i].MakePixelPerfect();
					}
				}
			}
		}
		else
		{
			for(int i = 0; i < strMegaWinShowNum.Length; i++)
			{
				
				string str = strMegaWinShowNum.Substring(i,1);
				int nNum;
				int.TryParse(str,out nNum);
				
				int nIndex = MegaWinSpriteMaxSize - strMegaWinShowNum.Length;
				
				if(mMegaWinNumberSprite[nIndex + i] != null)
				{
					mMegaWinNumberSprite[nIndex + i].spriteName = mSpriteNames[nNum];
					mMegaWinNumberSprite[nIndex + i].MakePixelPerfect();
					MegaWinNumberObject[nIndex + i].SetActive(true);
				}
			}
			strMegaWinShowNum = string.Empty;
		}
	}
	/// <summary>
	/// Runs each frame while a big-win amount is pending and sets every slot's visibility and
	/// sprite from the shared clock.
	/// </summary>
	void ShowBigWinCountNum(float fTime)
	{
		fCountTime += fTime;
		for(int i = 0; i < NumberSpriteMaxSize; i++)
		{
			if( fObjectCountTime[i] != 0 )
			{
				// A slot stays hidden until the clock passes its start time.
				if(fCountTime > fObjectCountTime[i])
				{
					NumberObject[i].SetActive(true);
					if(fObjectCountTime[i] < -0.1)
					{
						mNumberSprite[i].spriteName = mSpriteNames[nObjectNum[i]];
						mNumberSprite[i].MakePixelPerfect();
					}
					else
					{
						// Counts the steps since the slot started. With 0.05 s per step, 0.37 s
						// elapsed gives step 7.
						int nNum =(int)((fCountTime - fObjectCountTime[i]) / m_CountTimeLevel);
						// After 20 steps, which is two passes through 0 to 9, the digit settles. A
						// start between -0.1 and 0 also settles at once.
						if(nNum >= 20 || fObjectCountTime[i] < 0.0f)
						{
							mNumberSprite[i].spriteName = mSpriteNames[nObjectNum[i]];
							mNumberSprite[i].MakePixelPerfect();
						}
						else
						{
							// Until then, the slot shows the step's last decimal digit.
							nNum %= 10;
							mNumberSprite[i].spriteName = mSpriteNames[nNum];
							mNumberSprite[i].MakePixelPerfect();
						}
					}
				}
				else
					NumberObject[i].SetActive(false);
			}
			else
			{
				NumberObject[i].SetActive(false);
			}
		}
		
		// 計算 BigWin 需要顯示幾個 Number
		int nNumberOfNum = 0;
		for(int i = 0; i < NumberSpriteMaxSize;i++)
		{
			if(NumberObject[i].activeSelf == true)
			{
				nNumberOfNum++;
			}
		}
		
		// Moves the panel to centre the visible digits; with fewer than two visible, the position
		// is left unchanged.
		if(nNumberOfNum == 2)
		{
			BigWinNumberPanel.transform.localPosition = new Vector3(-82.6f,BigWinNumberPanel.transform.localPosition.y, BigWinNumberPanel.transform.localPosition.z);
		}
		else if(nNumberOfNum == 3)
		{
			BigWinNumberPanel.transform.localPosition = new Vector3(-36.8f,BigWinNumberPanel.transform.localPosition.y, BigWinNumberPanel.transform.localPosition.z);
		}
		else if(nNumberOfNum == 4)
		{
			BigWinNumberPanel.transform.localPosition = new Vector3(0,BigWinNumberPanel.transform.localPosition.y, BigWinNumberPanel.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// Uses the same spin rules as ShowBigWinCountNum over the six mega-win slots.
	/// </summary>
	void ShowMegaWinCountNum(float fTime)
	{
		fCountTime += fTime;
			
		for(int i = 0; i < MegaWinSpriteMaxSize; i++)
		{
			if( fMegaWinObjectCountTime[i] != 0 )
			{
				if(fCountTime > fMegaWinObjectCountTime[i])
				{
					MegaWinNumberObject[i].SetActive(true);
					if(fMegaWinObjectCountTime[i] < -0.1)
					{
						mMegaWinNumberSprite[i].spriteName = mSpriteNames[nMegaWinObjectNum[i]];
						mMegaWinNumberSprite[i].MakePixelPerfect();
					}
					else
					{
						int nNum =(int)((fCountTime - fMegaWinObjectCountTime[i]) / m_CountTimeLevel);
						if(nNum >= 20 || fMegaWinObjectCountTime[i] < 0.0f)
						{
							mMegaWinNumberSprite[i].spriteName = mSpriteNames[nMegaWinObjectNum[i]];
							mMegaWinNumberSprite[i].MakePixelPerfect();
						}
						else
						{
							nNum %= 10;
							mMegaWinNumberSprite[i].spriteName = mSpriteNames[nNum];
							mMegaWinNumberSprite[i].MakePixelPerfect();
						}
					}
				}
				else
					MegaWinNumberObject[i].SetActive(false);
			}
			else
			{
				MegaWinNumberObject[i].SetActive(false);
			}
		}
		
		// 計算 MegaWin 需要顯示幾個 Number
		int nNumberOfNum = 0;
		for(int i = 0; i < MegaWinSpriteMaxSize;i++)
		{
			if(MegaWinNumberObject[i].activeSelf == true)
			{
				nNumberOfNum++;
			}
		}

		// The panel's x position depends on the visible count, indexed by count minus 2: 2 digits
		// give -161.6, and 6 digits give 0.
		float[] fStartX = new float[5]{-161.6f,-122.7f,-80.5f,-42.3f, 0.0f};
		if(nNumberOfNum >= 2 && nNumberOfNum <= MegaWinSpriteMaxSize)
		MegaWinNumberPanel.transform.localPosition = 
			new Vector3(fStartX[nNumberOfNum - 2] ,MegaWinNumberPanel.transform.localPosition.y, MegaWinNumberPanel.transform.localPosition.z);
	}
	
	/// <summary>
	/// Starts a mega-win count-up: stores the digits, gives each slot a start time, restarts the
	/// clock and shows or hides the panel.
	/// </summary>
	public void SetMegaWin(bool signal, string str)
	{
		strMegaWinShowNum = str;
		// Only the first decimal point is removed, so "1234.56" becomes six digits.
		int nPeriodIndex = strMegaWinShowNum.IndexOf('.');
		if(nPeriodIndex != -1)
			strMegaWinShowNum = strMegaWinShowNum.Remove(nPeriodIndex, 1);
		for(int i = 0; i < MegaWinSpriteMaxSize; i++)
		{
			// Clearing every start time keeps unused leading slots hidden.
			fMegaWinObjectCountTime[i] = 0;
		}
			
		m_CountTimeLevel = 0.05f;
			
		for(int i = 0; i < strMegaWinShowNum.Length; i++)
		{
			string str1 = strMegaWinShowNum.Substring(i,1);
			int nNum;
			int.TryParse(str1,out nNum);
			int nIndex = MegaWinSpriteMaxSize - strMegaWinShowNum.Length;
			// Start times fall by one second from left to right: "123456" gives 4, 3, 2, 1, 0 and
			// -1, so the rightmost digit settles first.
			fMegaWinObjectCountTime[nIndex + i] = (strMegaWinShowNum.Length - 2 - i) * 20 * m_CountTimeLevel;
			nMegaWinObjectNum[nIndex + i] = nNum;
			
			// A start of 0 would mean a hidden slot, so it becomes 0.1.
			if(fMegaWinObjectCountTime[nIndex + i] == 0)
				fMegaWinObjectCountTime[nIndex + i] = 0.1f;
		}
		fCountTime = 0.0f;
		MegaWinPanel.SetActive(signal);	


		// Music pauses only when there are digits and a position object exists. The row shifts 45
		// units left per unused slot, so four digits give -90.
		if(MegaWinNumberObjectPostion != null && strMegaWinShowNum.Length != 0)
		{
			GameEngine.Instance().SetMusicPause(true);
			SetMusicPause = true;
			MegaWinNumberObjectPostion.transform.localPosition = new Vector3(-(MegaWinSpriteMaxSize - strMegaWinShowNum.Length) * 45.0f ,0.0f,0.0f);
		}
	}
	
	/// <summary>
	/// Starts a big-win count-up; unlike SetMegaWin, the seconds per step depend on the digits.
	/// </summary>
	public void SetBigWin(bool signal, string str)
	{	
		fCountTime = 0.0f;
		strBigWinShowNum = str;
		int nPeriodIndex = strBigWinShowNum.IndexOf('.');
		if(nPeriodIndex != -1)
			strBigWinShowNum = strBigWinShowNum.Remove(nPeriodIndex ,1);
		// Resetting both arrays leaves unused leading slots hidden and their final digit at 0.
		for(int i = 0; i < NumberSpriteMaxSize; i++)
		{
			fObjectCountTime[i] = 0;
			nObjectNum[i] = 0;
		}
		

		string s = string.Empty;
		
		int nSum = 0;
		// Builds a step total from the digits: the first digit's value, the second digit plus 10,
		// and 10 for each further digit except the last. For "9999" this gives 9 + 19 + 10 = 38.
		for(int i = 0; i < strBigWinShowNum.Length; i++)
		{
			string str1 = strBigWinShowNum.Substring(i,1);
			int nNum;
			int.TryParse(str1,out nNum);
			int nIndex = NumberSpriteMaxSize - strBigWinShowNum.Length;
			if(nIndex + i != strBigWinShowNum.Length)
			{
				if(i == 0)
				{
					nSum += nNum;
				}
				else if(i == 1)
				{
                    nSum += nNum;
					nSum += 10;
				}
				else if(i != strBigWinShowNum.Length -1)
				{
					nSum += 10;
				}
			}
			
			// nObjectNum keeps the digit as the value the slot finally shows.
			fObjectCountTime[nIndex + i] = nNum;
			nObjectNum[nIndex + i] = nNum;
		}
		
		// Divides 3 s by the step total: 38 steps give about 0.079 s per step. Anything above 0.1
		// s drops to 0.05 s; for example, "500" gives 15 steps, which would be 0.2 s. A total of 0
		// divides to infinity and also becomes 0.05.
		m_CountTimeLevel = fShowCountNumTime / nSum;
		
		if(m_CountTimeLevel > 0.1)
			m_CountTimeLevel = 0.05f;
		
		for(int i = 0; i < strBigWinShowNum.Length; i++)
		{
			int nIndex = NumberSpriteMaxSize - strBigWinShowNum.Length;
			if(i == 0)
			{
				fObjectCountTime[nIndex + i] = fShowCountNumTime - fObjectCountTime[nIndex + i] * m_CountTimeLevel;
			}
			else
			{
				fObjectCountTime[nIndex + i] = (strBigWinShowNum.Length - 2 - i) * 10 * m_CountTimeLevel/2.0f;
			}
			
			if(fObjectCountTime[nIndex + i] == 0)
				fObjectCountTime[nIndex + i] = -0.1f;
		}

		for(int i = 0; i < strBigWinShowNum.Length; i++)
		{
			
			int nIndex = NumberSpriteMaxSize - strBigWinShowNum.Length;
			
			// Sets the final start times one second apart from the left: "9999" gives 2, 1, 0 and
			// -1. The -1 slot shows its digit at once.
			fObjectCountTime[nIndex + i] = strBigWinShowNum.Length - i - 2;
			
			// A zero start becomes 0.1 so that slot still spins rather than staying hidden.
			if(fObjectCountTime[nIndex + i] == 0)
				fObjectCountTime[nIndex + i] = 0.1f;
		}
		BigWinPanel.SetActive(signal);	
		if(signal == true)
		{
			// Music pauses only when the panel is shown.
			GameEngine.Instance().SetMusicPause(true);
			SetMusicPause = true;
		}
	}
	
	/// <summary>
	/// Shows an amount in the you-win panel at once, without spinning.
	/// </summary>
	public void SetYouWin(bool signal, string str)
	{
		YouWinPanel.SetActive(signal);

		int nPeriodIndex = str.IndexOf('.');
		if(nPeriodIndex != -1)
			str = str.Remove(nPeriodIndex ,1);
		
		string s = string.Empty;
		
		
		// Hiding every slot first stops digits from a longer earlier amount from lingering.
		for(int i = 0; i < YouWinNumberMaxSize; i++)
		{
			YouWinNumberObject[i].SetActive(false);
		}
		
		for(int i = 0; i < str.Length; i++)
		{
			
			
			string str1 = str.Substring(i,1);
			int nNum;
			int.TryParse(str1,out nNum);
			
			// Right-aligned: "1.5" becomes "15" and fills slots 1 and 2.
			mYouWinNumberSprite[YouWinNumberMaxSize - str.Length + i].spriteName = mYouWinSpriteNames[nNum];
			mYouWinNumberSprite[YouWinNumberMaxSize - str.Length + i].MakePixelPerfect();
			YouWinNumberObject[YouWinNumberMaxSize - str.Length + i].SetActive(true);
		}
		
		if(signal == true)
		{
			GameEngine.Instance().SetMusicPause(true);
			SetMusicPause = true;
		}		
	}
}
