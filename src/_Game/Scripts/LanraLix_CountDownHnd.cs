/*
 * Counts down whole seconds on a label, then fires a callback. startCD stores the start value and
 * enables the component, and Update calls _showCD at most once per second of wall-clock time. Each
 * tick shows the current number with a fade-in, picks the blue font for 10 and above and the red
 * font below 10, plays a tick sound for 3, 2 and 1 and a timeout sound at 0, and then decrements.
 * On the tick after 0 it disables itself, clears m_bCDing, runs the callback and hides the label.
 * stopCD cuts a running countdown to 0.
 */
using UnityEngine;

/// <summary>
/// [倒數計時]LanraLix_CountDownHnd
/// </summary>
public class LanraLix_CountDownHnd : MonoBehaviour
{
	#region 變數(Variables)
	// 顯示倒數計時的label
	public UILabel m_txtNum;
	// 紅色的字型
	public UIFont m_fontRed;
	// 藍色的字型
	public UIFont m_fontBlue;

	// 是否cd中
	[HideInInspector]
	public bool m_bCDing;

	// 顯示+動畫-----
	// 出現數字時Tween的時間
	private readonly float DEF_SHOW_TIMER_TIME = 0.5f;
	// 數字消失時Tween的時間
	private readonly float DEF_UNSHOW_TIMER_TIME = 0.5f;
	// 倒數的秒數數字Tween的時間
	private readonly float DEF_SHOW_NUM_TIME = 0.4f;

	// 倒數的時間
	private int m_iCDTime;
	// 上個frame的時間
	private long m_lBefTime;

	// 回呼callback
	public delegate void cbFunc();

	/// <summary>
	/// Stored by startCD and invoked from _showCD when the value has dropped below zero.
	/// </summary>
	public cbFunc m_callback;
	#endregion 變數(Variables) ---

	void Awake()
	{
		if(m_txtNum == null){
			Debug.LogError("UILabel m_txtNum");
		}
		if(m_fontRed == null){
			Debug.LogError("UIFont m_fontRed");
		}
		if(m_fontBlue == null){
			Debug.LogError("UIFont m_fontBlue");
		}
	}

	void Start()
	{
		// init sets m_iCDTime to -1; Start disables the component only when the value is already
		// negative at that point.
		if(this.m_iCDTime < 0){
			this.enabled = false;
		}
	}
	
	///模擬FrameRate，這個物件啟動後，固定1秒執行1次後
	void Update()
	{
		// 權限的時間切換會有誤差
		long lNow = System.DateTime.Now.Ticks;
		// 1秒 = 10000000 Ticks(TimeSpan.TicksPerSecond)
		if((lNow - this.m_lBefTime) * 1E-7 >= 1){
			// startCD zeroes m_lBefTime, so the first Update sees a huge gap and shows the first
			// number at once.
			this.m_lBefTime = lNow;
			this._showCD();
		}
	} // Update() ---

	#region public function(public functions)
	/// <summary>
	/// 關閉並重新配置
	///m_iCDTime = -1;
	///m_lBefTime = 0;
	/// </summary>
	public void init()
	{
		// -1 marks no countdown; _showCD treats any negative value as finished.
		this.m_iCDTime = -1;
		this.m_lBefTime = 0;

		this.m_txtNum.alpha = 0;
	} // init() ---

	///關閉倒數計時功能
	public void clear()
	{
		this.init();
		// Disabling stops Update, so no further ticks or callback happen.
		this.enabled = false;
	} // clear() ---

	/// <summary>
	///啟始倒數計時功能
	///m_bCDing = true;
	///m_iCDTime = cdTime;
	///m_callback = callback;
	///this.enabled = true;
	/// </summary>
	/// <param name="cdTime">倒數計時時間</param>
	/// <param name="callback">倒數計時結束後才執行的function</param>
	public void startCD(int cdTime, cbFunc callback)
	{
		// While a countdown runs, a second startCD is ignored and keeps the first callback.
		if(this.enabled || m_bCDing){
			return;
		}

		this.m_bCDing = true;
		this.m_iCDTime = cdTime;
		this.m_callback = callback;
		this.m_lBefTime = 0;

		this.enabled = true;
	} // startCD() ---

	///強制停止倒數計時功能，讓Label的數值歸零
	public void stopCD()
	{
		if(this.enabled || m_bCDing ){
			// Only positive values are lowered. Example: 7 becomes 0, the next tick shows 0 with
			// the timeout sound, and the tick after that runs the callback.
			if(this.m_iCDTime > 0){
				this.m_iCDTime = 0;
			}
		}
	} // stopCD() ---
	#endregion public function(public functions) ---

	#region 內部用的functions(inner functions)
	///實際顯示游戏時間方法
	void _showCD()
	{
		// Trace for startCD(3): the ticks show 3, 2, 1 and 0, and the fifth tick sees -1 and
		// finishes, about four seconds after the start.
		if(this.m_iCDTime < 0){
			this.m_bCDing = false;
			this.enabled = false;
			// 當cd完回呼callback
			if(this.m_callback != null){
				this.m_callback();
			}
			// 數字消失
			this.m_txtNum.alpha = 0;
			return;
		}

		// 改為藍色的倒數字型
		if(this.m_iCDTime >= 10){
			if(this.m_txtNum.bitmapFont != this.m_fontBlue){
				this.m_txtNum.bitmapFont = this.m_fontBlue;
			}
		} else if(this.m_iCDTime < 10 && this.m_iCDTime >= 0){
			// 改為紅色數字
			if(this.m_txtNum.bitmapFont != this.m_fontRed){
				this.m_txtNum.bitmapFont = this.m_fontRed;
			}

			// 倒數聲
			if(this.m_iCDTime > 0 && this.m_iCDTime <= 3){
				LanraLix_GlobalResource.Instance.SndMgr.Play(LanraLix_GlobalResource.Instance.SndMgr.NOR_SE_CD321);
			}
			// 碰碰的聲音
			if(this.m_iCDTime == 0){
				LanraLix_GlobalResource.Instance.SndMgr.Play(LanraLix_GlobalResource.Instance.SndMgr.NOR_SE_TIMEOUT);
			} 
		}

		this.m_txtNum.text = this.m_iCDTime + "";
		// Alpha is set to 0 before the tween so every number fades in over DEF_SHOW_NUM_TIME.
		this.m_txtNum.alpha = 0;

		// DEF_SHOW_NUM_TIME的值越大，時間樣慢
		// TWEEN數字的出現
		TweenAlpha.Begin(m_txtNum.gameObject, DEF_SHOW_NUM_TIME, 1);

		// Decrements after display, so the number shown is the value before this tick's decrement.
		this.m_iCDTime--;
	} // _showCD() ---
	#endregion 內部用的functions(inner functions) ---
} // class LanraLix_CountDownHnd : MonoBehaviour ---
