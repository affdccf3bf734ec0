/*
 * Manages a row of stage markers paged five at a time, holding each stage's NotPass or Finish
 * value in an int array sized in Awake from aryStageCtrlGroup. showStageState hides every marker,
 * then shows the five of the chosen page: passed stages as the pass sprite, and pending ones
 * dimmed except the current stage. setStageState records a value and can animate the change.
 * setNextPageScale shrinks the whole group, redraws the page at the smallest size in its finish
 * callback, then grows it back.
 */
using UnityEngine;

public class TKBonusStageGroupCtrl : MonoBehaviour
{
	// --------------------------------------------

	// 燈光狀態列舉
	public enum enumStageState
	{
		NotPass = 0,		// 還沒過這關
		Finish = 1,			// 已經過，不管有無獲得獎金
		Max,
	}

	// --------------------------------------------

	// 老虎機燈光的 單個狀態控制器的陣列 , 不用預先決定他的大小 
	public TKBonusSingleState[] aryStageCtrlGroup;

	// 燈光狀態陣列
	private int[] m_StageState = null;

	// 第一頁有 5 個燈光物件
	private int conPageStageNum;

	// 動畫灰色
	private int		m_NowStageNum;
	/// <summary>
	/// Scale tween on the group's own object, used by the page turn; m_NowStageNum carries the
	/// stage from setNextPageScale to its callback.
	/// </summary>
	private TweenScale	twScaleLamp;
	private int m_test_NowStage;

	// ---------------------------------------------

	void Awake ()
	{
		// 用燈光個數去分配陣列大小
		m_StageState = new int [aryStageCtrlGroup.Length];
		
		// 一頁有多少燈光
		conPageStageNum = 5;

		m_test_NowStage = 0;

		// 初始化陣列
		InitAllStageState ();

		m_NowStageNum = 0;
		twScaleLamp = null;
	}

	// ---------------------------------------------

	void Start ()
	{
		m_NowStageNum = 0;
		twScaleLamp = null;
	}
	
	void Update ()
	{
	}
	
	// ---------------------------------------------

	// 初始化老虎機燈光的 狀態陣列 + 燈光 GameObject
	private void InitAllStageState ()
	{
		if ( m_StageState == null )
		{
			Debug.LogError ("m_StageState == null !!!");
			return ;
		}

		// Every stage goes back to NotPass and its marker object is hidden; nothing shows until
		// showStageState runs.
		for (int i = 0; i < m_StageState.Length; ++ i)
		{
			// 未過關
			m_StageState[i] = 0;
			
			// 不顯示
			aryStageCtrlGroup[i].gameObject.SetActive (false);
		}
	}

	// ---------------------------------------------

	// 根據頁面需求去顯示燈光狀態
	// nPageNum : 0 = 顯示前 5 個 , 1 = 顯示後 5 個
	// nNowStageNum : 0 ~ 4 為第一面燈光 , 5 ~ 9 為第二面燈光
	public void showStageState (int nPageNum, int nNowStageNum)
	{
		// Valid input is page 0 with stage 0–4, or page 1 with stage 5–9; anything else is logged
		// and nothing changes. For example, (1, 3) fails because stage 3 is not on page 1.
		bool bParaIllegalFlag = false;

		// 檢查參數
		if ( nPageNum < 0 || nPageNum >= 2 )
		{
			bParaIllegalFlag = true;
		}

		if ( nPageNum == 0 )
		{
			if ( nNowStageNum < 0 || nNowStageNum >= 5 )
			{
				bParaIllegalFlag = true;
			}
		}

		if ( nPageNum == 1 )
		{
			if ( nNowStageNum < 5 || nNowStageNum >= 10 )
			{
				bParaIllegalFlag = true;
			}
		}

		// 參數不合法
		if ( bParaIllegalFlag )
		{
			Debug.LogError ("bParaIllegalFlag == true , nPageNum = " + nPageNum + " , nNowStageNum = " + nNowStageNum);
			return ;
		}

		// Example: page 1 gives offset 5 and end 9, so indices 5–9 are shown and all others
		// hidden.
		int nOffsetData = nPageNum * this.conPageStageNum;
		int nEndOffsetData = nOffsetData + this.conPageStageNum - 1;

		// 更新燈光的狀態, 根據陣列進行
		for (int i = 0; i < this.aryStageCtrlGroup.Length; ++ i)
		{
			// 先全數不顯示
			this.aryStageCtrlGroup[i].gameObject.SetActive (false);
			
			// 在 Offset 範圍之內
			if ( i >= nOffsetData && i <= nEndOffsetData )
			{
				// 顯示
				this.aryStageCtrlGroup[i].gameObject.SetActive (true);

				// 更新狀態
				switch (this.m_StageState[i])
				{
				case (int)enumStageState.NotPass:
				{
					// A pending stage shows the normal sprite; only the one equal to nNowStageNum
					// stays bright, and the rest are dimmed.
					this.aryStageCtrlGroup[i].DirectShowNormal ();

					// 未過關的燈光
					if ( nNowStageNum == i )
					{
						this.aryStageCtrlGroup[i].setNormalDarkStyle (false);	// 亮的
					}
					else
					{
						this.aryStageCtrlGroup[i].setNormalDarkStyle (true);	// 暗的
					}
				}
					break;
				case (int)enumStageState.Finish:
				{
					// Finished stages show the passed sprite whether or not a prize was won.
					this.aryStageCtrlGroup[i].DirectShowPass ();
				}
					break;
				}
			}
		}
	}
	
	// ---------------------------------------------

	// 手動設定指定狀態
	// bEnableStageAction : True = 會根據狀態播放關卡動畫
	public void setStageState (int nStageID, enumStageState type, bool bEnableStageAction = false)
	{
		// The ID is bounded by the state array, which is as long as aryStageCtrlGroup, not by the
		// page size.
		if ( nStageID < 0 || nStageID >= m_StageState.Length )
		{
			Debug.LogError ("setStageState error !!! , nStageID = " + nStageID);
			return ;
		}

		// 設定狀態
		m_StageState [nStageID] = (int)type;

		// 播放動畫
		if ( bEnableStageAction == true )
		{
			// Only a change to Finish animates: the stage plays its normal-to-pass swap and the
			// next stage, if any, is shown bright at once. NotPass is just stored and appears on
			// the next showStageState.
			if ( type == enumStageState.Finish )
			{
				// 原 GameObject 本身的動畫 
				this.aryStageCtrlGroup[nStageID].setNormalScaleAction ();

				// 直接設定下一個燈光的 GameObject
				if ( (nStageID + 1) < this.m_StageState.Length )
				{
					this.aryStageCtrlGroup[nStageID + 1].DirectShowNormal ();
					this.aryStageCtrlGroup[nStageID + 1].setNormalDarkStyle (false);	// 亮的
				}
			}
		}
	}
	
	// ---------------------------------------------
	
	// 初始化
	public void init ()
	{
		// Resets every stage to NotPass, then shows page 0 with stage 0 lit.
		InitAllStageState ();

		showStageState (0, 0);
	}

	// 下一頁的轉換動畫通知
	public void setNextPageScale (int nStage)
	{
		// Stored so the finish callback can redraw the right page after the shrink.
		this.m_NowStageNum = nStage;

		// 縮小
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
		// Shrinks the whole group 1 → 0.1 over 0.15 s; setNextPageScale2 runs when it ends.
		twScaleLamp.duration = 0.15f;
		twScaleLamp.from = targetVec;
		targetVec.x = 0.1f;
		targetVec.y = 0.1f;
		
		twScaleLamp.ResetToBeginning();
		twScaleLamp.to = targetVec;
		twScaleLamp.enabled = true;
		twScaleLamp.eventReceiver = this.gameObject;
		
		twScaleLamp.callWhenFinished = "setNextPageScale2";
	}
	
	/// <summary>
	/// Redraws while the group is at 0.1, picking the page by integer division: stage 7 gives page
	/// 1 and stage 3 gives page 0. A stage of 10 or more gives page 2, which showStageState
	/// rejects, and the group still grows back unchanged.
	/// </summary>
	private void setNextPageScale2 ()
	{
		// 更新狀態
		showStageState (this.m_NowStageNum / this.conPageStageNum, this.m_NowStageNum);
		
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
		twScaleLamp.duration = 0.15f;
		twScaleLamp.from = targetVec;
		targetVec.x = 1f;
		targetVec.y = 1f;
		
		twScaleLamp.ResetToBeginning();
		twScaleLamp.to = targetVec;
		twScaleLamp.enabled = true;
		
		// Callback cleared so the grow-back ends without chaining another step.
		twScaleLamp.eventReceiver = null;
		twScaleLamp.callWhenFinished = null;
	}
	
}
