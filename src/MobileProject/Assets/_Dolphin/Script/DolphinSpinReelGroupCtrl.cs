/*
 * Runs a grid of reels as one slot board. The rules for reels 13 and 14 and the fifteen-value key
 * inputs assume fifteen reels in groups of three. Public calls start every reel, give each reel
 * its result symbol and stop delay, force an early stop, or run fever re-spins. Update ticks every
 * reel's BaseSingleReelCtrl and reacts to its spin state with stop sounds, bonus effects and white
 * flashes. The result record and the per-spin flags are shared by the public calls and Update.
 * Calls go in order: startAllReelFakeSpin, then setFakeSpinAllReelAutoStop, optionally
 * setAllReelDirectFakeSpinStop, then setFeverReSpinInfo while fever re-spin is active.
 */
using UnityEngine;

public class DolphinSpinReelGroupCtrl : MonoBehaviour {

	/// <summary>
	/// Every element must carry a BaseSingleReelCtrl component, and its length sets the size of
	/// each per-reel array made in Awake.
	/// </summary>
	public GameObject [] goReelGroupData;
	public SymbolEffectGroupCtrlVersion00 m_BonusSymbolEffectScript;
	/// <summary>
	/// Last result symbol per reel, written by copyResultSymbolToRecord or setFeverReSpinInfo and
	/// read by Update: id 8 gets the bonus effect and id 9 a white flash.
	/// </summary>
	private int [] m_ReelSymbolData;
	/// <summary>
	/// Update reads state 3 on every frame, so this per-reel flag makes the landing effects run
	/// once per result; copyResultSymbolToRecord clears it.
	/// </summary>
	private bool [] m_ReelEffectPlay;
	/// <summary>
	/// While set, Update runs the full sound and effect logic, and it is cleared once every reel
	/// reports state 0.
	/// </summary>
	private bool bStartMainSpinFlag;
	/// <summary>
	/// Set by setAllReelDirectFakeSpinStop; all stops then share one sound, and bonus effects show
	/// only if at least three bonus symbols landed.
	/// </summary>
	private bool bPressDirectStop;
	/// <summary>
	/// This guard and the next keep a direct stop to one stop sound and one bonus sound per spin,
	/// and startAllReelFakeSpin clears both.
	/// </summary>
	private bool bDirectStopReelSound;
	private bool bDirectStopReelBonusSound;
	private bool bFeverTriggerFlag;
	/// <summary>
	/// When set and no main spin is running, Update still ticks every reel so fever re-spins
	/// animate.
	/// </summary>
	private bool bEntryFeverRealSpin;
	/// <summary>
	/// Fever symbol id used for re-spins; -1 means none, and setFeverReSpinInfo accepts only 1 to
	/// 7.
	/// </summary>
	private int m_FeverSymbolIndex;
	/// <summary>
	/// Per reel, true means it spins again on the next setFeverReSpinInfo, and false holds it, as
	/// happens once it shows the fever symbol.
	/// </summary>
	private bool [] m_FeverReSpinFlag;
	public AudioClip [] m_AudioClip;

	private enum emSingleReelSymbolPosition
	{
		SYMBOL_POS_01 = 0,
		SYMBOL_POS_02,
		SYMBOL_POS_03,
		SYMBOL_POS_04,
		SYMBOL_POS_05,
		SYMBOL_POS_MAX,
	};


	/// <summary>
	/// Ten names, one for each emDolphinSymbolID value below Dolphin_Sym_MAX, given to every reel
	/// in Start.
	/// </summary>
	public string[] strDolphinSymbolSpriteName = {
		"",
		"symbol_01",
		"symbol_02",
		"symbol_03",
		"symbol_04",
		"symbol_05",
		"symbol_06",
		"symbol_07",
		"symbol_08_00",
		"symbol_10",
	};

	public string[] strFakeSpinSpriteName = {
		"symbol_fake_00",
		"symbol_fake_01",
		"symbol_fake_02",
		"symbol_fake_03",
		"symbol_fake_04",
		"symbol_fake_05",
		"symbol_fake_06",
		"symbol_fake_07",
		"symbol_fake_08",
		"symbol_fake_09",
		"symbol_fake_10",
	};

	/// <summary>
	/// Eight entries, covering the 1-to-7 fever symbol range that setFeverReSpinInfo checks plus
	/// index 0.
	/// </summary>
	private string[] strDolphinFeverRealSpinSymbolList = {
		"",
		"symbol_01",
		"symbol_02",
		"symbol_03",
		"symbol_04",
		"symbol_05",
		"symbol_06",
		"symbol_07",
	};

	public enum emDolphinSymbolID
	{
		Dolphin_Sym_Null = 0,
		Dolphin_Sym_1,
		Dolphin_Sym_2,
		Dolphin_Sym_3,
		Dolphin_Sym_4,
		Dolphin_Sym_5,
		Dolphin_Sym_6,
		Dolphin_Sym_7,
		Dolphin_Sym_8,
		Dolphin_Sym_9,
		Dolphin_Sym_MAX,
	};

	/// <summary>
	/// setFakeSpinAllReelAutoStop maps a non-zero value to its first fever reel as (value - 1) * 3,
	/// so A starts at reel 0, B at 3 and C at 6.
	/// </summary>
	public enum emDolphinFeverTriggerType
	{
		FeverNone = 0,
		FeverTypeA,
		FeverTypeB,
		FeverTypeC,
		None = FeverNone, Green = FeverTypeA, Blue = FeverTypeB, Red = FeverTypeC,
	};

	// Use this for initialization
	void Awake(){
		Debug.Log ("DolphinSpinReelGroupCtrl Awake");
		// The per-reel arrays are made here, before Start runs, so they already match
		// goReelGroupData's length when any public call arrives.
		m_ReelSymbolData = new int[goReelGroupData.Length];
		m_ReelEffectPlay = new bool[goReelGroupData.Length];
		bStartMainSpinFlag = false;
		bPressDirectStop = false;
		bDirectStopReelSound = false;
		bDirectStopReelBonusSound = false;
		bFeverTriggerFlag = false;
		bEntryFeverRealSpin = false;
		m_FeverSymbolIndex = -1;
		m_FeverReSpinFlag = new bool[goReelGroupData.Length];
		// Step counter for the G-key re-spin sequence in TestSpinKeyEvent.
		nTestFeverReSpinTimes = 0;

		Debug.Log (m_ReelSymbolData.Length);
	}

	void Start () {
		Debug.Log ("DolphinSpinReelGroupCtrl Start");
		// Each reel gets the same three sprite-name tables before it shows any symbol.
		for (int loop = 0; loop < goReelGroupData.Length; loop++) {
			BaseSingleReelCtrl BaseScript = (BaseSingleReelCtrl) goReelGroupData[loop].GetComponent ("BaseSingleReelCtrl");
			BaseScript.setFakeSpinSpriteName (strFakeSpinSpriteName);
			BaseScript.setAllSymbolSpriteName (strDolphinSymbolSpriteName); 
			BaseScript.setRealSpinSymbolSpriteName (strDolphinFeverRealSpinSymbolList);
		}

		m_BonusSymbolEffectScript.HideAllEffectSprite ();
	}

	// Update is called once per frame
	void Update () {

		// During a main spin, Update runs sounds and effects as well as ticking reels; in fever
		// re-spin mode it only ticks them.
		if (bStartMainSpinFlag) {
			int nBonusNum = 0;
			// Running count of bonus symbols (id 8) up to and including each reel. With 8 on reels
			// 2, 7 and 13, entries 2–6 are 1, 7–12 are 2 and 13–14 are 3, and nBonusNum is 3.
			int [] nPosOffset = new int [goReelGroupData.Length];
			for (int loop = 0; loop < goReelGroupData.Length; loop++) {
				nPosOffset [loop] = 0;
				if(m_ReelSymbolData[loop] == 8){
					nPosOffset [loop] = 1;
					nBonusNum ++;
				}
				if (loop > 0) {
					nPosOffset [loop] += nPosOffset [loop - 1];
				}
			}
			for (int loop = 0; loop < goReelGroupData.Length; loop++) {
				BaseSingleReelCtrl BaseScript = (BaseSingleReelCtrl) goReelGroupData[loop].GetComponent ("BaseSingleReelCtrl");
				BaseScript.UpdateProcess ();

				// A reel that reports a direct stop, or any stop after a direct-stop request,
				// plays the shared direct-stop sound, but only once per spin.
				if (BaseScript.bIsFakeSpinDirectStopReel ()) {
					if (!bDirectStopReelSound) {
						playSoundReelDirectStop ();
						bDirectStopReelSound = true;
					}
				} else if (BaseScript.bIsFakeSpinStopReel ()) {
					if (bPressDirectStop) {
						if (!bDirectStopReelSound) {
							playSoundReelDirectStop ();
							bDirectStopReelSound = true;
						}
					} else {
						// Without a direct stop, the last reel of each group of three plays that
						// group's sound: reel 2 plays sound 0, reel 5 plays 1, and reel 14 plays
						// 4.
						if ((loop % 3) == 2) {
							playSoundReelStop (loop / 3);
						}
					}
				}

				// State 3 is when landing effects fire, once per reel per result.
				if ( (BaseScript.getSpinState () == 3) && (!m_ReelEffectPlay[loop])) {
					m_ReelEffectPlay [loop] = true;
					if (m_ReelSymbolData[loop] == 8) {
						bool bPlayBonusFlag = false;
						// Reel 13 shows its bonus only if an earlier reel also has one (count at
						// least 2), and reel 14 only if two earlier reels do (count at least 3).
						// All other reels always show it.
						if(loop == 13){
							if (nPosOffset [loop] >= 2) {
								bPlayBonusFlag = true;
							}
						}
						else if(loop == 14){
							if (nPosOffset [loop] >= 3) {
								bPlayBonusFlag = true;
							}
						}
						else{
							bPlayBonusFlag = true;
						}
						// After a direct stop, bonus effects are dropped unless the whole board
						// holds at least three bonus symbols.
						if (bPlayBonusFlag && bPressDirectStop && nBonusNum < 3) {
							bPlayBonusFlag = false;
						}
						if (bPlayBonusFlag) {
							m_BonusSymbolEffectScript.setEffectDisplay (loop);
							// After a direct stop, all landing bonuses share one sound; otherwise
							// each bonus reel plays its own.
							if (bPressDirectStop) {
								if (!bDirectStopReelBonusSound) {
									bDirectStopReelBonusSound = true;
									playSoundBonus ();
								}
							} else {
								playSoundBonus ();
							}
						}
					}
					if (m_ReelSymbolData[loop] == 9) {
						BaseScript.setFlashWhiteSprite ();
					}
				}
			}

			// The main spin ends only when every reel is back in state 0, and Update then stops
			// running the effect logic.
			bool bGameFlag = true;
			for (int loop = 0; loop < goReelGroupData.Length; loop++) {
				BaseSingleReelCtrl BaseScript = (BaseSingleReelCtrl) goReelGroupData[loop].GetComponent ("BaseSingleReelCtrl");
				if (BaseScript.getSpinState () != 0) {
					bGameFlag = false;
				}
			}
			if (bGameFlag) {
				bStartMainSpinFlag = false;
			}
		} else if (bEntryFeverRealSpin) {
			for (int loop = 0; loop < goReelGroupData.Length; loop++) {
				BaseSingleReelCtrl BaseScript = (BaseSingleReelCtrl) goReelGroupData[loop].GetComponent ("BaseSingleReelCtrl");
				BaseScript.UpdateProcess ();
			}
		}
	}

	/// <summary>
	/// Maps number and letter keys to the public calls with fixed fifteen-value inputs. A starts a
	/// fever spin, and G then steps through six re-spin results.
	/// </summary>
	private void TestSpinKeyEvent(){

		if (Input.GetKeyUp (KeyCode.Alpha0)) {
			setSymbolReelGroupData (1,2,3,4,5,6,7,8,9,1,2,3,4,5,6);
		}

		if (Input.GetKeyUp (KeyCode.Alpha1)) {
			startAllReelFakeSpin ();
		}

		if (Input.GetKeyUp (KeyCode.Alpha2)) {
			setFakeSpinAllReelAutoStop(emDolphinFeverTriggerType.FeverNone, 1,1,1,2,2,2,3,3,3,4,4,4,5,5,5);
		}

		if (Input.GetKeyUp (KeyCode.Alpha3)) {
			setAllReelDirectFakeSpinStop();
		}

		if (Input.GetKeyUp (KeyCode.Alpha4)) {
			BaseSingleReelCtrl BaseScript = (BaseSingleReelCtrl) goReelGroupData[0].GetComponent ("BaseSingleReelCtrl");
			BaseScript.setFlashWhiteSprite();
		}

		if (Input.GetKeyUp (KeyCode.Alpha5)) {
			m_BonusSymbolEffectScript.setEffectDisplay (0);
			m_BonusSymbolEffectScript.setEffectDisplay (7);
			m_BonusSymbolEffectScript.setEffectDisplay (14);
		}

		if (Input.GetKeyUp (KeyCode.Alpha8)) {
			setReelDarkSymbol (8, true);
		}

		if (Input.GetKeyUp (KeyCode.Alpha9)) {
			setReelDarkSymbol (8, false);
		}

		if (Input.GetKeyUp ( KeyCode.A)) {
			setFakeSpinAllReelAutoStop (emDolphinFeverTriggerType.FeverTypeA, 1,2,1,2,1,2,1,2,1,2,3,4,5,6,7);
			nTestFeverReSpinTimes = 0;
		}
		if (Input.GetKeyUp ( KeyCode.G)) {
			// G does nothing until every reel is in state 0 or 3. After the sixth step the counter
			// keeps rising but makes no further calls.
			if (getAllReelIsFinishSpin ()) {
				if (nTestFeverReSpinTimes == 0) {
					setFeverReSpinInfo (1,2,1,2,1,2,1,2,1,2,3,1,1,1,7);
				} else if (nTestFeverReSpinTimes == 1) {
					setFeverReSpinInfo (1,2,1,2,1,2,1,2,1,2,3,1,1,1,1);
				} else if (nTestFeverReSpinTimes == 2) {
					setFeverReSpinInfo (1,2,1,2,1,2,1,2,1,1,1,1,1,1,1);
				} else if (nTestFeverReSpinTimes == 3) {
					setFeverReSpinInfo (1,1,1,2,1,1,1,2,1,1,1,1,1,1,1);
				} else if (nTestFeverReSpinTimes == 4) {
					setFeverReSpinInfo (1,1,1,1,1,1,1,2,1,1,1,1,1,1,1);
				} else if (nTestFeverReSpinTimes == 5) {
					setFeverReSpinInfo (1,1,1,1,1,1,1,1,1,1,1,1,1,1,1);
				}
				nTestFeverReSpinTimes++;
			}
		}
			
	}

	//Public Interface
	public int setReelVisible(int nReelIndex, bool bFlag){
		// Returns -1 and logs for an index outside the reel array; otherwise it toggles that
		// reel's GameObject and returns 0.
		if (nReelIndex < 0 || nReelIndex >= goReelGroupData.Length) {
			Debug.LogError ("setReelVisible para error !!!");
			return -1;
		}
		goReelGroupData [nReelIndex].SetActive (bFlag);
		return 0;
	}
		
	public int setReelDarkSymbol(int nReelIndex, bool bFlag){
		// Same range check and return codes as setReelVisible.
		if (nReelIndex < 0 || nReelIndex >= goReelGroupData.Length) {
			Debug.LogError ("setReelDarkSymbol para error !!!");
			return -1;
		}
		BaseSingleReelCtrl BaseScript = (BaseSingleReelCtrl) goReelGroupData [nReelIndex].GetComponent ("BaseSingleReelCtrl");
		BaseScript.setSymbolDarkColor (bFlag);
		return 0;
	}

	/// <summary>
	/// Shows the symbols at once without spinning and records them as the current result. The list
	/// must have one value per reel, or it returns -1.
	/// </summary>
	public int setSymbolReelGroupData(params int[] list){
		if (list.Length != goReelGroupData.Length) {
			Debug.LogError ("list.Length != goReelGroupData.Length , Error !!! , list.Length = " + list.Length + " goReelGroupData.Length = " + goReelGroupData.Length);
			return -1;
		}
		for (int loop = 0; loop < goReelGroupData.Length; loop++) {
			BaseSingleReelCtrl BaseScript = (BaseSingleReelCtrl) goReelGroupData[loop].GetComponent ("BaseSingleReelCtrl");
			BaseScript.DirectShowNormalSymbol (list[loop]);
		}

		copyResultSymbolToRecord (list);
		return 0;
	}

	public int startAllReelFakeSpin(){
		// Returns -1 and changes nothing unless every reel is in state 0; otherwise it starts all
		// reels and resets the per-spin flags.
		bool bStateCorrect = true;
		for (int loop = 0; loop < goReelGroupData.Length; loop++) {
			BaseSingleReelCtrl BaseScript = (BaseSingleReelCtrl) goReelGroupData[loop].GetComponent ("BaseSingleReelCtrl");
			int nSpinState = BaseScript.getSpinState ();
			if (nSpinState == 0) {
				continue;
			} else {
				bStateCorrect = false;
				break;
			}
		}
		if (!bStateCorrect) {
			Debug.LogError ("startAllReelFakeSpin --> bStateCorrect is false !!!");
			return -1;
		}

		for (int loop = 0; loop < goReelGroupData.Length; loop++) {
			BaseSingleReelCtrl BaseScript = (BaseSingleReelCtrl) goReelGroupData[loop].GetComponent ("BaseSingleReelCtrl");
			BaseScript.startFakeSpin(0);
		}

		bStartMainSpinFlag = true;
		bPressDirectStop = false;
		bDirectStopReelSound = false;
		bDirectStopReelBonusSound = false;
		bFeverTriggerFlag = false;
		bEntryFeverRealSpin = false;
		m_FeverSymbolIndex = -1;
		// All reels start out re-spinnable; a fever trigger without a match later holds its five
		// fever reels.
		for (int loop = 0; loop < goReelGroupData.Length; loop++) {
			m_FeverReSpinFlag [loop] = true;
		}

		return 0;
	}

	public int setAllReelDirectFakeSpinStop(){
		bool bStateCorrect = true;
		for (int loop = 0; loop < goReelGroupData.Length; loop++) {
			BaseSingleReelCtrl BaseScript = (BaseSingleReelCtrl) goReelGroupData[loop].GetComponent ("BaseSingleReelCtrl");
			int nSpinState = BaseScript.getSpinState ();
			// A single reel in any state other than 0, 2, 3 or 4, for example state 1, rejects the
			// whole request with -1 before any reel is told to stop.
			if (nSpinState == 2 || nSpinState == 3 || nSpinState == 4 || nSpinState == 0) {
				continue;
			} else {
				bStateCorrect = false;
				break;
			}
		}
		if (!bStateCorrect) {
			Debug.LogError ("setAllReelDirectFakeSpinStop --> bStateCorrect is false !!!");
			return -1;
		}

		for (int loop = 0; loop < goReelGroupData.Length; loop++) {
			BaseSingleReelCtrl BaseScript = (BaseSingleReelCtrl) goReelGroupData[loop].GetComponent ("BaseSingleReelCtrl");
			BaseScript.setFakeSpinDirectStop();
		}

		bPressDirectStop = true;

		return 0;
	}

	/// <summary>
	/// True when every reel is in state 0 or 3, and also for an empty reel array;
	/// setFeverReSpinInfo uses this as its readiness check.
	/// </summary>
	public bool getAllReelIsFinishSpin(){
		bool bStateCorrect = true;
		for (int loop = 0; loop < goReelGroupData.Length; loop++) {
			BaseSingleReelCtrl BaseScript = (BaseSingleReelCtrl) goReelGroupData[loop].GetComponent ("BaseSingleReelCtrl");
			int nSpinState = BaseScript.getSpinState ();
			if (nSpinState == 0 || nSpinState == 3) {
				continue;
			} else {
				bStateCorrect = false;
				break;
			}
		}
		return bStateCorrect;
	}

	public bool getSingleReelIsFinishSpin(int nReelIndex){
		if (nReelIndex >= 0 && nReelIndex < goReelGroupData.Length) {

		} else {
			Debug.LogError ("getSingleReelIsFinishSpin Error !!!");
			return false;
		}
		BaseSingleReelCtrl BaseScript = (BaseSingleReelCtrl) goReelGroupData [nReelIndex].GetComponent ("BaseSingleReelCtrl");
		int nSpinState = BaseScript.getSpinState ();
		// Stricter than getAllReelIsFinishSpin: only state 0 counts, and an invalid index logs and
		// returns false.
		if(nSpinState == 0){
			return true;
		}
		else{
			return false;
		}
	}

	public int setFakeSpinAllReelAutoStop(emDolphinFeverTriggerType eFeverType, params int[] result_symbol_list){
		// Returns -1 if the list length differs from the reel count and -2 unless every reel is in
		// state 1. Only then is the result recorded and handed out.
		if (result_symbol_list.Length != goReelGroupData.Length) {
			Debug.LogError ("setAllReelDirectFakeSpinStop --> result_symbol_list error !!!");
			return -1;
		}

		bool bStateCorrect = true;
		for (int loop = 0; loop < goReelGroupData.Length; loop++) {
			BaseSingleReelCtrl BaseScript = (BaseSingleReelCtrl) goReelGroupData[loop].GetComponent ("BaseSingleReelCtrl");
			if (BaseScript.getSpinState () != 1) {
				bStateCorrect = false;
				break;
			}
		}

		if (!bStateCorrect) {
			Debug.LogError ("setFakeSpinAllReelAutoStop --> bStateCorrect is false !!!");
			return -2;
		}

		copyResultSymbolToRecord (result_symbol_list);

		if (eFeverType == emDolphinFeverTriggerType.FeverNone) {
			for (int loop = 0; loop < goReelGroupData.Length; loop++) {
				BaseSingleReelCtrl BaseScript = (BaseSingleReelCtrl) goReelGroupData [loop].GetComponent ("BaseSingleReelCtrl");
				// Without fever, reel delays grow by 8 from 55, so reel 0 gets 55 and reel 14 gets
				// 167, and the reels stop in index order.
				BaseScript.setFakeSpinResultSymbol (result_symbol_list [loop], (int)55+loop*8);
			}
		} else {
			bFeverTriggerFlag = true;

			int nFeverTriggerSymbolIndex = ((int)eFeverType - 1) * 3;
			int nFeverSymbolIndexRecord = nFeverTriggerSymbolIndex;
			int nStopPlayedCountNum = 0;
			int nFeverSymbolTriggerIndex = -1;
			bool [] bFeverTriggerSymbolIndexFlag = new bool[goReelGroupData.Length];
			for (int loop = 0; loop < goReelGroupData.Length; loop++) {
				bFeverTriggerSymbolIndexFlag[loop] = false;
			}

			//Fever Trigger Effect
			for (int loop = 0; loop < goReelGroupData.Length; loop++) {
				// Picks up to five reels, stepping by two from the start reel: type A uses 0, 2,
				// 4, 6, 8 and type C uses 6 to 14. All get delay 30, and the fever symbol ends up
				// as the symbol on the last reel picked.
				if (nFeverSymbolIndexRecord == loop && nStopPlayedCountNum < 5) {
					nFeverSymbolTriggerIndex = result_symbol_list [loop];
					BaseSingleReelCtrl BaseScript = (BaseSingleReelCtrl) goReelGroupData[loop].GetComponent ("BaseSingleReelCtrl");
					BaseScript.setFakeSpinResultSymbol (result_symbol_list [loop],30);
					bFeverTriggerSymbolIndexFlag [loop] = true;
					nFeverSymbolIndexRecord += 2;
					nStopPlayedCountNum++;
				}
			}

			bool bRealSpinEffect = false;
			int nAddStopCountTime_num = 75;
			// The other reels get delays 75, 105, 135 and so on until one shows the fever symbol;
			// that reel and every later one then share the next delay.
			for (int loop = 0; loop < goReelGroupData.Length; loop++) {
				if (!bFeverTriggerSymbolIndexFlag [loop]) {
					BaseSingleReelCtrl BaseScript = (BaseSingleReelCtrl)goReelGroupData [loop].GetComponent ("BaseSingleReelCtrl");
					if (!bRealSpinEffect) {
						if(nFeverSymbolTriggerIndex == result_symbol_list[loop] ) {
							bRealSpinEffect = true;
						}
						BaseScript.setFakeSpinResultSymbol (result_symbol_list[loop], nAddStopCountTime_num);
						nAddStopCountTime_num += 30;
					}
					else{
						BaseScript.setFakeSpinResultSymbol (result_symbol_list[loop], nAddStopCountTime_num);
					}
				}
			}

			//Set RealSpin Data
			if (!bRealSpinEffect) {
				// If no other reel showed the fever symbol, fever re-spin mode starts. For type A
				// with (1,2,1,2,1,2,1,2,1,2,3,4,5,6,7), the symbol is 1 and reels 0, 2, 4, 6, 8
				// are held.
				bEntryFeverRealSpin = true;
				m_FeverSymbolIndex = nFeverSymbolTriggerIndex;
				nFeverSymbolIndexRecord = nFeverTriggerSymbolIndex;
				for (int loop = 0; loop < 5; loop++) {
					m_FeverReSpinFlag [nFeverSymbolIndexRecord] = false;
					nFeverSymbolIndexRecord += 2;
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// Restores fever re-spin mode and its symbol without touching the reels;
	/// setDolphinFeverRecoverData2 restores which reels are held.
	/// </summary>
	public void setDolphinFeverRecoverData1(int nFeverSymbolTriggerIndex){
		bEntryFeverRealSpin = true;
		m_FeverSymbolIndex = nFeverSymbolTriggerIndex;
	}

	/// <summary>
	/// Needs at least one entry per reel: 0 holds that reel and any other value makes it
	/// re-spinnable.
	/// </summary>
	public void setDolphinFeverRecoverData2(params int[] already_stop_symbol_list){
		for (int loop = 0; loop < goReelGroupData.Length; loop++) {
			if (already_stop_symbol_list [loop] == 0) {
				m_FeverReSpinFlag [loop] = false;
			} else {
				m_FeverReSpinFlag [loop] = true;
			}
		}
	}

	private void copyResultSymbolToRecord(params int[] result_symbol_list){
		// Clears every record and effect flag first, so a shorter list leaves the later reels at
		// 0.
		for (int loop = 0; loop < m_ReelSymbolData.Length; loop++) {
			m_ReelSymbolData [loop] = 0;
			m_ReelEffectPlay [loop] = false;
		}

		for (int loop = 0; loop < result_symbol_list.Length; loop++) {
			m_ReelSymbolData [loop] = result_symbol_list [loop];
		}
	}

	public int setFeverReSpinInfo(params int[] result_symbol_list){
		// Checks in order: not in fever mode -1, fever symbol outside 1–7 -2, no re-spinnable reel
		// -3, reels still moving -4.
		if (!bEntryFeverRealSpin) {
			Debug.LogError ("bEntryFeverRealSpin == false");
			return -1;
		}
		if (m_FeverSymbolIndex >= 1 && m_FeverSymbolIndex <= 7) {

		} else {
			Debug.LogError ("m_FeverSymbolIndex Error !!!");
			return -2;
		}

		int nCanReSpinNum = 0;
		for (int loop = 0; loop < m_FeverReSpinFlag.Length; loop++) {
			if (m_FeverReSpinFlag [loop]) {
				nCanReSpinNum++;
			}
		}
		if (nCanReSpinNum <= 0) {
			Debug.LogError ("nCanReSpinNum <= 0 , Error !!!");
			return -3;
		}

		if (!getAllReelIsFinishSpin ()) {
			Debug.LogError ("getAllReelIsFinishSpin() == false , Error !!!");
			return -4;
		}
			
		// Per re-spun reel, the counter rises by two, so stop delays run 30, 80, 130 and so on,
		// while held reels keep their place.
		int nStopDelayCountTime = 0;
		for ( int loop = 0; loop < m_FeverReSpinFlag.Length; loop++) {
			BaseSingleReelCtrl BaseScript = (BaseSingleReelCtrl)goReelGroupData [loop].GetComponent ("BaseSingleReelCtrl");

			int nDirectOriginalSymbol = m_ReelSymbolData [loop];
			m_ReelSymbolData [loop] = result_symbol_list [loop];
			if (m_FeverReSpinFlag [loop]) {
				// The spin starts from the reel's previous symbol, and the new symbol is recorded
				// for every reel, held ones included.
				BaseScript.startRealSpinSpin (0, nDirectOriginalSymbol, 29);
				BaseScript.setRealSpinResultSymbol (result_symbol_list [loop],(30 + (nStopDelayCountTime++ * 25)) );
				nStopDelayCountTime++;
				// A reel that lands on the fever symbol stays held in later calls; once all reels
				// are held, the next call returns -3.
				if (result_symbol_list [loop] == m_FeverSymbolIndex) {
					m_FeverReSpinFlag [loop] = false;
				}
			}
		}
		return 0;
	}

	
	private void playSoundReelStop(int nReelIndex){
		// nReelIndex comes from Update as 0 to 4, one per group of three reels.
		Dolphin_GlobalResource.Instance.SndMgr.Play(Dolphin_GlobalResource.Instance.SndMgr.WHEEL_STOP[nReelIndex], false, 0.5f);
	}

	private void playSoundReelDirectStop(){
		// The direct-stop sound reuses the WHEEL_STOP[4] clip, the same one as the last group's
		// normal stop.
		Dolphin_GlobalResource.Instance.SndMgr.Play(Dolphin_GlobalResource.Instance.SndMgr.WHEEL_STOP[4], false, 0.5f);
	}

	private void playSoundBonus(){
		Dolphin_GlobalResource.Instance.SndMgr.Play(Dolphin_GlobalResource.Instance.SndMgr.BONUS_EFFECT, false, 0.5f);
	}

	/// <summary>
	/// Reset in Awake and by the A key, and advanced by the G key.
	/// </summary>
	private int nTestFeverReSpinTimes;
}
