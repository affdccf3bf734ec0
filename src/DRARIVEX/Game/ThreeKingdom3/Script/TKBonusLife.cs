/*
 * Shows life icons and animates the loss of one. init shows the first N icons with the intact
 * sprite. LifeDie starts a frame-counted sequence on the highest remaining icon: it blinks three
 * times, steps through break sprites 1 to 5, then hides and decrements the count. getLifeBreakFlag
 * reports whether that sequence is still playing, and LifeDie refuses to start while it is.
 */
using UnityEngine;
using FSMGame;

public class TKBonusLife : MonoBehaviour {
	public UISprite[] m_LifeInfo;
	private int m_MaxLife;
	private int m_LifeTimes;
	private bool m_bLifeBreakFlag;
	private int m_LifeBreakIndex;
	private int m_SpriteBreakIndex;
	private int m_Counter;
	
    private string[] arySpriteNameForLifeBreak = {"Life00", "Life01", "Life02", "Life03", "Life04", "Life05"};
	
	void Awake(){
		m_MaxLife = m_LifeInfo.Length;
		m_LifeTimes = 0;
		m_bLifeBreakFlag = false;
		m_LifeBreakIndex = -1;
		m_SpriteBreakIndex = 0;
		m_Counter = 0;
	}
	
	void Start () {
	}
	
	void Update () {
		//先閃爍
		if(m_bLifeBreakFlag==true) {
			switch(m_Counter) {
			case 0:
				m_LifeInfo[m_LifeBreakIndex].enabled = false;
				break;
			case 6:
				m_LifeInfo[m_LifeBreakIndex].enabled = true;
				break;
			case 12:
				m_LifeInfo[m_LifeBreakIndex].enabled = false;
				break;
			case 18:
				m_LifeInfo[m_LifeBreakIndex].enabled = true;
				break;
			case 24:
				m_LifeInfo[m_LifeBreakIndex].enabled = false;
				break;
			case 30:
				m_LifeInfo[m_LifeBreakIndex].enabled = true;
				break;
			case 36:
				m_LifeInfo[m_LifeBreakIndex].spriteName = arySpriteNameForLifeBreak[1];
				break;
			case 42:
				m_LifeInfo[m_LifeBreakIndex].spriteName = arySpriteNameForLifeBreak[2];
				break;
			case 48:
				m_LifeInfo[m_LifeBreakIndex].spriteName = arySpriteNameForLifeBreak[3];
				break;
			case 54:
				m_LifeInfo[m_LifeBreakIndex].spriteName = arySpriteNameForLifeBreak[4];
				break;
			case 60:
				m_LifeInfo[m_LifeBreakIndex].spriteName = arySpriteNameForLifeBreak[5];
				break;
			case 66:
				m_LifeInfo[m_LifeBreakIndex].enabled = false;
				
				m_bLifeBreakFlag = false;
				m_LifeBreakIndex = -1;
				m_SpriteBreakIndex = 0;
				m_Counter = 0;
				// The count drops only here, so m_LifeTimes still includes the breaking life while
				// getLifeBreakFlag returns true.
				m_LifeTimes--;
				return;
			}
			
			m_Counter++;
		}
	}
	
	public void init(int nTotalLifeTimes) {
		// Only 1 to 3 is accepted; icons whose index is below the count are shown, so 2 shows
		// icons 0 and 1 and hides the rest.
		if(nTotalLifeTimes>=1 && nTotalLifeTimes<=3) {

		} else {
			Debug.LogError("nTotalLifeTimes Error !!! " + nTotalLifeTimes);
			return;
		}
		
		for(int i=0;i<m_MaxLife;i++) {
			m_LifeInfo[i].spriteName = arySpriteNameForLifeBreak[0];
			
			if(nTotalLifeTimes>i) {
				m_LifeInfo[i].enabled = true;
			} else {
				m_LifeInfo[i].enabled = false;
			}
		}
		m_LifeTimes = nTotalLifeTimes;
		m_bLifeBreakFlag = false;
		m_LifeBreakIndex = -1;
		m_SpriteBreakIndex = 0;
		m_Counter = 0;
	}
	
	public void LifeDie() {
		if(m_bLifeBreakFlag==true) {
			Debug.LogError("m_bLifeBreakFlag == true !!!");
			return;
		}
		if(m_LifeBreakIndex!=-1) {
			Debug.LogError("m_LifeBreakIndex != -1 !!!");
			return;
		}
		m_bLifeBreakFlag = true;
		// Breaks the highest visible icon, icon 2 when three lives remain, so at least one life
		// must be left.
		m_LifeBreakIndex = m_LifeTimes-1;
		m_SpriteBreakIndex = 0;
		m_Counter = 0;
	}
	
	public bool getLifeBreakFlag() {
		return m_bLifeBreakFlag;
	}
}
