/*
 * Switches one stage marker between two child sprites, a normal one and a passed one.
 * setNormalScaleAction shrinks the normal sprite to 0.2 in 0.1 s, then its finish callback hides
 * it, shows the passed sprite at 0.2 and grows it to 1 in another 0.1 s, ending in vTestFinish.
 * The Direct methods swap at once and reset both scales to 1.
 */
using UnityEngine;

public class TKBonusSingleState : MonoBehaviour
{
	public GameObject goSpriteNormal;		// Normal的遊戲物件
	public GameObject goSpritePass;			// 到達點的遊戲物件

	/// <summary>
	/// One cached tween per child, fetched or added on first use so repeated calls reuse it.
	/// </summary>
	private TweenScale twScaleForNormal;
	private TweenScale twScaleForPass;
	
	void Awake ()
	{
		twScaleForNormal	= null;
		twScaleForPass		= null;
	}

	void Start ()
	{	
	}
	
	void Update ()
	{	
	}
	
	// ----------------------------------------------

	// 老虎機顯示過程中，轉換燈光的樣子就是單個 Ctrl  
	// 設定過程流程需要 變化自己縮放大小 + 更換圖片
	// 不要運算縮放，因為此 Function 會不斷被點擊

	// 點到的時候 正常 -> 點到 , 點到的燈光點放大
	public void setNormalScaleAction ()
	{
		// 開啟正常狀態
		setNormalActive (true);
		
		// 關閉點到狀態
		setPassActive (false);
		
		if (twScaleForNormal == null)
		{
			TweenScale temp = goSpriteNormal.GetComponent<TweenScale>();
			if (temp == null)
			{
				twScaleForNormal = goSpriteNormal.AddComponent<TweenScale>();
			}
			else	// 要檢查有沒有重複的動畫組件
			{
				twScaleForNormal = temp;
			}
		}

		Vector3 tempVec;
		tempVec	= new Vector3();
		// Here ResetToBeginning runs before from and to are set; the tween goes from 1 to 0.2 on x
		// and y, with z kept at 1.
		twScaleForNormal.ResetToBeginning ();
		twScaleForNormal.method		= UITweener.Method.Linear;
		twScaleForNormal.style		= UITweener.Style.Once;
		twScaleForNormal.duration	= 0.1f;
		tempVec.x = 1f;
		tempVec.y = 1f;
		tempVec.z = 1f;
		twScaleForNormal.from = tempVec;
		tempVec.x = 0.2f;
		tempVec.y = 0.2f;
		twScaleForNormal.to	= tempVec;
		twScaleForNormal.enabled = true;					// 開啟動畫
		twScaleForNormal.eventReceiver = this.gameObject;
		twScaleForNormal.callWhenFinished = "setNormalScaleAction2";
	}

	private void setNormalScaleAction2 ()
	{
		// 關閉正常狀態
		setNormalActive (false);

		// 開啟點到狀態
		setPassActive (true);

		if (twScaleForPass == null)
		{
			TweenScale temp = goSpritePass.GetComponent<TweenScale>();
			if (temp == null)
			{
				twScaleForPass = goSpritePass.AddComponent<TweenScale>();
			}
			else
			{
				twScaleForPass = temp;
			}
		}

		Vector3 spriteScale;
		spriteScale.x = 0.2f;
		spriteScale.y = 0.2f;
		spriteScale.z = 1f;
		// value and from are set to 0.2 first, so the passed sprite appears at the size the normal
		// one shrank to, then grows to 1.
		twScaleForPass.value = spriteScale;
		
		twScaleForPass.method		= UITweener.Method.Linear;
		twScaleForPass.style		= UITweener.Style.Once;
		twScaleForPass.duration		= 0.1f;
		twScaleForPass.from			= spriteScale;
		spriteScale.x = 1f;
		spriteScale.y = 1f;
		twScaleForPass.ResetToBeginning ();
		twScaleForPass.to = spriteScale;
		twScaleForPass.enabled = true;						// 開啟動畫
		twScaleForPass.eventReceiver = this.gameObject;
		twScaleForPass.callWhenFinished = "vTestFinish";
	}

	/// <summary>
	/// Final callback of the two-step action; it only writes a log line.
	/// </summary>
	public void vTestFinish ()
	{
		Debug.Log ("vTestFinish !!!");
	}

	// ---------------------------------------------

	// 設定是否隱藏雙方的Sprite組件
	public void setNormalActive (bool bFlag)
	{
		goSpriteNormal.SetActive (bFlag);
	}
	
	public void setPassActive (bool bFlag)
	{
		goSpritePass.SetActive (bFlag);
	}

	// ---------------------------------------------
	
	// 直接顯示 - 正常燈光
	public void DirectShowNormal ()
	{
		// Both scales go back to 1 because an interrupted scale action can leave either child at
		// 0.2.
		goSpriteNormal.transform.localScale = new Vector3 (1f, 1f, 1f);
		goSpritePass.transform.localScale	= new Vector3 (1f, 1f, 1f);

		// 開啟正常狀態
		setNormalActive (true);
		
		// 關閉點到狀態
		setPassActive (false);
	}
	
	// 直接顯示 - 到達燈光
	public void DirectShowPass ()
	{
		goSpriteNormal.transform.localScale = new Vector3 (1f, 1f, 1f);
		goSpritePass.transform.localScale	= new Vector3 (1f, 1f, 1f);

		// 關閉正常狀態
		setNormalActive (false);
		
		// 開啟點到狀態
		setPassActive (true);
	}

	// ---------------------------------------------

	// 設定正常燈光是暗的
	public void setNormalDarkStyle (bool bFlag)
	{
		// Only tints when the normal child is active; on a hidden one it does nothing, so show it
		// first, as showStageState does.
		if ( goSpriteNormal.active )
		{
			UISprite uitempSprite = goSpriteNormal.GetComponent<UISprite>();

			if ( bFlag )
			{
				// Dark also drops alpha to 120, so pending stages are both greyer and partly
				// see-through.
				uitempSprite.color = new Color32 (100, 100, 100, 120);
			}
			else
			{
				uitempSprite.color = new Color32 (255, 255, 255, 255);
			}
		}
	}

}
