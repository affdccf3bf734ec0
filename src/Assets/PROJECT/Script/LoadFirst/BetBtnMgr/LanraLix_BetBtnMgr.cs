/*
 * Keeps the bet-area buttons and their shine effects paired by list index and drives them through
 * the betting and result phases. Start gives each button its index and its effect; init and clear
 * then reset both lists together. setOdds and setBetValue copy per-area values into the buttons.
 * setAllStatus, showStopBetting and showResult set each button's Status, and showResult lights the
 * areas found by _getVecBetRes. m_vecBetValue and m_vecReBetValue each hold one slot per bet area,
 * 15 in all.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 主遊戲中有關押注面板的自己，例如押注按鈕管理
/// </summary>
public class LanraLix_BetBtnMgr : MonoBehaviour {
	public enum PanelStatus {
		WAIT_BET , // 點選押注按鈕，押注按鈕白，金額變小
		BET_END , // 押注階段結束，押注按鈕暗，金額大
		SHOW_RESULT , // 結果階段
	} // end PanelStatus
	
	// input control from Designer
	public List<LanraLix_BetBtnHnd> m_vecBetBtn;
	public List<LanraLix_BetShineEfftHnd> m_vecEfft;
	// end input control ----------
	
	[HideInInspector]
	public List<int> m_vecBetValue; // 押注區所有註碼
	
	[HideInInspector]
	public List<int> m_vecReBetValue; // 上一局押注區註碼
	
	void Awake() {
		if (m_vecBetBtn.Count == 0) {
			Debug.LogError("請把押注按鈕Mk3D_BetBtnHnd依server順序拖進來(注意[庄][和]的順序)");
		}
		if (m_vecEfft.Count == 0) {
			Debug.LogError("請把押注面板上顯示中獎效果的Mk3D_BetShineEfftHnd依server順序拖進來(注意[庄][和]的順序)");
		}
		
		// Fifteen slots match the indices _getVecBetRes can yield: 0 to 11 from prize positions
		// mod 12, plus 12 to 14 from the baccarat result.
		int count = 15; // 押注總區數
		m_vecBetValue = new List<int>(count);
		for (int i = 0 ; i < count ; ++i) {
			m_vecBetValue.Add(0);
		}
		
		m_vecReBetValue = new List<int>(count);
		for (int i = 0 ; i < count ; ++i) {
			m_vecReBetValue.Add(0);
		}
	}
	
	void Start() {
		enabled = false;
		int size = 0;
		
		size = m_vecBetBtn.Count;
		// The pairing is by list position, so m_vecEfft needs at least as many entries as
		// m_vecBetBtn. init, clear and showResult index both lists with the same i.
		for (int i = 0 ; i < size ; ++i) {
			m_vecBetBtn[i].m_iBetIndex = i;
			m_vecBetBtn[i].m_shineEfftHnd = m_vecEfft[i];
		}
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	public void init() {
		int size = m_vecBetBtn.Count;
		for (int i = 0 ; i < size ; i++) {
			m_vecBetBtn[i].init();
			m_vecEfft[i].init();
		}
	}
	
	/// <summary>
	/// 清除遊戲資料
	/// </summary>
	public void clear() {		
		// clear押注按鈕
		int count = m_vecBetBtn.Count;
		// Only the first m_vecBetBtn.Count slots of m_vecBetValue are zeroed here; cleanBetValue
		// zeroes all 15.
		for (int i = 0 ; i < count ; ++i) {
			m_vecBetBtn[i].clear();
			m_vecEfft[i].clear();
			m_vecBetValue[i] = 0;
		}
	} // end clear
	
	public void cleanBetValue() {
		int size = m_vecBetValue.Count;
		for (int i = 0 ; i < size ; ++i) {
			m_vecBetValue[i] = 0;
		} // end for
	}
	
	/// <summary>
	/// 清除中獎所中出來的效果
	/// 押注按鈕面板上暗下來、把發亮的特效關閉、關閉選中格子做出來的amin
	/// ，這個case是在下一局要開始時就必須要清除
	/// 。
	/// </summary>
	public void clearEfft() {
		int size = m_vecEfft.Count;
		for (int i = 0 ; i < size ; ++i) {
			m_vecEfft[i].clear();
		}
	}
	
	public void setAllStatus(LanraLix_BetBtnHnd.Status stu) {
		int count = m_vecBetBtn.Count;
		for (int i = 0 ; i < count ; ++i) {
			m_vecBetBtn[i].setStatus(stu);
		}
	}
	
	/// <summary>
	/// backGround押注按鈕面板，押注階段就結束時專屬的顯示處理
	/// </summary>
	public void showStopBetting() {
		LanraLix_BetBtnHnd handler;
		int count = m_vecBetBtn.Count;
		for (int i = 0 ; i < count ; ++i) {
			handler = m_vecBetBtn[i];
			// Once betting stops, areas holding a bet stay lit but unclickable and the rest go
			// dark.
			if (handler.Bet > 0) {
				handler.setStatus(LanraLix_BetBtnHnd.Status.LUCK_BRIGHT);
			}
			else {
				handler.setStatus(LanraLix_BetBtnHnd.Status.LUCK_DARK);
			}
		} // end for
	} // end showStopBetting
	
	/// <summary>
	/// 顯示結果
	/// </summary>
	/// <param name="prizeInfo">中獎資訊</param>
	public void showResult(iG04_PrizeInfo prizeInfo) {
		// The winning areas are read from Monkey3D_GameData.m_prizeInfo inside _getVecBetRes.
		List<int> vecPrizeRes = _getVecBetRes(); // 得到中獎區域(與庄，和)

		// 顯示押注區的中獎情況
		int size1 = m_vecBetBtn.Count;
		int size2 = vecPrizeRes.Count;
		for (int j = 0 ; j < size1 ; ++j) { // for loop 押注區
			bool bPrize = false;
			
			for (int k = 0 ; k < size2 ; ++k) { // for loop 得獎區
				// Example: prize positions 3 and 15 with baccarat result 1 give [3, 3, 12], so
				// buttons 3 and 12 turn LUCK_BRIGHT and every other button turns LUCK_DARK.
				// Duplicates are harmless because the loop breaks on the first match.
				if (j == vecPrizeRes[k]) {
					m_vecBetBtn[j].setStatus(LanraLix_BetBtnHnd.Status.LUCK_BRIGHT);
					
					// A winning area shines only when this round had a bet on it; otherwise it is
					// lit without the effect.
					if (m_vecBetBtn[j].Bet > 0) {
						m_vecEfft[j].doShine();
					}
					
					bPrize = true;
					break;
				}
			} // end for 
			
			if (!bPrize) {
				m_vecBetBtn[j].setStatus(LanraLix_BetBtnHnd.Status.LUCK_DARK);
			}
		} // end for 
	} // end showResult
	
	// 取得中獎區與庄，和的排序，index為押注區號碼
	List<int> _getVecBetRes() {
		List<int> vecRes = new List<int>();
		int diceCnt = 12;
		List<iG04_PrizeItem> prizeItemList = Monkey3D_GameData.m_prizeInfo.m_vecPrizeItemList;
		
		for (int i = 0 , iend = prizeItemList.Count ; i < iend ; i++) { // for loop 得獎區
			// Positions wrap onto the 12 areas, so position 17 maps to area 5.
			vecRes.Add(prizeItemList[i].m_cPrizePosition % diceCnt); // 得獎區
		}
		
		int turnUp = -1;
		// 0, 1 and 2 map to areas 13, 12 and 14. Any other value leaves -1, which matches no
		// button index.
		switch (Monkey3D_GameData.m_prizeInfo.m_cBaccaratPrize) {
		case 0:
			turnUp = 13;
			break;
		case 1:
			turnUp = 12;
			break;
		case 2:
			turnUp = 14;
			break;
		}
		vecRes.Add(turnUp);
		return vecRes;
	} // end _getVecBetRes
	
	/// <summary>
	/// 在Start()裡先執行這個方法
	/// </summary>
	public void setOdds(List<int> vecOdds) {
		if (vecOdds == null) {
			DebugConsole.LogError("err: vecOdds is null");
			return;
		}
		int size = m_vecBetBtn.Count;
		for (int i = 0 ; i < size ; ++i) { // for loop 押注區
			// vecOdds must have an entry for every button index, or the indexer throws.
			m_vecBetBtn[i].Odds = vecOdds[i];
		}
	}
	
	public void setBetValue(List<int> vecBetList) {
		int size = m_vecBetBtn.Count;
		for (int i = 0 ; i < size ; ++i) { // for loop 押注區
			// No null check here, unlike setOdds; vecBetList must cover every button index.
			m_vecBetBtn[i].Bet = vecBetList[i];
		}
	}

}
