/*
 * Turns one of six UI state codes into eight button flags and pushes all of them to the slot bar,
 * so every call sets the whole bar at once. The single instance is created eagerly and reached
 * through Instance. The slot bar is fetched lazily from ThreeKingdom_GlobalResource and looked up
 * again on later calls until it exists. isAutoSpin matters only in the DISABLE, WAIT_TO_SPIN and
 * WAIT_TO_STOP states.
 */
using UnityEngine;

public class ThreeKingdom_SlotBtnMgr
{
    public const int DISABLE                    = 10000;
    public const int WAIT_TO_SPIN               = 10011;
    public const int WAIT_TO_STOP               = 10012;
    public const int WAIT_TO_START              = 10031;
    public const int START_IN_FEVER             = 10032;
    public const int WAIT_TO_TAKE               = 10050;

    /// <summary>
    /// Cached once found; null means it hasn't been obtained yet.
    /// </summary>
    private IG_SlotBar      m_SlotBar                       = null;

    private static ThreeKingdom_SlotBtnMgr m_Instance       = new ThreeKingdom_SlotBtnMgr();
    public static ThreeKingdom_SlotBtnMgr Instance { get { return m_Instance; } }
    public void setSlotBtnStu(int state, bool isAutoSpin = false)
	{
        if (m_SlotBar == null)
        {
            m_SlotBar = ThreeKingdom_GlobalResource.Instance.SlotBar;
        }
		
		// If the global resource has no slot bar yet, the call does nothing and keeps no record,
		// so the state must be set again later.
		if (m_SlotBar == null) return;

        // These defaults match DISABLE with auto spin off; a code outside the six cases skips the
        // switch and applies them unchanged.
        bool bSetMenuBtn = true;
        bool bSetSpinBtnDisable = true;
        bool bSetSpinBtnActive = true;
        bool bSetStartBtnDisable = true;
        bool bSetStartBtnActive = false;
        bool bSetAutoEnable = false;
        bool bSetTakeBtnDisable = true;
        bool bSetTakeBtnActive = false;
        

		switch(state)
		{
		//禁用整個UI介面，例只顯示play畫面之一開始遊戲按鈕
			//點下play 進幕Game Loading時
		case DISABLE:
            bSetMenuBtn = true;
            bSetSpinBtnDisable = true;
            bSetSpinBtnActive = true;
            bSetStartBtnDisable = true;
            bSetStartBtnActive = false;
            bSetAutoEnable = isAutoSpin;                                                                        
            bSetTakeBtnDisable = true;
            bSetTakeBtnActive = false;
            
			break;
		//packet receieved else where，尚未有 OK 的回合開始必須在一開始禁用，不可以讓玩家點擊
		case  WAIT_TO_SPIN:
            // The flag goes to SetPositiveNegativeBtnsDisable, so those buttons are disabled while
            // auto-spinning and usable otherwise.
            bSetMenuBtn = isAutoSpin;
            bSetSpinBtnDisable = false;
            bSetSpinBtnActive = true;
            bSetStartBtnDisable = true;
            bSetStartBtnActive = false; 
            bSetAutoEnable = isAutoSpin;
            bSetTakeBtnDisable = true;
            bSetTakeBtnActive = false;

			break;
		//禁用Spin按鈕，例只顯示Stop按鈕
		case WAIT_TO_STOP:
            // Same as WAIT_TO_SPIN, except the positive/negative buttons are always disabled.
            bSetMenuBtn = true;
            bSetSpinBtnDisable = false;
            bSetSpinBtnActive = true;
            bSetStartBtnDisable = true;
            bSetStartBtnActive = false;
            bSetAutoEnable = isAutoSpin;
            bSetTakeBtnDisable = true;
            bSetTakeBtnActive = false;
			break;
		//禁用Spin按鈕，例只顯示Start按鈕
		case WAIT_TO_START:
            bSetMenuBtn = true;
            bSetSpinBtnDisable = true;
            bSetSpinBtnActive = false;
            bSetStartBtnDisable = false;
            bSetStartBtnActive = true;
            bSetAutoEnable = false;
            bSetTakeBtnDisable = true;
            bSetTakeBtnActive = false;
			
			break;
		//禁用Spin按鈕，例只顯示Start按鈕
		case START_IN_FEVER:
            bSetMenuBtn = true;
            bSetSpinBtnDisable = true;
            bSetSpinBtnActive = false;
            // Unlike WAIT_TO_START, the start button is shown but stays disabled.
            bSetStartBtnDisable = true;
            bSetStartBtnActive = true;
            bSetAutoEnable = false;
            bSetTakeBtnDisable = true;
            bSetTakeBtnActive = false;

			break;
		case WAIT_TO_TAKE:
            // Only the take button is shown and usable.
            bSetMenuBtn              = true;
            bSetSpinBtnDisable       = true;
            bSetSpinBtnActive        = false;
            bSetStartBtnDisable      = true;
            bSetStartBtnActive       = false;
            bSetAutoEnable           = false;
            bSetTakeBtnDisable       = false;
            bSetTakeBtnActive        = true;
			break;
		}

        // A true Disable flag disables its button and each Active flag shows or hides one; all
        // eight are applied in this fixed order.
        m_SlotBar.SetPositiveNegativeBtnsDisable(bSetMenuBtn);
        m_SlotBar.SetSpinBtnDisable(bSetSpinBtnDisable);
        m_SlotBar.SetSpinBtnActive(bSetSpinBtnActive);
        m_SlotBar.SetStartBtnDisable(bSetStartBtnDisable);
        m_SlotBar.SetStartBtnActive(bSetStartBtnActive);
        m_SlotBar.SetAutoSpinBtnActive(bSetAutoEnable);
        m_SlotBar.SetTakeBtnDisable(bSetTakeBtnDisable);
        m_SlotBar.SetTakeBtnActive(bSetTakeBtnActive);
	}
}
