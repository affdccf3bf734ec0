/*
 * Drives one lamp sprite of the bonus machine: a pulsing scale loop, a shrink-swap-grow change of
 * its sprite, a grey or white tint, and an odds label that rises and then hides. The scale effects
 * all reuse one TweenScale on this object and chain their steps through NGUI's callWhenFinished,
 * which calls the named method on eventReceiver when each Once tween ends. m_LampScaleFlag is
 * shared by the pulse loop and the sprite change, and neither starts while the other has set it.
 * Update moves the label every frame while showNormalOdds has armed it.
 */
using UnityEngine;

public class TKBonusSingleLampCtrl : MonoBehaviour
{
	// 坐燈光閃爍縮放變化值
	private const float small_scale_size = 0.85f;
	private const float big_scale_size	 = 1.15f;
	private const float scale_speed = 0.26f;

	// 燈光上文字
	public UILabel m_UILable_Script = null;

	// 賠率文字上拉式也變
	private bool bRunOddsMoveUpFlag;
	/// <summary>
	/// currentPosition is re-read from the label each frame, while targetPosition is fixed when
	/// showNormalOdds starts, 62 units above the reset position.
	/// </summary>
	private Vector3 currentPosition;
	private Vector3 targetPosition;

	// 本身燈光的 Sprite
	private UISprite		m_UISprite_Lamp_Script	= null;
	/// <summary>
	/// Depth captured in Awake; the scale effects raise the sprite to this plus 2 and the stop
	/// paths put it back.
	/// </summary>
	private int				m_UILabel_Lamp_Depth	= 0;

	// 播放縮放動畫標記
	private int				m_LampScaleFlag;

	// 燈光的動畫
	private TweenScale	twScaleLamp				= null;	// 會不斷抓到組件，所以實作一個上限
	private TweenColor	twColorLamp				= null; //組件實作上限

	/// <summary>
	/// Holds the sprite name between the shrink and grow halves of setChangeStageImageForScale; it
	/// is applied once the lamp is at 0.1 scale.
	/// </summary>
	private string			strRecSpriteName;

	void Awake ()
	{
		bRunOddsMoveUpFlag = false;

		m_UISprite_Lamp_Script	= base.gameObject.GetComponent<UISprite> ();
		// Needs a UISprite on the same object; every tint, depth and sprite change in this class
		// goes through it.
		m_UILabel_Lamp_Depth	= m_UISprite_Lamp_Script.depth;

		m_LampScaleFlag			= 0;

		strRecSpriteName		= string.Empty;
	}

	/// <summary>
	/// Starts with the label reset to y = -30, hidden, and the lamp fully white.
	/// </summary>
	void Start ()
	{
		InitNormalOddsPosition ();
		setNormalOddsActive (false);
		setRunStateForDark (false);	// 全亮
	}
	
	void Update ()
	{
		NormalOddsMoveUpProcess ();
	}

	// ---------------------------------------------

	public void setNormalOddsActive (bool bFlag)
	{
		this.m_UILable_Script.active = bFlag;
	}

	// 初始化賠率文字的位置 , y = -30f
	private void InitNormalOddsPosition ()
	{
		this.m_UILable_Script.gameObject.transform.localPosition = new Vector3 (0f, -30f, 0f);
	}

	public void showNormalOdds ()
	{
		// Ignored while a rise is running, so repeated calls don't restart the label from the
		// bottom.
		if ( this.bRunOddsMoveUpFlag == true )
			return;
		bRunOddsMoveUpFlag = true;

		InitNormalOddsPosition ();
		setNormalOddsActive (true);

		this.currentPosition = this.m_UILable_Script.gameObject.transform.localPosition;
		// Example: starting at y = -30, the target is y = 32.
		this.targetPosition  = new Vector3 (this.currentPosition.x, this.currentPosition.y + 62f, this.currentPosition.z);
	}

	private void NormalOddsMoveUpProcess ()
	{
		if (bRunOddsMoveUpFlag == false)
		{
			return;
		}

		this.currentPosition = this.m_UILable_Script.gameObject.transform.localPosition;
		// Lerp with t = deltaTime × 7 covers a fixed share of the remaining gap each frame, so the
		// label slows near the top; at 60 fps t ≈ 0.117, and the 62-unit gap falls below 0.4 after
		// about 41 frames, roughly 0.68 s.
		this.m_UILable_Script.gameObject.transform.localPosition = Vector3.Lerp(this.currentPosition, this.targetPosition, Time.deltaTime * 7f);

		// 點到了目標位置
		if ( (currentPosition.y + 0.4f) >= this.targetPosition.y )
		{
			// 隱藏文字
			this.setNormalOddsActive (false);

			this.bRunOddsMoveUpFlag = false;
		}
	}
	
	// ---------------------------------------------

	// 關閉動畫
	public void setAutoScaleDisable ()
	{
		// Clearing the flag lets setAutoScaleEnable and setChangeStageImageForScale start again,
		// and makes any loop step that still runs ease back to 1 and stop.
		m_LampScaleFlag = 0;

		// Get-or-add, repeated throughout: reuse a TweenScale already on the object instead of
		// adding a new one on each call.
		if (twScaleLamp == null)
		{
			TweenScale temp = base.gameObject.GetComponent<TweenScale>();
			if (temp == null)
			{
				twScaleLamp = base.gameObject.AddComponent<TweenScale>();
			}
			else	// 要檢查有沒有重複的動畫組件
			{
				twScaleLamp = temp;
			}
		}

		// Snaps straight to full size, since the tween is disabled right after and won't ease it
		// back.
		base.gameObject.transform.localScale = new Vector3 (1f, 1f, 1f);
		twScaleLamp.enabled = false;
		m_UISprite_Lamp_Script.depth = m_UILabel_Lamp_Depth;
	}

	// 開啟動畫
	public void setAutoScaleEnable ()
	{
		// A nonzero flag means a pulse or sprite change is already running; returning keeps it
		// from restarting mid-swing.
		if ( m_LampScaleFlag != 0 )
			return;

		// 先強制設定不為暗色
		setRunStateForDark (false);	// 全亮

		if (twScaleLamp == null)
		{
			TweenScale temp = base.gameObject.GetComponent<TweenScale>();
			if (temp == null)
			{
				twScaleLamp = base.gameObject.AddComponent<TweenScale>();
			}
			else	// 要檢查有沒有重複的動畫組件
			{
				twScaleLamp = temp;
			}
		}
		
		Vector3 targetVec;
		targetVec.x = 1f;
		targetVec.y = 1f;
		targetVec.z = 1f;
		// Setting value and from to the same vector, then ResetToBeginning, makes the tween start
		// exactly at 1 even if the lamp was left at another scale; only x and y change after this,
		// z stays 1.
		twScaleLamp.value = targetVec;
		twScaleLamp.method = UITweener.Method.Linear;
		twScaleLamp.style = UITweener.Style.Once;
		twScaleLamp.duration = 0.13f;
		twScaleLamp.from = targetVec;
		targetVec.x = small_scale_size;
		targetVec.y = small_scale_size;
		twScaleLamp.ResetToBeginning();
		twScaleLamp.to = targetVec;
		twScaleLamp.enabled = true;
		twScaleLamp.eventReceiver = this.gameObject;
		// When done, setAutoScaleLoop1 runs on this object and starts the alternating 0.85 ↔ 1.15
		// loop.
		twScaleLamp.callWhenFinished = "setAutoScaleLoop1";

		// Raised above the recorded depth while animating so the enlarged lamp draws over its
		// neighbours.
		m_UISprite_Lamp_Script.depth	= m_UILabel_Lamp_Depth + 2;
		m_LampScaleFlag = 1;
	}

	// 動畫播放 2 到 3
	private void setAutoScaleLoop1 ()
	{
		if (twScaleLamp == null)
		{
			TweenScale temp = base.gameObject.GetComponent<TweenScale>();
			if (temp == null)
			{
				twScaleLamp = base.gameObject.AddComponent<TweenScale>();
			}
			else	// 要檢查有沒有重複的動畫組件
			{
				twScaleLamp = temp;
			}
		}

		Vector3 targetVec;
		targetVec.x = small_scale_size;
		targetVec.y = small_scale_size;
		targetVec.z = 1f;
		twScaleLamp.value = targetVec;
		twScaleLamp.method = UITweener.Method.Linear;
		twScaleLamp.style = UITweener.Style.Once;
		twScaleLamp.duration = scale_speed;
		twScaleLamp.from = targetVec;
		targetVec.x = big_scale_size;
		targetVec.y = big_scale_size;

		// If the flag was cleared meanwhile, this step instead returns from 0.85 to 1 in 0.13 s
		// and ends at setAutoScaleLoopStop.
		if ( m_LampScaleFlag == 0 )
		{
			targetVec.x = 1f;
			targetVec.y = 1f;
			twScaleLamp.duration = 0.13f;
		}

		twScaleLamp.ResetToBeginning();
		twScaleLamp.to = targetVec;
		twScaleLamp.enabled = true;
		twScaleLamp.eventReceiver = this.gameObject;

		if ( m_LampScaleFlag == 0 )
		{
			twScaleLamp.callWhenFinished = "setAutoScaleLoopStop";
		}
		else
		{
			// Otherwise it hands off to setAutoScaleLoop2, which swings back down; the two call
			// each other until the flag is cleared.
			twScaleLamp.callWhenFinished = "setAutoScaleLoop2";
		}
	}

	// 動畫播放 3 到 2
	private void setAutoScaleLoop2 ()
	{
		if (twScaleLamp == null)
		{
			TweenScale temp = base.gameObject.GetComponent<TweenScale>();
			if (temp == null)
			{
				twScaleLamp = base.gameObject.AddComponent<TweenScale>();
			}
			else	// 要檢查有沒有重複的動畫組件
			{
				twScaleLamp = temp;
			}
		}

		Vector3 targetVec;
		targetVec.x = big_scale_size;
		targetVec.y = big_scale_size;
		targetVec.z = 1f;
		twScaleLamp.value = targetVec;
		twScaleLamp.method = UITweener.Method.Linear;
		twScaleLamp.style = UITweener.Style.Once;
		twScaleLamp.duration = scale_speed;
		twScaleLamp.from = targetVec;
		targetVec.x = small_scale_size;
		targetVec.y = small_scale_size;
		
		// Same exit check as setAutoScaleLoop1, here going from 1.15 back to 1 in 0.13 s when the
		// flag is 0.
		if ( m_LampScaleFlag == 0 )
		{
			targetVec.x = 1f;
			targetVec.y = 1f;
			twScaleLamp.duration = 0.13f;
		}

		twScaleLamp.ResetToBeginning();
		twScaleLamp.to = targetVec;
		twScaleLamp.enabled = true;
		twScaleLamp.eventReceiver = this.gameObject;	// 被 callWhenFinished 點到的是自己
		
		if ( m_LampScaleFlag == 0 )
		{
			twScaleLamp.callWhenFinished = "setAutoScaleLoopStop";
		}
		else
		{
			twScaleLamp.callWhenFinished = "setAutoScaleLoop1";
		}
	}

	// 動畫播放停止
	private void setAutoScaleLoopStop ()
	{
		// Runs as the final step after the flag was cleared; it restores depth and detaches the
		// callback so no further step is chained.
		m_UISprite_Lamp_Script.depth = m_UILabel_Lamp_Depth;

		if (twScaleLamp == null)
		{
			TweenScale temp = base.gameObject.GetComponent<TweenScale>();
			if (temp == null)
			{
				twScaleLamp = base.gameObject.AddComponent<TweenScale>();
			}
			else	// 要檢查有沒有重複的動畫組件
			{
				twScaleLamp = temp;
			}
		}

		// 清除回呼
		// 設定動畫播放完成後的回呼
		twScaleLamp.eventReceiver = null;
		
		// Callback / delegate to execute when the tween finishes. Unlike EventDelegates, callbacks don't persist after scene change, and are cleared when tween finished.
		twScaleLamp.callWhenFinished = null;
	}

	// ---------------------------------------------

	// 設定 Sprite 的顏色 , 因為是要調顏色 , 注意 Sprite 要用白色
	public void setRunStateForDark (bool bFlag)
	{
		// Dark is grey (100,100,100) at full alpha; light restores plain white.
		if (bFlag)
		{
			m_UISprite_Lamp_Script.color = new Color32 (100, 100, 100, 255);
		}
		else
		{
			m_UISprite_Lamp_Script.color = new Color32 (255, 255, 255, 255);
		}
	}

	// 設定 Sprite 改變過程是淡化 , 黑 -> 亮
	public void setRunStateForLightFadeOut ()
	{
		// 先設定到 暗 的狀態
		setRunStateForDark (false);	// 全亮

		// 做漸變動畫
		if (twColorLamp == null)
		{
			TweenColor temp = base.gameObject.GetComponent<TweenColor>();
			if (temp == null)
			{
				twColorLamp = base.gameObject.AddComponent<TweenColor> ();
			}
			else
			{
				twColorLamp = temp;
			}
		}

		// 參數設定
		Color32 targetTempColor;

		targetTempColor.r = 255;
		targetTempColor.g = 255;
		targetTempColor.b = 255;
		targetTempColor.a = 255;
		// Tweens from white down to the same grey that setRunStateForDark(true) uses, over 0.08 s
		// with alpha held at 255, so the sprite ends grey; no finish callback is set here.
		twColorLamp.value		= targetTempColor;
		twColorLamp.method		= UITweener.Method.Linear;
		twColorLamp.style		= UITweener.Style.Once;
		twColorLamp.duration	= 0.08f;
		twColorLamp.from		= targetTempColor;

		targetTempColor.r = 100;
		targetTempColor.g = 100;
		targetTempColor.b = 100;
		targetTempColor.a = 255;
		twColorLamp.ResetToBeginning();
		twColorLamp.to			= targetTempColor;

		twColorLamp.enabled = true;
	}

	// ---------------------------------------------

	// 本身燈光的圖
	public void initStageImage (string strStageSpriteName)
	{
		// Sets the sprite name at once, with no animation and no flag check, unlike
		// setChangeStageImageForScale.
		this.m_UISprite_Lamp_Script.spriteName = strStageSpriteName;
	}

	// 設定換本身燈光的圖
	public void setChangeStageImageForScale (string strStageSpriteName)
	{
		// Refused while the pulse loop or another change holds the flag; the name passed in is
		// then dropped.
		if ( m_LampScaleFlag != 0 )
			return;

		// 記錄圖片名稱
		strRecSpriteName = strStageSpriteName;

		// 先強制設定不為暗色
		setRunStateForDark (false);	// 全亮

		if (twScaleLamp == null)
		{
			TweenScale temp = base.gameObject.GetComponent<TweenScale>();
			if (temp == null)
			{
				twScaleLamp = base.gameObject.AddComponent<TweenScale>();
			}
			else	// 要檢查有沒有重複的動畫組件
			{
				twScaleLamp = temp;
			}
		}

		Vector3 targetVec;
		targetVec.x = 1f;
		targetVec.y = 1f;
		targetVec.z = 1f;
		twScaleLamp.value = targetVec;
		twScaleLamp.method = UITweener.Method.Linear;
		twScaleLamp.style = UITweener.Style.Once;
		// First half: shrink 1 → 0.1 over 0.30 s; the sprite name is swapped only when this
		// finishes.
		twScaleLamp.duration = 0.30f;
		twScaleLamp.from = targetVec;
		targetVec.x = 0.1f;
		targetVec.y = 0.1f;
		
		twScaleLamp.ResetToBeginning();
		twScaleLamp.to = targetVec;
		twScaleLamp.enabled = true;
		twScaleLamp.eventReceiver = this.gameObject;
		
		twScaleLamp.callWhenFinished = "setChangeStageImageForScale2";
		
		m_UISprite_Lamp_Script.depth = m_UILabel_Lamp_Depth + 2;
		m_LampScaleFlag = 1;
	}

	/// <summary>
	/// Second half: with the lamp at 0.1, applies the recorded sprite and grows back to 1 over 0.30
	/// s, so the swap happens at the smallest size.
	/// </summary>
	private void setChangeStageImageForScale2 ()
	{
		// 爆到第三層
		this.m_UISprite_Lamp_Script.spriteName = this.strRecSpriteName;

		// 變大
		if (twScaleLamp == null)
		{
			TweenScale temp = base.gameObject.GetComponent<TweenScale>();
			if (temp == null)
			{
				twScaleLamp = base.gameObject.AddComponent<TweenScale>();
			}
			else	// 要檢查有沒有重複的動畫組件
			{
				twScaleLamp = temp;
			}
		}
		
		Vector3 targetVec;
		targetVec.x = 0.1f;
		targetVec.y = 0.1f;
		targetVec.z = 1f;
		twScaleLamp.value = targetVec;
		twScaleLamp.method = UITweener.Method.Linear;
		twScaleLamp.style = UITweener.Style.Once;
		twScaleLamp.duration = 0.30f;
		twScaleLamp.from = targetVec;
		targetVec.x = 1f;
		targetVec.y = 1f;
		
		twScaleLamp.ResetToBeginning();
		twScaleLamp.to = targetVec;
		twScaleLamp.enabled = true;
		
		// Depth, callback and flag are reset at the start of the grow, so a new pulse or change
		// may begin while the lamp is still growing.
		m_UISprite_Lamp_Script.depth = m_UILabel_Lamp_Depth;
		twScaleLamp.eventReceiver = null;
		twScaleLamp.callWhenFinished = null;
		
		m_LampScaleFlag = 0;
	}

}
