/*
 * Controls one lamp of a marquee light board: a coloured background, a character sprite, a shine
 * overlay and a dark overlay whose alpha sets brightness. init restores the default look and stops
 * scaling. showHit blinks the dark overlay through a repeating Invoke and runs a callback after a
 * set number of toggles. showIsResult paints the background in the lamp's enum colour, raises the
 * draw depths, and can start an endless pulse in which _ScaleToBig and _ScaleToSmall hand off to
 * each other through the tween's finish callback. m_v3 is one scratch vector reused for every
 * scale value.
 */
using UnityEngine;

public class LanraLix_LightHnd : MonoBehaviour
{
    #region 變數
    // 圖片-背景，顯示左右兩邊的燈光顏色
    public UISprite m_sptBg;
    // 圖片-人物，瑪莉燈上閃爍的人物
    public UISprite m_sptPeople;
    // 圖片-光澤
    public GameObject m_goShine;
    // 圖片-押黑，控制明暗調整
    public UISprite m_sptAlphaLight;

    // 燈的顏色
    public enum LightBgColor
    {
        /// <summary>
        /// The order only matters to _setColor, which maps each member to a Unity colour.
        /// </summary>
        Red,    // 0
        Green,  // 1
        Yellow  // 2
    }
    // Inspector設定顏色
    public LightBgColor m_BgColor;

	// 回呼callback
	public delegate void cbFunc();

	/// <summary>
	/// Set by showHit and invoked once, when the last blink toggle has run.
	/// </summary>
	public cbFunc m_callback;
	
	/// <summary>
	/// Chosen once in Awake from m_BgColor, so changing m_BgColor afterwards does not change the
	/// result colour.
	/// </summary>
	private Color m_color;
	private bool m_bFlashShow;
	private bool m_bScaleNow;
	private int m_iNowTimes;
	private int m_iFlashTimes;
	private TweenScale m_twnScale;
	/// <summary>
	/// Vector3 is a struct, so each assignment to from, to or value stores a copy, and later edits
	/// to m_v3 do not change them.
	/// </summary>
	private Vector3 m_v3;
	
    #endregion 變數 ---

    void Awake()
    {
        if (m_sptBg == null)
        {
            Debug.LogError("請先把瑪莉燈的顏色背景拖進來!(ColorBg)");
        }
        if (m_sptPeople == null)
        {
            Debug.LogError("請先把瑪莉燈的人物拖進來!(People)");
        }
        if (m_goShine == null)
        {
            Debug.LogError("請先把瑪莉燈的光澤顯示拖進來!(Shine)");
        }
        if (m_sptAlphaLight == null)
        {
            Debug.LogError("請先把瑪莉燈控制明暗的押黑燈拖進來!(AlphaLight)");
        }

        this.m_color = new Color();
        this._setColor();

        // TweenScale 與 TweenBound衝突，因為兩個都會去控制scale
        // 縮放的Tween
		if(m_twnScale == null){
			m_twnScale = gameObject.GetComponent<TweenScale>();
			if(m_twnScale == null){
		        m_twnScale = gameObject.AddComponent<TweenScale>();
			}
		    m_v3 = new Vector3(1, 1, 1);
		    m_twnScale.from = m_v3;
		    m_v3.x = 1.2f;
		    m_v3.y = 1.2f;
		    m_twnScale.to = m_v3;
		    m_twnScale.duration = 0.4f;
		    m_twnScale.style = UITweener.Style.Once;
		    // Lets callWhenFinished reach the private _ScaleToBig and _ScaleToSmall here by
		    // message.
		    m_twnScale.eventReceiver = gameObject;
		    m_twnScale.enabled = false;
		}
    } // Awake() ---

    void Start()
    {
        // The disabled component does not run Update (the F-key test) unless it is enabled again;
        // init then sets the default look.
        this.enabled = false;
        this.init();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.F))
        {
            Debug.LogWarning("showHit");
            // A turn count of 4 gives 8 toggles.
            this.showHit(4, null);
        }
    } // Update() ---

    #region public functions(Public functions)
    public void init(bool bLight = true)
    {
        this.m_goShine.SetActive(true);
        // bLight true makes the dark overlay fully transparent, so the lamp looks lit.
        this.setLightLv(bLight ? 0 : 1);

        this.m_sptBg.color = Color.white;
        // Default depths 1 and 2; showIsResult raises them to 11 and 12 to draw above other UI.
        this.m_sptBg.depth = 1;
        this.m_sptPeople.depth = 2;
        // TWEN
        this.m_twnScale.enabled = false;
        this.m_bScaleNow = false;
        this.m_v3.x =  1;
        this.m_v3.y = 1;
        this.m_v3.z = 1;
        // Snaps the scale back to 1 and clears m_bScaleNow, so a stopped pulse does not leave the
        // lamp enlarged and showIsResult can start a new one.
        this.m_twnScale.value = this.m_v3;
    } // init() ---

    public void clear()
    {
        this.init();
    }

    #region 燈光設定
    /// <summary>
    /// 設定押黑燈的透明度
    /// </summary>
    /// <param name="level">0為完全透明, 1為完全不透明.</param>
    public void setLightLv(float level)
    {
        // 0 is a bright lamp (overlay transparent) and 1 a dark lamp (overlay opaque).
        m_sptAlphaLight.alpha = level;
    }

	///Runs the hit effect.
	///用flashTurn*2的次數去讓燈閃爍，時間0.15秒*flashTurn*2
	/// <param name="flashTurn">Flash turn.</param>
	public void showHit(int flashTurn, cbFunc callback)
	{
		this.m_callback = callback;
		// Doubling means each turn is one dark and one bright step. Example: 4 turns give 8
		// toggles, the first at 0.1 s and the last at 0.1 + 7 × 0.15 = 1.15 s.
		this.m_iFlashTimes = flashTurn << 1;
		this.m_bFlashShow = false;
		this.m_iNowTimes = 0;
		this.InvokeRepeating("_doFlash", 0.1f, 0.15f);
	} // showHit() ---

    /// <summary>
    /// 中二次用 背景填滿，來遮蓋minigame Title
    /// </summary>
	public void showIsResult(bool bScale = true)
	{
		this.m_goShine.SetActive(false);
		this.setLightLv(0);
		this.m_sptBg.color = this.m_color;
		this.m_sptBg.depth = 11;
		this.m_sptPeople.depth = 12;

		// m_bScaleNow keeps a second call from starting a second pulse loop; only init clears it.
		if(!bScale || this.m_bScaleNow){
			return;
		}

		this.m_bScaleNow = true;
		this._ScaleToBig();
	} // showIsResult() ---
	#endregion 燈光設定 ---
    #endregion public functions(Public functions) ---

	#region 內部用的functions(Inner functions)
	private void _ScaleToBig()
	{
		this.m_v3.x =  1;
		this.m_v3.y = 1;
		this.m_v3.z = 1;
		this.m_twnScale.value = this.m_v3;
		// 必須設定from 才會二次TWEEN
		this.m_twnScale.from = this.m_v3;
		this.m_twnScale.ResetToBeginning();
		
		this.m_v3.x =  1.2f;
		this.m_v3.y = 1.2f;
		this.m_twnScale.to = this.m_v3;
		// Finishing the grow calls _ScaleToSmall, which names this method again, so the pulse has
		// no end condition.
		this.m_twnScale.callWhenFinished = "_ScaleToSmall";
		this.m_twnScale.enabled = true;
	} // _ScaleToBig() ---

	private void _ScaleToSmall()
	{
		this.m_v3.x =  1.2f;
		this.m_v3.y = 1.2f;
		this.m_v3.z = 1;
		this.m_twnScale.value = this.m_v3;
		// 必須設定from 才會二次TWEEN
		this.m_twnScale.from = this.m_v3;
		this.m_twnScale.ResetToBeginning();
		
		this.m_v3.x = 1;
		this.m_v3.y = 1;
		this.m_twnScale.to = this.m_v3;
		// Names _ScaleToBig to continue the loop; disabling the tween in init is what stops it.
		this.m_twnScale.callWhenFinished = "_ScaleToBig";
		this.m_twnScale.enabled = true;
	} // _ScaleToSmall() ---
	
	///Sets the color depend on enumLightBgColor.
	private void _setColor()
	{
		// Maps each LightBgColor member to the matching Unity colour.
		switch(m_BgColor)
		{
		case LightBgColor.Red:
			this.m_color = Color.red;
			break;
		case LightBgColor.Green:
			this.m_color = Color.green;
			break;
		case LightBgColor.Yellow:
			this.m_color = Color.yellow;
			break;
		}
	} // _setColor() ---
	
	///[跳動的功能]決定燈是GlowOn,GlowOff.
	private void _doFlash()
	{
		// m_bFlashShow starts false, so the first toggle darkens the lamp; with an even count the
		// last toggle leaves it bright (alpha 0).
		this.setLightLv(this.m_bFlashShow ? 0 : 1);
		this.m_bFlashShow = !this.m_bFlashShow;
		this.m_iNowTimes++;
		if(this.m_iNowTimes >= this.m_iFlashTimes){
			// CancelInvoke stops the repeating call before the callback runs.
			this.CancelInvoke("_doFlash");
			// 回呼
			if(this.m_callback != null)
				this.m_callback();
		}
	} // _doFlash() ---
	#endregion 內部用的functions(Inner functions) ---
} // class LanraLix_LightHnd : MonoBehaviour ---
