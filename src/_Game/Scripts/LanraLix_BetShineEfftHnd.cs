/*
 * Builds a looping highlight: a gold frame and a background sprite pulse in step, each over
 * DEF_SHINE_TIME. doShine activates the object and calls _show, which tweens the frame 0.1→1 and
 * the background 0.1→0.8. When the frame tween finishes it calls _unshow, which reverses both and
 * names _show as the next callback, so the two keep alternating. The loop ends only when init or
 * clear deactivates the object and disables both tweens, or when showBrightBg replaces it with a
 * static background.
 */
using UnityEngine;

/// <summary>
/// [閃動效果]LanraLix_BetShineEfftHnd
/// </summary>
public class LanraLix_BetShineEfftHnd : MonoBehaviour
{
	#region 變數(Variables)
	// sprite
	public UISprite m_sptBg;
	// 金框的tween值
	public TweenAlpha m_twAlphaFrame;
	// 背景的tween值
	private TweenAlpha m_twBg;

	// 閃動的時間
	private readonly float DEF_SHINE_TIME = 0.5f;
	#endregion 變數(Variables) ---

	void Awake()
	{
		if(m_sptBg == null){
			Debug.LogError("請把顯示中獎效果背景的UISprite拖進來");
		}
		if(m_twAlphaFrame == null){
			Debug.LogError("請把顯示中獎效果金框的TweenAlpha拖進來");
		}
		this.m_twAlphaFrame.enabled = false;
		this.m_twAlphaFrame.duration = DEF_SHINE_TIME;
		this.m_twAlphaFrame.style = UITweener.Style.Once;
		// The frame tween's finish messages go to this object, which is what chains _show and
		// _unshow.
		this.m_twAlphaFrame.eventReceiver = gameObject;
		
		// Fetched or added so that init and showBrightBg have a handle to stop the background
		// fade.
		this.m_twBg = m_sptBg.GetComponent<TweenAlpha>();
		if(this.m_twBg == null){
			this.m_twBg = m_sptBg.gameObject.AddComponent<TweenAlpha>();
		}
		this.m_twBg.enabled = false;
		this.m_twBg.duration = DEF_SHINE_TIME;
		this.m_twBg.style = UITweener.Style.Once;
	}

	void Start()
	{
		this.enabled = false;
	}

	#region public的function(Pulic functions)
	public void init()
	{
		// Deactivating the object halts the loop, and the disabled tweens do not resume when it is
		// reactivated.
		gameObject.SetActive(false);
		this.m_twAlphaFrame.enabled = false;
		this.m_twBg.enabled = false;
	} // init() ---

	public void clear()
	{
		this.init();
	} // clear() ---

	public void doShine()
	{
		gameObject.SetActive(true);
		this._show();
	} // doShine() ---

	/// 單獨給開獎時，有中獎的按鈕顯示用的，要把shine關掉在執行
	/// <param name="bShow">If set to <c>true</c> b show.</param>
	public void showBrightBg(bool bShow){
		// clear stops the shine loop before the static look is applied.
		this.clear();
		
		gameObject.SetActive(bShow);
		if(this.m_twBg != null){
			this.m_twBg.enabled = false;
		}

		// true: object active, background at 0.8, frame hidden. false: object inactive, background
		// at 0.1, frame object left active.
		this.m_sptBg.alpha = bShow ? 0.8f : 0.1f;
		this.m_twAlphaFrame.gameObject.SetActive(!bShow);
	} // showBrightBg() ---
	#endregion public的function(Pulic functions) ---

	#region 內部用的function(Inner functions)
	///顯示閃動效果
	void _show()
	{
		// 金框
		this.m_twAlphaFrame.from = 0.1f;
		this.m_twAlphaFrame.value = 0.1f;
		this.m_twAlphaFrame.ResetToBeginning();
		this.m_twAlphaFrame.to = 1f;
		// Finishing this tween calls _unshow, which names _show again, so the pulse loops with no
		// end condition.
		this.m_twAlphaFrame.callWhenFinished = "_unshow";
		this.m_twAlphaFrame.gameObject.SetActive(true);
		this.m_twAlphaFrame.enabled = true;

		// 背景的Tween
		m_sptBg.alpha = 0.1f;
		// TWEEN的from,這些有要設定，不然第二次會無法TWEEN，其他類別的TWEEN也一樣。
		TweenAlpha.Begin(m_sptBg.gameObject, DEF_SHINE_TIME, 0.8f);
	}

	/// 取消顯示
	public void _unshow()
	{
		// 金框
		this.m_twAlphaFrame.from = 1f;
		this.m_twAlphaFrame.value = 1f;
		this.m_twAlphaFrame.ResetToBeginning();
		this.m_twAlphaFrame.to = 0.1f;
		this.m_twAlphaFrame.callWhenFinished = "_show";
		this.m_twAlphaFrame.enabled = true;

		// 背景Tween
		this.m_sptBg.alpha = 0.8f;
		// Uses the same DEF_SHINE_TIME as the frame, so both tweens reach their targets together
		// and stay in phase.
		TweenAlpha.Begin(m_sptBg.gameObject, DEF_SHINE_TIME, 0.1f);
	}
	#endregion 內部用的function(Inner functions) ---
} // LanraLix_BetShineEfftHnd ---
