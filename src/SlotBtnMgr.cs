/*
 * Maps a slot-bar state code to six button flags and applies them to the slot bar. The slot bar is
 * fetched from Dolphin_GlobalResource, and one shared instance serves every caller.
 */
using UnityEngine;

public class Dolphin_SlotBtnMgr
{
	public const int DISABLE = 10000;
	public const int WAIT_TO_SPIN = 10011;
	public const int WAIT_TO_STOP = 10012;
	public const int WAIT_TO_START = 10031;
    public const int START_IN_FEVER = 10032;

	private IG_SlotBar m_SlotBar;
	
	private static Dolphin_SlotBtnMgr m_Instance = new Dolphin_SlotBtnMgr();
	public static Dolphin_SlotBtnMgr Instance { get { return m_Instance; } }

	//---------------

	public void setSlotBtnStu(int state, bool isAutoSpin = false)
	{
		// The bar is looked up on first use and cached. If it is still null, the call does nothing
		// and the lookup is retried on the next call.
		if (m_SlotBar == null)
		{
			m_SlotBar = Dolphin_GlobalResource.Instance.SlotBar;
		}

		if (m_SlotBar == null) { return; }

		// These defaults match DISABLE, except that auto-spin stays hidden. Any code not listed in
		// the switch therefore leaves the bar disabled.
		bool isPosNegtBtDisable = true;
		bool isSpinBtnDisable = true;
		bool isSpinBtnActive = true;
		bool isStartBtnDisable = true;
		bool isStartBtnActive = false;
        bool isAutoSpinActive = false;

		switch (state)
		{
			case DISABLE:
			{
				isPosNegtBtDisable = true;
				isSpinBtnDisable = true;
				isSpinBtnActive = true;
				isStartBtnDisable = true;
				isStartBtnActive = false;
                isAutoSpinActive = isAutoSpin;
                break;
			}
			case WAIT_TO_SPIN:
			{
                // While auto-spinning, the PositiveNegative buttons stay disabled but spin stays
                // enabled. For example, isAutoSpin true gives them disabled and spin enabled.
                isPosNegtBtDisable = isAutoSpin;
                isSpinBtnDisable = false;
				isSpinBtnActive = true;
				isStartBtnDisable = true;
				isStartBtnActive = false;
                isAutoSpinActive = isAutoSpin;
                break;
			}
			case WAIT_TO_STOP:
			{
				isPosNegtBtDisable = true;
				isSpinBtnDisable = false;
				isSpinBtnActive = true;
				isStartBtnDisable = true;
				isStartBtnActive = false;
                isAutoSpinActive = isAutoSpin;
                break;
			}
			case WAIT_TO_START:
			{
				isPosNegtBtDisable = true;
				isSpinBtnDisable = true;
				// Here the start button takes the spin button's place. START_IN_FEVER also shows
				// it, but keeps it disabled.
				isSpinBtnActive = false;
				isStartBtnDisable = false;
				isStartBtnActive = true;
                isAutoSpinActive = false;
                break;
			}
            case START_IN_FEVER:
            {
				isPosNegtBtDisable = true;
				isSpinBtnDisable = true;
				isSpinBtnActive = false;
                isStartBtnDisable = true;
                isStartBtnActive = true;
                isAutoSpinActive = false;
                break;
            }
		}

		// All six setters run on every call, so each state fully overwrites the previous one.
		m_SlotBar.SetPositiveNegativeBtnsDisable(isPosNegtBtDisable);
		m_SlotBar.SetSpinBtnDisable(isSpinBtnDisable);
		m_SlotBar.SetSpinBtnActive(isSpinBtnActive);
		m_SlotBar.SetStartBtnDisable(isStartBtnDisable);
        m_SlotBar.SetStartBtnActive(isStartBtnActive);
        m_SlotBar.SetAutoSpinBtnActive(isAutoSpinActive);
    }
}
