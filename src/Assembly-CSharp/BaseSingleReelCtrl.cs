/*
 * Animates a single slot reel in one of two modes, advanced one tick at a time by an outside
 * caller through UpdateProcess, since Update itself is empty. A fake spin hides the five symbol
 * sprites and flips one overlay sprite through a name list, then shows the result in the center
 * sprite and eases it into place. A real spin scrolls the five sprites by moving the object down
 * while raising the UIPanel clip offset by the same amount, shifting sprite names each time one
 * view height is crossed. Both modes share the stcSpinVar record, and bFakeSpinFlag or
 * bRealSpinFlag picks which branch reads it. Callers fill the name lists, start a spin, deliver
 * the result while the state is still RunFakeSpin, may request a direct stop, and keep calling
 * UpdateProcess until Reset returns the state to None.
 */
using UnityEngine;

public class BaseSingleReelCtrl : MonoBehaviour {//此 Script 用於控制 Base Panel 左中右下上 Reel
	/// <summary>
	/// Code addresses slots 0 to 4 directly and CENTER_SYMBOL_INDEX plus or minus 2, so this array
	/// needs at least five sprites with the center at slot 2.
	/// </summary>
	public UISprite[] ctrlReelScript;			//因為 Center Symbol 會動到另外兩個,所以每個 Symbol 分開處理
	public UISprite ctrlFakeSpinSprite;			//Reel中假轉時的特效
	public TweenAlpha ctrlFlashWhiteSprite;		//Reel 停止時飛 Gift 閃光

	/// <summary>
	/// Rest position captured in Awake; every scroll offset and every reset is measured from it.
	/// </summary>
	private Vector3 baseLocalPosition;

	/// <summary>
	/// Per-symbol placement counts for the real-spin list, used to keep random fills balanced;
	/// allocated by setRealSpinSymbolSpriteName and cleared at each startRealSpinSpin, so that
	/// setter must run before a real spin starts.
	/// </summary>
	private int[] aryRealSymbolShowTimes;

	private int CENTER_SYMBOL_INDEX = 2;
	/// <summary>
	/// Stored as int in nState. The real spin also moves through None, RunFakeSpin, StopFakeSpin
	/// and FinishFakeSpin, so those names mean run, slow down and settle in either mode.
	/// </summary>
	public enum enumSpinState
	{
		None		= 0,
		RunFakeSpin			= 1,
		StopFakeSpin,
		FinishFakeSpin,
		FakeSpinWaitToNone,
		RunRealSpin,
		RealSpinWaitStop,
		FinishRealSpin,
		RealSpipWaitToNone,
		Max
	};

	struct stcSingleReelSpinVar
	{//處理 SingleReelSpin 所需要的function
		public bool bFakeSpinFlag;				//是否為 fake spin
		public int nFakeSpinIndex;				//FakeSpin 常數,1~4
		/// <summary>
		/// Starting gap for the fake-spin settle; Reset sets it to 30 and UpdateProcess steps it
		/// 30, 16, 9, 7, 5, 3, 0.
		/// </summary>
		public float fFakeToNormalFirstOffset;	//Fake 轉 停止前的歸類 Symbol 到最上面的 Y 距離大小
		//
		public bool bRealSpinFlag;				//是否為 real spin
		public int nRealSpinIndex;				//Real Spin 用於捲動圖片常數 0~7
		public int nRealScrollSpeed;			//Update 中每一偵真實移動的距離
		//
		public int nState;						//動畫執行狀況, FakeSpin 和 RealSpin 都可以用
		public int nCounter;					//動畫執行的計數
		public int nFakeSpinCounter;			//FakeSpin 中使用在隨機變換 Symbol 的 Counter
		//
		public int nDelayACnt;					//Start Fake Or Real Spin, Delay to Run Spin, Update Per OverTime : 1 = 0.02sec
		public int nDelayBCnt;					//Set Spin Result after Delay to Stop ReSpin, Update Per OverTime
		public int nDelayCCnt;					//Direct Stop ReSpin, Delay Time After DelayBCnt to Re-Update Delay time for go to stop Sequence
		//
		public bool bGetResultFlag;				//是否收到Server轉軸結果
		public int nFakeSpinResultIndex;		//結果 Symbol
		public int nRealSpinResultIndex;		//結果 Symbol
		public bool bDirectStop;				//是否強制跳到最後一個動作, nNow -> Stop Sequence -> TurnFinish
		/// <summary>
		/// 0 until the stop phase begins, 1 once a stop sound is due, 2 after bIsFakeSpinStopReel
		/// or bIsFakeSpinDirectStopReel has reported it, so each spin reports at most once.
		/// </summary>
		public int nTouchSoundForReelStop;


		/// <summary>
		/// Puts nState back to None, which ends any spin; both start methods call it first, so no
		/// value carries over between spins.
		/// </summary>
		public void Reset()
		{
			bFakeSpinFlag			= false;
			nFakeSpinIndex 			= 0;
			fFakeToNormalFirstOffset= 30f;
			//
			bRealSpinFlag			= false;
			nRealSpinIndex			= 0;
			nRealScrollSpeed		= 0;
			//
			nState					= 0;
			nCounter				= 0;
			nFakeSpinCounter		= 0;
			//
			nDelayACnt				= 0;
			nDelayBCnt				= 0;
			nDelayCCnt				= 0;
			//
			bGetResultFlag			= false;
			nFakeSpinResultIndex	= 0;
			nRealSpinResultIndex	= 0;
			bDirectStop				= false;
			nTouchSoundForReelStop = 0;
		}
	};
	
	private stcSingleReelSpinVar stcSpinVar;

	public int getSpinState()
	{
		return stcSpinVar.nState;
	}
	
	private System.Collections.Generic.List<string> conFakeSpinSpriteName			= new System.Collections.Generic.List<string>();
	//Fake Spin用的Symobl數量
	public void setFakeSpinSpriteName(params string[] sprite_name)
	{ //for Spin Symbol Use

		conFakeSpinSpriteName.Clear();
		for(int i=0; i<sprite_name.Length; i++)
		{
			conFakeSpinSpriteName.Add(sprite_name[i]);
		}
	}
	/// <summary>
	/// Advances before reading and wraps to 0 at the end; with 3 names and index 2 it returns name
	/// 0. The list must not be empty.
	/// </summary>
	private string getFakeSpinSpriteName()
	{
		stcSpinVar.nFakeSpinIndex++ ;

		if(stcSpinVar.nFakeSpinIndex >= conFakeSpinSpriteName.ToArray().Length)
			stcSpinVar.nFakeSpinIndex = 0;
		

		return conFakeSpinSpriteName[stcSpinVar.nFakeSpinIndex];
	}
		
	
	
	/// <summary>
	/// Result indices checked against this list must be 1 or more; index 0 is always rejected.
	/// </summary>
	private System.Collections.Generic.List<string> conAllSymbolSpriteName			= new System.Collections.Generic.List<string>();
	//設定每個 Symbol 的圖片
	public void setAllSymbolSpriteName(params string[] sprite_name)//for Normal Symbol Use
	{
			conAllSymbolSpriteName.Clear();

		for(int i=0; i<sprite_name.Length; i++)
		{
			conAllSymbolSpriteName.Add(sprite_name[i]);
		}
	}

	


	private System.Collections.Generic.List<string> conRealSpinSymbolListSpriteName	= new System.Collections.Generic.List<string>();
	//設定 Real Spin 需要的 Symbol
	public void setRealSpinSymbolSpriteName(params string[] sprite_name)
	{
		conRealSpinSymbolListSpriteName.Clear();
			
		for(int i=0; i<sprite_name.Length; i++)
		{
			conRealSpinSymbolListSpriteName.Add(sprite_name[i]);
		}

		// Counts are rebuilt to the new list length, so earlier counts are dropped.
		aryRealSymbolShowTimes = new int[sprite_name.Length];
		
		for(int i=0; i<aryRealSymbolShowTimes.Length; i++)
		{
			aryRealSymbolShowTimes[i] = 0;
		}
	}

	void Awake ()
	{
		baseLocalPosition			= gameObject.transform.localPosition;

		stcSpinVar.Reset();
	}

	void Start ()
	{
	}

	void Update ()
	{
	}

	/// <summary>
	/// One tick of the active spin; returns at once when idle. Each state block returns after its
	/// work, so a state change takes effect on the next call.
	/// </summary>
	public void UpdateProcess()
	{
		if(stcSpinVar.nState == (int)enumSpinState.None)	return;




		//FakeSpin Part
		if(stcSpinVar.bFakeSpinFlag)
		{
			if(stcSpinVar.nState == (int)enumSpinState.RunFakeSpin)
			{
				// nDelayACnt ticks pass with nothing on screen changing before the reel begins.
				if(stcSpinVar.nDelayACnt > 0)
				{//Start Run 前的延遲
					stcSpinVar.nDelayACnt--;
					return;
				}

				// Only the first active tick swaps the five sprites for the overlay.
				if(stcSpinVar.nCounter == 0)
				{
					setNormalSymbolShowActive(false);//讓 Symbol 消失一次
					setFakeSpinShowActive(true);
				}

				stcSpinVar.nFakeSpinCounter++;
				// The overlay name changes on every second tick.
				if(stcSpinVar.nFakeSpinCounter %2 == 0)
				{
					ctrlFakeSpinSprite.spriteName = getFakeSpinSpriteName();//改變每個 Symbol 的圖有增加假轉效果
				}
				
				stcSpinVar.nCounter++;
				

				// The result is checked after this tick's frame, so the stop phase starts on the
				// next call with the counter back at 0.
				if(stcSpinVar.bGetResultFlag)
				{
					stcSpinVar.nState = (int)enumSpinState.StopFakeSpin;
					stcSpinVar.nCounter = 0;
				}
				return;
			}
			if(stcSpinVar.nState == (int)enumSpinState.StopFakeSpin)
			{
				// While the counter is still 0 the reel keeps flipping for nDelayBCnt ticks. A
				// direct stop zeroes the delay and clears its flag, so the wait ends on the
				// following tick.
				if(stcSpinVar.nDelayBCnt >= 0 && stcSpinVar.nCounter == 0)
				{//Stop Fake Spin Pre-Action Delay,Stop soon Pre-Action

					stcSpinVar.nFakeSpinCounter++;
					if(stcSpinVar.nFakeSpinCounter %2 == 0)
					{
						ctrlFakeSpinSprite.spriteName = getFakeSpinSpriteName();//改變每個 Symbol 的圖有增加假轉效果
					}

					if(stcSpinVar.bDirectStop)
					{
						stcSpinVar.nDelayBCnt = 0;
						stcSpinVar.bDirectStop = false;
						return;
					}
					else if(stcSpinVar.nDelayBCnt > 0)
					{
						stcSpinVar.nDelayBCnt--;
						return;
					}
				}

				// Control reaches here only after the wait, with nDelayBCnt at 0 or below, so the
				// sound flag goes to 1 on the first pass.
				if(stcSpinVar.nDelayBCnt <= (int)50 && stcSpinVar.nTouchSoundForReelStop == 0)
				{
					stcSpinVar.nTouchSoundForReelStop = 1;
				}

				// Shows the sprite row, hides the overlay, puts the result in the center and hides
				// the other four, so only the result slides into place.
				if(stcSpinVar.nCounter == 0)
				{
					setNormalSymbolShowActive(true);
					setFakeSpinShowActive(false);
					setFakeSpinStopSoonSymbolValue(stcSpinVar.nFakeSpinResultIndex);
				}
				if(stcSpinVar.nCounter >= 0)
				{
					// No step on the first pass, so the first frame uses the full gap of 30; later
					// passes take larger steps when far and smaller ones when close, ending at
					// exactly 0.
					if(stcSpinVar.nCounter > 0)
					{
						if(stcSpinVar.fFakeToNormalFirstOffset >= (float)(30))
							stcSpinVar.fFakeToNormalFirstOffset -= (float)(14);
						else if(stcSpinVar.fFakeToNormalFirstOffset >= (float)(15))
							stcSpinVar.fFakeToNormalFirstOffset -= (float)(7);
						else if(stcSpinVar.fFakeToNormalFirstOffset >= (float)(10))
							stcSpinVar.fFakeToNormalFirstOffset -= (float)(4);
						else if(stcSpinVar.fFakeToNormalFirstOffset >= (float)(4))
							stcSpinVar.fFakeToNormalFirstOffset -= (float)(2);
						else
							stcSpinVar.fFakeToNormalFirstOffset = (float)(0);
					}

					setFakeSpinStopSoonScroll(stcSpinVar.fFakeToNormalFirstOffset);

					// The exact float compare matches because the last branch assigns 0 directly.
					if(stcSpinVar.fFakeToNormalFirstOffset == (float)(0))
					{
						stcSpinVar.nState = (int)enumSpinState.FinishFakeSpin;
						stcSpinVar.nCounter = 0;
						return;
					}
				}
				stcSpinVar.nCounter++;
				return;
			}
			if(stcSpinVar.nState == (int)enumSpinState.FinishFakeSpin)
			{
				stcSpinVar.nCounter++;
				// 25 ticks of hold before Reset; startFakeSpin also accepts this state, so a new
				// spin can begin during the hold.
				if(stcSpinVar.nCounter >= 25)
				{
					stcSpinVar.Reset();
				}
				return;
			}
		}//if(stcSpinVar.bFakeSpinFlag)


		if(stcSpinVar.bRealSpinFlag)
		{
			// After the nDelayACnt wait, the first tick shows the sprite row and hides the
			// overlay, then the row scrolls nRealScrollSpeed units per tick until a result
			// arrives.
			if(stcSpinVar.nState == (int)enumSpinState.RunFakeSpin)
			{
				if(stcSpinVar.nDelayACnt > 0)
				{//Run Start Pre-Action Delay
					stcSpinVar.nDelayACnt--;
					return ;
				}

				if(stcSpinVar.nCounter == 0)
				{
					setNormalSymbolShowActive(true);
					setFakeSpinShowActive(false);
				}

				//有一定速度的捲動時
				setRealSpinScroll(stcSpinVar.nRealScrollSpeed, false);
				stcSpinVar.nCounter++;


				if(stcSpinVar.bGetResultFlag)
				{
					stcSpinVar.nState = (int)enumSpinState.StopFakeSpin;
					stcSpinVar.nCounter = 0;
				}
				return;
			}
			if(stcSpinVar.nState == (int)enumSpinState.StopFakeSpin)
			{
				// Keeps scrolling at full speed for nDelayBCnt ticks. Here a direct stop zeroes
				// the delay but leaves bDirectStop set, so the slowdown below still sees it.
				if(stcSpinVar.nDelayBCnt > 0 && stcSpinVar.nCounter == 0)
				{//Stop Real Spin Pre-Action Delay
					//使其繼續上一個動作
					setRealSpinScroll(stcSpinVar.nRealScrollSpeed, false);
					//防止 Direct Stop !!!!
					if(stcSpinVar.bDirectStop)
					{
						stcSpinVar.nDelayBCnt = 0;
						return;
					}
					else if(stcSpinVar.nDelayBCnt > 0)
					{
						stcSpinVar.nDelayBCnt--;
						return;
					}
				}
				else
				{
					//有一定速度的捲動時
					bool bScrollSpeedAdjust = setRealSpinScroll(stcSpinVar.nRealScrollSpeed, false);
					// x % 1 is always 0, so this block runs every tick. Speed drops by one per
					// tick while it is 10 or more; a direct stop sets it to 10 first, so it reads
					// 9 after the same tick.
					if(stcSpinVar.nCounter % 1 == 0)
					{
						if(stcSpinVar.bDirectStop)
						{//直接強制慢下來

							stcSpinVar.nRealScrollSpeed = 10;
							stcSpinVar.bDirectStop = false;
						}

						if(stcSpinVar.nRealScrollSpeed >= 10)
							stcSpinVar.nRealScrollSpeed--;

						// Moves on only on a tick whose scroll wrapped and shifted names. Example:
						// start speed 20, no direct stop; after eleven ticks speed is 9, and the
						// next wrap enters the settle state.
						if(bScrollSpeedAdjust && stcSpinVar.nRealScrollSpeed < 10)
						{
							stcSpinVar.nState = (int)enumSpinState.FinishFakeSpin;
							stcSpinVar.nCounter = 0;
							PutResultSymbolInScroll(stcSpinVar.nRealSpinResultIndex);
							return ;
						}
					}
					stcSpinVar.nCounter++;
				}
			}
			// Wrapping is off here, so the clip offset climbs past one view height toward two.
			// From 210 to 242 the speed becomes 4 and from 243 it becomes 1; below 210 the last
			// slowdown speed, 9 or less, is kept.
			if(stcSpinVar.nState == (int)enumSpinState.FinishFakeSpin)
			{

				//有一定速度的捲動時

				if(getRealSpinY_Value() >= 243)
				{
					stcSpinVar.nRealScrollSpeed = (int)1;
				}
				else if(getRealSpinY_Value()>= 210 && getRealSpinY_Value()<= 242)
				{
					stcSpinVar.nRealScrollSpeed = (int)4;
				}
				
				setRealSpinScroll(stcSpinVar.nRealScrollSpeed, true);


				// The stop test needs an exact match with twice the view height, so the 243 and
				// 210 thresholds must suit the panel height for the steps of 1 to land on it. On
				// stop, the center shows the result taken from the all-symbol list at the same
				// index, so both lists must agree there.
				if(getRealSpinOnStopPosition())
				{
					DirectShowNormalSymbol(stcSpinVar.nRealSpinResultIndex);
					ResetNormalSymbolPosition();
					stcSpinVar.Reset();
					return ;
				}
				else
				{
					stcSpinVar.nCounter++;
				}
			}
		}//if(stcSpinVar.bRealSpinFlag)
	}
	//end UpdateProcess();

	


	//Real Spin and Fake Spin Function Here !!!
	
	public void setNormalSymbolShowActive(bool bFlag)
	{//讓 Spin 控制暫存的圖檔消失
		// Shows or hides all five slots together.
		for(int i=0; i<ctrlReelScript.Length; i++)
		{
			ctrlReelScript[i].gameObject.SetActive(bFlag);
		}
	}
	
	public void setFakeSpinShowActive(bool bFlag)
	{//讓 FakeSpin 控制暫存的圖檔消失
		ctrlFakeSpinSprite.gameObject.SetActive(bFlag);
	}
	/// <summary>
	/// Jumps straight to a finished reel: ends any spin, returns to rest and shows the symbol in
	/// the center. Index 0 and out-of-range indices log an error and change nothing.
	/// </summary>
	public void DirectShowNormalSymbol(int symbol_sprite_index)
	{//直接出現目標 Symbol , 用於切換版面用
		if(symbol_sprite_index <= 0 || symbol_sprite_index >= conAllSymbolSpriteName.ToArray().Length)
		{
			Debug.LogError("DirectShowNormalSymbol para error !!!");
			return;
		}

		//恢复初始化 Spin 屬性
		stcSpinVar.Reset();

		ResetNormalSymbolPosition();//所有的 Symbol 回復 Reel 默認座標

		setNormalSymbolShowActive(true);
		setFakeSpinShowActive(false);
		ctrlReelScript[CENTER_SYMBOL_INDEX].spriteName = conAllSymbolSpriteName[symbol_sprite_index];
	}
	
	/// <summary>
	/// Undoes both halves of a scroll, position back to the Awake value and clip offset to zero, on
	/// the UIPanel every scroll method uses.
	/// </summary>
	private void ResetNormalSymbolPosition()
	{//所有的 NormalSymbol 的 Position 都回到轉軸初始化的值
		gameObject.transform.localPosition = baseLocalPosition;
		UIPanel ctrlPanel = (UIPanel)gameObject.GetComponent("UIPanel");

		ctrlPanel.clipOffset = new Vector2((float)(0), (float)(0));
	}
	/// <summary>
	/// Accepted only from None or FinishFakeSpin. The first overlay name is picked at random, and
	/// nSetDelayCnt ticks pass before the spin shows.
	/// </summary>
	public void startFakeSpin(int nSetDelayCnt)
	{
		if(stcSpinVar.nState != 0 && stcSpinVar.nState != 3)
		{
			Debug.LogError("startFakeSpin error !!! " + stcSpinVar.nState);
			return;
		}

		stcSpinVar.Reset();

		stcSpinVar.bFakeSpinFlag		= true;
		stcSpinVar.nFakeSpinIndex		= Random.Range(0, conFakeSpinSpriteName.ToArray().Length);
		stcSpinVar.nState 				= (int)enumSpinState.RunFakeSpin;
		stcSpinVar.nCounter 			= 0;
		stcSpinVar.nDelayACnt 			= nSetDelayCnt;
	}

	//停止後 Center Symbol 的值
	public void setFakeSpinResultSymbol(int result_symbol_index, int nSetAutoStopCnt)
	{//set目標 symbol

		// Accepted only while running. Valid indices run from 1 to count minus 1; nSetAutoStopCnt
		// becomes the number of extra spinning ticks before the settle.
		if(stcSpinVar.nState != (int)enumSpinState.RunFakeSpin)
		{
			Debug.LogError("setFakeSpinResultSymbol error !!!");
			return;
		}

		if(result_symbol_index <= 0 || result_symbol_index >= conAllSymbolSpriteName.ToArray().Length)
		{
			Debug.LogError("setFakeSpinResultSymbol para error !!!");
			return;
		}

		stcSpinVar.bGetResultFlag			= true;
		stcSpinVar.nFakeSpinResultIndex		= result_symbol_index;
		stcSpinVar.nDelayBCnt				= nSetAutoStopCnt;
	}

	private void setFakeSpinStopSoonSymbolValue(int result_symbol_index)
	{//設定即將要轉出來的值,除了中間需要顯示的 Symobl,其餘的都隱藏

		ctrlReelScript[CENTER_SYMBOL_INDEX].spriteName = conAllSymbolSpriteName[result_symbol_index];
		for(int i=0; i<ctrlReelScript.Length; i++)
		{
			if(i == CENTER_SYMBOL_INDEX)
				continue;

			ctrlReelScript[i].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Moves the object down by fGap and the clip up by fGap, so the clipped window stays put while
	/// its content shifts; a gap of 0 is the rest position.
	/// </summary>
	private void setFakeSpinStopSoonScroll(float fGap)
	{
		//設定捲動差異
		gameObject.transform.localPosition				= new Vector3(baseLocalPosition.x, baseLocalPosition.y-fGap, 0);
		UIPanel ctrlPanel 								= (UIPanel)gameObject.GetComponent("UIPanel");

		ctrlPanel.clipOffset							= new Vector2((float)(0), (float)(fGap));
	}

	/// <summary>
	/// RunFakeSpin is not allowed, so this works only after a result arrives; the same flag also
	/// drives the real-spin slowdown.
	/// </summary>
	public void setFakeSpinDirectStop()
	{//假轉強制停止
		if(stcSpinVar.nState != (int)enumSpinState.StopFakeSpin && stcSpinVar.nState != (int)enumSpinState.FinishFakeSpin &&
		   stcSpinVar.nState != (int)enumSpinState.FakeSpinWaitToNone && stcSpinVar.nState != (int)enumSpinState.None)
		{
			Debug.LogError("setFakeSpinDirectStop Error !!!");
			return;
		}

		stcSpinVar.bDirectStop = true;
	}

	/// <summary>
	/// Restarts the flash each call: alpha 0.8 to 0 over 0.3 s, played once and unaffected by time
	/// scale.
	/// </summary>
	public void setFlashWhiteSprite()
	{//播放該轉軸 Flash White
		ctrlFlashWhiteSprite.gameObject.SetActive(true);
		ctrlFlashWhiteSprite.ResetToBeginning();
		ctrlFlashWhiteSprite.ignoreTimeScale = true;
		ctrlFlashWhiteSprite.style = UITweener.Style.Once;
		ctrlFlashWhiteSprite.method = UITweener.Method.EaseInOut;
		ctrlFlashWhiteSprite.from = 0.8f;
		ctrlFlashWhiteSprite.to = 0f;
		ctrlFlashWhiteSprite.duration = 0.3f;
		ctrlFlashWhiteSprite.PlayForward();
	}

	/// <summary>
	/// Only the center slot is dimmed or restored.
	/// </summary>
	public void setSymbolDarkColor(bool bFlag)
	{
		if(bFlag)
		{
			ctrlReelScript[CENTER_SYMBOL_INDEX].color = new Color32(0x78, 0x78, 0x78, 255);
		}
		else
		{
			ctrlReelScript[CENTER_SYMBOL_INDEX].color = new Color32(0xff, 0xff, 0xff, 255);
		}

		Debug.Log(gameObject.name);
	}
	
	
	
	
	//Here is Real Spin Function !!!
	private int getPreviousRealSymbolIndex(int nIndex)
	{//RealSpin 取得前一個 Symbol 的編號

		// Indices cycle over 1 to length minus 1 and skip 0; with eight names, the previous of 1
		// is 7. Index 0 or an index past the end logs an error and returns -1.
		int nLength = conRealSpinSymbolListSpriteName.ToArray().Length;

		if(nIndex == 0 || nIndex >= nLength)
		{
			Debug.LogError("getPreviousRealSymbolIndex Error !!! nIndex == 0 || nIndex >= nLength");
			return -1;
		}

		if(nIndex == 1)
			return nLength - 1;

		return nIndex - 1;
	}
	/// <summary>
	/// Same cycle in the other direction; with eight names, the next of 7 is 1.
	/// </summary>
	private int getNextRealSymbolIndex(int nIndex)
	{//RealSpin 取得下一個 Symbol 的編號

		int nLength = conRealSpinSymbolListSpriteName.ToArray().Length;
		
		if(nIndex == 0 || nIndex >= nLength)
		{
			Debug.LogError("getNextRealSymbolIndex Error !!! nIndex == 0 || nIndex >= nLength");
			return -1;
		}

		if(nIndex == nLength - 1)
			return 1;

		return nIndex + 1;
	}
	private int getReelSymbolForRandomOne()
	{
		//先尋找最少的次數
		int nMinimum = 99999999;
		// Picks the least-placed symbol, skipping index 0, and breaks ties at random. Example:
		// counts 0, 2, 1, 1, 3 give minimum 1 with ties at indices 2 and 3, and one of those is
		// returned. The list needs at least two names, or the tie array is empty.
		for(int i=1; i<aryRealSymbolShowTimes.Length; i++)
		{
			if(aryRealSymbolShowTimes[i] < nMinimum)
				nMinimum = aryRealSymbolShowTimes[i];
		}

		int nSameMinimumNumber = 0;
		for(int i=1; i<aryRealSymbolShowTimes.Length; i++)
		{
			if(aryRealSymbolShowTimes[i] == nMinimum)
				nSameMinimumNumber++;
		}
		int[] nSameMinimumIndex = new int[nSameMinimumNumber];
		for(int i=0; i<nSameMinimumIndex.Length; i++)
		{
			nSameMinimumIndex[i] = 0;
		}

		//將數量紀錄下來
		int nCount = 0;
		for(int i=1; i<aryRealSymbolShowTimes.Length; i++)
		{
			if(aryRealSymbolShowTimes[i] == nMinimum)
			{
				nSameMinimumIndex[nCount] = i;
				nCount++;
			}
		}

		//若只有一個則馬上返回
		if(nSameMinimumNumber == 1)
			return nSameMinimumIndex[0];

		//再隨機取一數出來
		int nRandomSelect = Random.Range(0, nSameMinimumNumber);
		return nSameMinimumIndex[nRandomSelect];
	}
	/// <summary>
	/// With bInitFlag the center gets the given index and slots 1, 0, 3, 4 get balanced picks in
	/// that order, each counted before the next. Without it the index is ignored: names move one
	/// slot toward 0 and only slot 4 gets a new pick.
	/// </summary>
	private void setRealSpinSymbolSprite(int nCenterSymbolIndex, bool bInitFlag)
	{
		if(bInitFlag)
		{
			ctrlReelScript[CENTER_SYMBOL_INDEX].spriteName = conRealSpinSymbolListSpriteName[nCenterSymbolIndex];

			aryRealSymbolShowTimes[nCenterSymbolIndex]++;

			int nRandomSymbol = getReelSymbolForRandomOne();
			ctrlReelScript[CENTER_SYMBOL_INDEX-1].spriteName = conRealSpinSymbolListSpriteName[nRandomSymbol];
			aryRealSymbolShowTimes[nRandomSymbol]++;

			nRandomSymbol = getReelSymbolForRandomOne();
			ctrlReelScript[CENTER_SYMBOL_INDEX-2].spriteName = conRealSpinSymbolListSpriteName[nRandomSymbol];
			aryRealSymbolShowTimes[nRandomSymbol]++;

			nRandomSymbol = getReelSymbolForRandomOne();
			ctrlReelScript[CENTER_SYMBOL_INDEX+1].spriteName = conRealSpinSymbolListSpriteName[nRandomSymbol];
			aryRealSymbolShowTimes[nRandomSymbol]++;

			nRandomSymbol = getReelSymbolForRandomOne();
			ctrlReelScript[CENTER_SYMBOL_INDEX+2].spriteName = conRealSpinSymbolListSpriteName[nRandomSymbol];
			aryRealSymbolShowTimes[nRandomSymbol]++;
		}
		else
		{
			ctrlReelScript[0].spriteName = ctrlReelScript[1].spriteName;
			ctrlReelScript[1].spriteName = ctrlReelScript[2].spriteName;
			ctrlReelScript[2].spriteName = ctrlReelScript[3].spriteName;
			ctrlReelScript[3].spriteName = ctrlReelScript[4].spriteName;

			int nRandomSymbol = getReelSymbolForRandomOne();
			ctrlReelScript[4].spriteName = conRealSpinSymbolListSpriteName[nRandomSymbol];
			aryRealSymbolShowTimes[nRandomSymbol]++;
		}
	}

	private bool getRealSpinOnStopPosition()
	{
		UIPanel ctrlPanel = (UIPanel)gameObject.GetComponent("UIPanel");
		
		// Settled once the clip offset equals twice the view height truncated to int.
		if(ctrlPanel.clipOffset.y == ((int)ctrlPanel.GetViewSize().y)*2)
		{
			return true;
		}
		return false;
	}
	private int getRealSpinY_Size()
	{
		UIPanel ctrlPanel = (UIPanel)gameObject.GetComponent("UIPanel");
		
		return ((int)ctrlPanel.GetViewSize().y)*2;
	}

	private int getRealSpinY_Value()
	{
		UIPanel ctrlPanel = (UIPanel)gameObject.GetComponent("UIPanel");
		
		return ((int)ctrlPanel.clipOffset.y);
	}

	/// <summary>
	/// Returns true only on a tick that wrapped. When this step would reach one view height, the
	/// index advances, names shift one slot, and position and clip are pulled back by one view
	/// height, keeping the remainder. Example: view height 100, clip 95, speed 10; the clip rewinds
	/// to -5, then moves to 5, and the position ends 5 below rest.
	/// </summary>
	private bool setRealSpinScroll(int nSpeedGap, bool bSpinToResult)
	{//此 Method 會自行判斷是否重新置換 Symbol ,若有置換則 return true,反之為 false
		bool bSpeedOffsetFlag				= false;//是否跨軸

		Vector3 ctrlScrollObjectPosition	= gameObject.transform.localPosition;
		UIPanel ctrlPanel 					= (UIPanel)gameObject.GetComponent("UIPanel");
		Vector2 ctrlOffsetPosition 			= ctrlPanel.clipOffset;

		if(bSpinToResult == false)
		{
			if(ctrlOffsetPosition.y+nSpeedGap >= ((int)(ctrlPanel.GetViewSize().y)))
			{
				int nNextRealSymbolIndex = getNextRealSymbolIndex(stcSpinVar.nRealSpinIndex);
				stcSpinVar.nRealSpinIndex = nNextRealSymbolIndex;

				setRealSpinSymbolSprite(stcSpinVar.nRealSpinIndex, false);

				Vector3	ctrlScrollPositionTmp = baseLocalPosition;
				ctrlScrollPositionTmp.y -= ctrlOffsetPosition.y-(float)ctrlPanel.GetViewSize().y;
				gameObject.transform.localPosition = ctrlScrollPositionTmp;

				Vector2 ctrlClipPositionTmp = Vector2.zero;
				ctrlClipPositionTmp.y += ctrlOffsetPosition.y-(float)ctrlPanel.GetViewSize().y;
				ctrlPanel.clipOffset		= ctrlClipPositionTmp;

				bSpeedOffsetFlag = true;
			}
		}

		Vector3	ctrlScrollPosition			= gameObject.transform.localPosition;
		ctrlScrollPosition.y				-= nSpeedGap;
		gameObject.transform.localPosition	= ctrlScrollPosition;

		Vector2 ctrlClipPosition = ctrlPanel.clipOffset;
		ctrlClipPosition.y					+= nSpeedGap;
		ctrlPanel.clipOffset				= ctrlClipPosition;

		return bSpeedOffsetFlag;
	}

	/// <summary>
	/// nNowSymbolIndex goes in the center and must not be 0; state rules match startFakeSpin.
	/// </summary>
	public void startRealSpinSpin(int nSetDelayCnt, int nNowSymbolIndex, int nSpeed)
	{
		if(stcSpinVar.nState != 0 && stcSpinVar.nState != 3)
		{
			Debug.LogError("startRealSpinSpin error !!! " + stcSpinVar.nState);
			return;
		}

		stcSpinVar.Reset();
		
		stcSpinVar.bRealSpinFlag			= true;

		for(int i=0; i<aryRealSymbolShowTimes.Length; i++)
		{
			aryRealSymbolShowTimes[i] = 0;
		}

		stcSpinVar.nRealSpinIndex = nNowSymbolIndex;
		setRealSpinSymbolSprite(stcSpinVar.nRealSpinIndex, true);//起始不可为 index = 0;

		ResetNormalSymbolPosition();

		stcSpinVar.nRealScrollSpeed			= nSpeed;
		stcSpinVar.nState 					= (int)enumSpinState.RunFakeSpin;
		stcSpinVar.nCounter 				= 0;

		stcSpinVar.nDelayACnt				= nSetDelayCnt;
	}
	
	/// <summary>
	/// Same rules as setFakeSpinResultSymbol, checked against the real-spin list.
	/// </summary>
	public void setRealSpinResultSymbol(int result_symbol_index, int nSetAutoStopCnt)
	{
		if(stcSpinVar.nState != (int)enumSpinState.RunFakeSpin)
		{
			Debug.LogError("setRealSpinResultSymbol error !!!");
			return;
		}

		if(result_symbol_index <= 0 || result_symbol_index >= conRealSpinSymbolListSpriteName.ToArray().Length)
		{
			Debug.LogError("setRealSpinResultSymbol para error !!!");
			return;
		}

		stcSpinVar.bGetResultFlag			= true;
		stcSpinVar.nRealSpinResultIndex		= result_symbol_index;
		stcSpinVar.nDelayBCnt				= nSetAutoStopCnt;
	}

	private void PutResultSymbolInScroll(int result_symbol_index)
	{
		// The result goes into slot 4, and slot 3 gets a random non-zero name unlike both slot 4
		// and the center. The loop ends only when such a name exists, so the list needs one.
		ctrlReelScript[CENTER_SYMBOL_INDEX+2].spriteName = conRealSpinSymbolListSpriteName[result_symbol_index];

		int nTmp = 0;
		while(true)
		{
			nTmp = UnityEngine.Random.Range(0, conRealSpinSymbolListSpriteName.ToArray().Length);

			if(nTmp == 0)//0為結果圖
				continue;

			if(ctrlReelScript[CENTER_SYMBOL_INDEX+2].spriteName.CompareTo(conRealSpinSymbolListSpriteName[nTmp]) == 0)
				continue;

			if(ctrlReelScript[CENTER_SYMBOL_INDEX].spriteName.CompareTo(conRealSpinSymbolListSpriteName[nTmp]) == 0)
				continue;

			ctrlReelScript[CENTER_SYMBOL_INDEX+1].spriteName = conRealSpinSymbolListSpriteName[nTmp];
			break;
		}
	}

	public bool bIsFakeSpinStopReel()
	{
		// One-shot report of a normal stop sound that moves the flag to 2. Only the fake branch
		// sets the flag to 1, so real spins never report.
		if(!stcSpinVar.bDirectStop && stcSpinVar.nTouchSoundForReelStop == 1)
		{
			stcSpinVar.nTouchSoundForReelStop = 2;
			return true;
		}

		return false;
	}
	
	public bool bIsFakeSpinDirectStopReel()
	{
		// True only when bDirectStop is still set while the flag is 1; it consumes the same
		// one-shot flag.
		if(stcSpinVar.bDirectStop && stcSpinVar.nTouchSoundForReelStop == 1)
		{
			stcSpinVar.nTouchSoundForReelStop = 2;
			return true;
		}

		return false;
	}
}
