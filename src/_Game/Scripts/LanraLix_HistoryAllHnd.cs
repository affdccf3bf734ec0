/*
 * Fills a fixed row of history slots from a list of results. init and clear forward to every slot.
 * updShow walks the source items and the slots together: a normal prize (type 0) fills one slot,
 * and a special prize fills one and hides the next, taking two places.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// [歷史紀錄總控制] LanraLix_HistoryAllHnd
/// </summary>
public class LanraLix_HistoryAllHnd : MonoBehaviour
{
	// LanraLix_HistoryHnd的集合
	public List<LanraLix_HistoryHnd> m_vecHistoryHnd;

	void Awake()
	{
		// An empty list only logs an error here; updShow would then show nothing.
		if(this.m_vecHistoryHnd.Count == 0){
			Debug.LogError("請將 LanraLix_HistoryHnd 元件依序拖進來!");
		}
	}

	void Start()
	{
		this.enabled = false;
	}
	
	#region public function(Public functions)
	/// 呼叫內部跑回圈到每組Mk3D_HistoryHnd.init()
	public void init()
	{
		int len = this.m_vecHistoryHnd.Count;
		for(int i=0; i < len; i++){
			this.m_vecHistoryHnd[i].init();
		}
	} // init() ---

	///清除
	public void clear()
	{
		int len = this.m_vecHistoryHnd.Count;
		for(int i=0; i < len; i++){
			this.m_vecHistoryHnd[i].clear();
		}
	} // clear() ---

	/// 更新顯示
	/// <param name="vecItem">傳入iG04_HistoryItem的集合</param>
	public void updShow(List<iG04_HistoryItem> vecItem)
	{
		// 來源資料
		int iSorceIndex = 0;
		// 顯示資料
		int iShowIndex = 0;
		// 顯示資料最大數
		int iShowLen = this.m_vecHistoryHnd.Count;

		// The loop stops on the slot count, not the item count, so vecItem needs enough items.
		// Example: 4 slots and items [normal, special, normal] give slot 0 item 0, slot 1 item 1
		// with slot 2 hidden, and slot 3 item 2.
		while(iShowIndex < iShowLen){
			// 顯示
			this.m_vecHistoryHnd[iShowIndex].show(vecItem[iSorceIndex]);

			// 一般獎圖案
			if(vecItem[iSorceIndex].m_cPrizeType == 0){
				iShowIndex++;
			} else{
				// 如果是特殊獎圖案
				// 預防超出index
				if(iShowIndex + 1 < iShowLen){
					// 先關閉下一個圖案
					this.m_vecHistoryHnd[iShowIndex+1].gameObject.SetActive(false); 
				}
				// 位移動兩個欄位
				iShowIndex += 2;
			}

			iSorceIndex++;
		}
	} // updShow() ---
	#endregion public function(Public functions) ---
} // class LanraLix_HistoryAllHnd : MonoBehaviour ---
