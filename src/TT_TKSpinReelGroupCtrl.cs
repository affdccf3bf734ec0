/*
 * Drives all reel cells in goReelGroupData as one group. Each frame Update advances each cell's
 * TKBaseSingleReelCtrl and notes which cells have begun stopping. A round runs
 * startAllReelFakeSpin, then either setFakeSpinAllReelAutoStop with the results or
 * setAllReelDirectFakeSpinStop, and getAllReelIsFinishSpin reports when every cell has settled.
 * When the fever type is not FeverNone, the corners stop early, and setFeverReSpinInfo later
 * re-spins only the cells still flagged in m_FeverReSpinFlag. m_ReelSymbolData keeps the last
 * result per cell, so a re-spin can start from it.
 */
using UnityEngine;

// 15格轉輪 (格號 = 行*3 + 列) 的控制器, 每格是一個 TKBaseSingleReelCtrl
public class TKSpinReelGroupCtrl : MonoBehaviour 
{
    //---------------------------------
    public enum emFeverTriggerType
    {
        /// <summary>
        /// FeverNone is the only value the auto-stop treats as no fever; any other value takes the
        /// fever path.
        /// </summary>
        FeverNone = 0,
        FeverTypeA,
    };
    //---------------------------------
    public GameObject[] goReelGroupData;

    /// <summary>
    /// Indexed by symbol number; numbers start at 1, so index n names the sprite of symbol n.
    /// </summary>
    public string[] strSymbolSpriteName = {
        "", "NormalSymbol_01", "NormalSymbol_02", "NormalSymbol_03", "NormalSymbol_04", "NormalSymbol_05",
        "NormalSymbol_06", "NormalSymbol_07", "NormalSymbol_08", "NormalSymbol_09", "NormalSymbol_10",
    };
    /// <summary>
    /// Parallel to strSymbolSpriteName: the same index gives that symbol's hit look, and
    /// setHitSymbolEftActive relies on this to tell the two looks apart.
    /// </summary>
    public string[] strHitSymbolSpriteName = {
        "", "HitSymbol_01", "HitSymbol_02", "HitSymbol_03", "HitSymbol_04", "HitSymbol_05",
        "HitSymbol_06", "HitSymbol_07", "HitSymbol_08", "HitSymbol_09", "HitSymbol_10",
    };
    /// <summary>
    /// Sprite names handed to every cell for the fake spin, indexed from 0.
    /// </summary>
    public string[] strFakeSpinSpriteName = {
        "FakeSymbol_00", "FakeSymbol_01", "FakeSymbol_02", "FakeSymbol_03", "FakeSymbol_04",
        "FakeSymbol_05", "FakeSymbol_06", "FakeSymbol_07", "FakeSymbol_08", "FakeSymbol_09",
    };
    // Fever 由四個角落觸發
    private int[] aryFeverTriggerIndex = { 0, 2, 12, 14 };

    /// <summary>
    /// The last symbol shown or scheduled per cell; setFeverReSpinInfo uses it as the starting
    /// symbol of a re-spin.
    /// </summary>
    private int[] m_ReelSymbolData;
    /// <summary>
    /// Set by Update once a cell enters either fake-spin stop, and cleared by startAllReelFakeSpin.
    /// </summary>
    private bool[] m_ReelStopTouched;
    /// <summary>
    /// Records which cells show their bonus effect, so that Update can turn off the ones that have
    /// finished.
    /// </summary>
    private bool[] m_BonusEftPlay;
    private bool m_bClearBonusEffect;
    /// <summary>
    /// True only after a fever auto-stop or setFeverRecoverData1; setFeverReSpinInfo refuses to run
    /// without it.
    /// </summary>
    private bool bEntryFeverRealSpin;
    /// <summary>
    /// The symbol number that counts as the fever symbol; -1 means none.
    /// </summary>
    private int m_FeverSymbolIndex;
    /// <summary>
    /// Per cell, true means the cell still takes part in the fever re-spin.
    /// </summary>
    private bool[] m_FeverReSpinFlag;
    //---------------------------------
    void Awake()
    {
        // Every per-cell array takes its size from goReelGroupData, so that array must already be
        // filled in the inspector when Awake runs.
        m_ReelSymbolData = new int[goReelGroupData.Length];
        m_ReelStopTouched = new bool[goReelGroupData.Length];
        m_BonusEftPlay = new bool[goReelGroupData.Length];
        m_FeverReSpinFlag = new bool[goReelGroupData.Length];
        m_FeverSymbolIndex = -1;
    }
    //---------------------------------
    void Start()
    {
        for (int loop = 0; loop < goReelGroupData.Length; loop++)
        {
            TKBaseSingleReelCtrl BaseScript = getReel(loop);
            BaseScript.setFakeSpinSpriteName(strFakeSpinSpriteName);
            BaseScript.setAllSymbolSpriteName(strSymbolSpriteName);
            // The normal names serve both for the stopped look and for the real-spin strip.
            BaseScript.setRealSpinSymbolSpriteName(strSymbolSpriteName);
            BaseScript.setAllHitSymbolSpriteName(strHitSymbolSpriteName);
        }
    }
    //---------------------------------
    void Update()
    {
        for (int loop = 0; loop < goReelGroupData.Length; loop++)
        {
            TKBaseSingleReelCtrl BaseScript = getReel(loop);
            BaseScript.UpdateProcess();

            // A cell counts as stopping as soon as either stop path begins, not when it settles;
            // getAllReelIsFinishSpinForStopSound reads this.
            if (BaseScript.bIsFakeSpinStopReel() || BaseScript.bIsFakeSpinDirectStopReel())
            {
                m_ReelStopTouched[loop] = true;
            }
            // A bonus effect is switched off only after setClearBonusEffect(true), and only once
            // its cell reports that the effect has finished.
            if (m_bClearBonusEffect && m_BonusEftPlay[loop] && BaseScript.getBonusSymbolEftFinish())
            {
                setBonusSymbolEftActive(loop, false);
            }
        }
    }
    //---------------------------------
    private TKBaseSingleReelCtrl getReel(int nReelIndex)
    {
        // Each cell object must carry a TKBaseSingleReelCtrl; the component is looked up by type
        // name on every call.
        return (TKBaseSingleReelCtrl)goReelGroupData[nReelIndex].GetComponent("TKBaseSingleReelCtrl");
    }
    //---------------------------------
    public int setSymbolReelGroupData(params int[] list)
    {
        // The list needs one symbol per cell, for example 15 values for 15 cells; otherwise
        // nothing changes and -1 is returned.
        if (list.Length != goReelGroupData.Length)
        {
            Debug.LogError("list.Length != goReelGroupData.Length , Error !!! , list.Length = " + list.Length);
            return -1;
        }
        for (int loop = 0; loop < goReelGroupData.Length; loop++)
        {
            // Shows the symbol at once with no spin and records it as the cell's current symbol.
            getReel(loop).DirectShowNormalSymbol(list[loop]);
            m_ReelSymbolData[loop] = list[loop];
        }
        return 0;
    }
    //---------------------------------
    public int startAllReelFakeSpin()
    {
        // Every cell is checked before any cell starts, so one busy cell leaves the whole group
        // untouched and returns -1.
        for (int loop = 0; loop < goReelGroupData.Length; loop++)
        {
            if (getReel(loop).getSpinState() != (int)TKBaseSingleReelCtrl.enumSpinState.None)
            {
                Debug.LogError("startAllReelFakeSpin --> bStateCorrect is false !!!");
                return -1;
            }
        }
        for (int loop = 0; loop < goReelGroupData.Length; loop++)
        {
            getReel(loop).startFakeSpin(0);
            m_ReelStopTouched[loop] = false;
            // Every cell starts out flagged to re-spin; the auto-stop clears the flag on the fever
            // trigger cells.
            m_FeverReSpinFlag[loop] = true;
        }
        bEntryFeverRealSpin = false;
        m_FeverSymbolIndex = -1;
        return 0;
    }
    //---------------------------------
    // Fever 時四個角落先停, 其他格晚一點停
    public int setFakeSpinAllReelAutoStop(emFeverTriggerType eFeverType, params int[] result_symbol_list)
    {
        if (result_symbol_list.Length != goReelGroupData.Length)
        {
            Debug.LogError("setFakeSpinAllReelAutoStop --> result_symbol_list error !!!");
            return -1;
        }
        for (int loop = 0; loop < goReelGroupData.Length; loop++)
        {
            if (getReel(loop).getSpinState() != (int)TKBaseSingleReelCtrl.enumSpinState.RunFakeSpin)
            {
                Debug.LogError("setFakeSpinAllReelAutoStop --> bStateCorrect is false !!!");
                return -2;
            }
        }
        for (int loop = 0; loop < goReelGroupData.Length; loop++)
        {
            bool bTrigger = eFeverType != emFeverTriggerType.FeverNone && System.Array.IndexOf(aryFeverTriggerIndex, loop) >= 0;
            // Trigger cells stop at count 30; the others stop at 55 without fever or 75 with it,
            // plus 8 per cell index. For example, cell 4 stops at 87 without fever and 107 with
            // it, while cell 14 stops at 167 without fever and, as a corner, at 30 with it.
            int nStopCnt = bTrigger ? 30 : (eFeverType == emFeverTriggerType.FeverNone ? 55 : 75) + loop * 8;
            getReel(loop).setFakeSpinResultSymbol(result_symbol_list[loop], nStopCnt);
            m_ReelSymbolData[loop] = result_symbol_list[loop];
            // Under fever the corner cells are done, and every other cell stays flagged for the
            // fever re-spin.
            m_FeverReSpinFlag[loop] = !bTrigger;
        }
        if (eFeverType != emFeverTriggerType.FeverNone)
        {
            // The fever symbol is taken from the result of the first corner, cell 0.
            setFeverRecoverData1(result_symbol_list[aryFeverTriggerIndex[0]]);
        }
        return 0;
    }
    //---------------------------------
    public int setAllReelDirectFakeSpinStop()
    {
        for (int loop = 0; loop < goReelGroupData.Length; loop++)
        {
            int nSpinState = getReel(loop).getSpinState();
            // A cell is accepted only in spin state 0, 2, 3 or 4; any other state in any cell
            // aborts before a single cell is stopped.
            if (nSpinState != 0 && nSpinState != 2 && nSpinState != 3 && nSpinState != 4)
            {
                Debug.LogError("setAllReelDirectFakeSpinStop --> bStateCorrect is false !!!");
                return -1;
            }
        }
        for (int loop = 0; loop < goReelGroupData.Length; loop++)
        {
            getReel(loop).setFakeSpinDirectStop();
        }
        return 0;
    }
    //---------------------------------
    // 每一格都已開始停輪
    public bool getAllReelIsFinishSpinForStopSound()
    {
        for (int loop = 0; loop < goReelGroupData.Length; loop++)
        {
            // A cell passes once its stop has begun or its state is 0; unlike
            // getAllReelIsFinishSpin, this does not wait for the reel to settle.
            if (!m_ReelStopTouched[loop] && getReel(loop).getSpinState() != 0)
            {
                return false;
            }
        }
        return true;
    }
    //---------------------------------
    public bool getAllReelIsFinishSpin()
    {
        for (int loop = 0; loop < goReelGroupData.Length; loop++)
        {
            int nSpinState = getReel(loop).getSpinState();
            // States 0 and 3 both count as finished here, while getSingleReelIsFinishSpin accepts
            // only 0.
            if (nSpinState != 0 && nSpinState != 3)
            {
                return false;
            }
        }
        return true;
    }
    //---------------------------------
    public bool getSingleReelIsFinishSpin(int nReelIndex)
    {
        if (nReelIndex < 0 || nReelIndex >= goReelGroupData.Length)
        {
            Debug.LogError("getSingleReelIsFinishSpin Error !!!");
            return false;
        }
        return getReel(nReelIndex).getSpinState() == 0;
    }
    //---------------------------------
    public int setReelDarkSymbol(int nReelIndex, bool bFlag)
    {
        if (nReelIndex < 0 || nReelIndex >= goReelGroupData.Length)
        {
            Debug.LogError("setReelDarkSymbol para error !!!");
            return -1;
        }
        getReel(nReelIndex).setSymbolDarkColor(bFlag);
        return 0;
    }
    //---------------------------------
    public void setReelAllDarkSymbol()
    {
        for (int loop = 0; loop < goReelGroupData.Length; loop++)
        {
            // The return code is dropped, since the loop only passes indices that are in range.
            setReelDarkSymbol(loop, true);
        }
    }
    //---------------------------------
    // 回到一般的樣子: 不變暗, 不顯示中獎圖與特效
    public void setReelLightSymbol()
    {
        for (int loop = 0; loop < goReelGroupData.Length; loop++)
        {
            TKBaseSingleReelCtrl BaseScript = getReel(loop);
            setReelDarkSymbol(loop, false);
            setHitSymbolEftActive(loop, false);
            // An effect is switched off only when it is shown, so cells without one are left
            // alone.
            if (BaseScript.ctrlWildSymbolEft.gameObject.activeSelf)
            {
                BaseScript.setWildSymbolEftShowActive(false);
            }
            if (BaseScript.ctrlBonusSymbolEft.gameObject.activeSelf)
            {
                setBonusSymbolEftActive(loop, false);
            }
        }
    }
    //---------------------------------
    public void setWildSymbolEftActive(int nReelIndex, bool bFlag)
    {
        getReel(nReelIndex).setWildSymbolEftShowActive(bFlag);
    }
    //---------------------------------
    public void setHitSymbolEftActive(int nReelIndex, bool bFlag)
    {
        TKBaseSingleReelCtrl BaseScript = getReel(nReelIndex);
        // The sprite of the cell's third reel sprite tells the current look; an index above 0 in
        // the hit list means the cell shows a hit sprite. Swapping only on a change means that
        // calling twice with the same flag does nothing more.
        bool bHit = System.Array.IndexOf(strHitSymbolSpriteName, BaseScript.ctrlReelScript[2].spriteName) > 0;
        if (bFlag && !bHit)
        {
            BaseScript.setNormalSymbolToHitSymbolSpriteName();
        }
        else if (!bFlag && bHit)
        {
            BaseScript.setHitSymbolToNormalSymbolSpriteName();
        }
    }
    //---------------------------------
    public void initBonusPlayFlag()
    {
        // Clears every cell's shown flag and turns off auto-clearing, so Update will not remove
        // effects until setClearBonusEffect(true) is called.
        for (int loop = 0; loop < goReelGroupData.Length; loop++)
        {
            m_BonusEftPlay[loop] = false;
        }
        m_bClearBonusEffect = false;
    }
    //---------------------------------
    public void setBonusSymbolEftActive(int nReelIndex, bool bFlag)
    {
        getReel(nReelIndex).setBonusSymbolEftShowActive(bFlag);
        // Recorded so that Update can turn the effect off once it finishes.
        m_BonusEftPlay[nReelIndex] = bFlag;
    }
    //---------------------------------
    // 播完的 Bonus 特效自動關掉
    public void setClearBonusEffect(bool bFlag)
    {
        m_bClearBonusEffect = bFlag;
    }
    //---------------------------------
    public void setFeverRecoverData1(int nFeverSymbolIndex)
    {
        // Enables setFeverReSpinInfo and sets the symbol that ends a cell's re-spin.
        bEntryFeverRealSpin = true;
        m_FeverSymbolIndex = nFeverSymbolIndex;
    }
    //---------------------------------
    // 0 = 已是 Fever 圖不再轉, 1 = 要重轉
    public void setFeverRecoverData2(params int[] already_stop_symbol_list)
    {
        for (int loop = 0; loop < goReelGroupData.Length; loop++)
        {
            // Replaces every cell's re-spin flag from the list, which needs one entry per cell.
            m_FeverReSpinFlag[loop] = already_stop_symbol_list[loop] != 0;
        }
    }
    //---------------------------------
    public int setFeverReSpinInfo(params int[] result_symbol_list)
    {
        // Returns -1 before any fever setup and -4 while any cell is still spinning, and changes
        // nothing in either case.
        if (!bEntryFeverRealSpin)
        {
            Debug.LogError("bEntryFeverRealSpin == false");
            return -1;
        }
        if (!getAllReelIsFinishSpin())
        {
            Debug.LogError("getAllReelIsFinishSpin() == false , Error !!!");
            return -4;
        }

        int nStopDelayCountTime = 0;
        for (int loop = 0; loop < goReelGroupData.Length; loop++)
        {
            // The previous symbol becomes the starting symbol of the re-spin; the new result is
            // stored for every cell, flagged or not.
            int nDirectOriginalSymbol = m_ReelSymbolData[loop];
            m_ReelSymbolData[loop] = result_symbol_list[loop];
            if (m_FeverReSpinFlag[loop])
            {
                TKBaseSingleReelCtrl BaseScript = getReel(loop);
                BaseScript.startRealSpinSpin(0, nDirectOriginalSymbol, 29);
                // Flagged cells stop one after another, 25 apart, counting only flagged cells: the
                // first at 30, the next at 55, then 80.
                BaseScript.setRealSpinResultSymbol(result_symbol_list[loop], 30 + (nStopDelayCountTime++ * 25));
                // A cell that lands on the fever symbol loses its flag and stays put in later
                // re-spins.
                if (result_symbol_list[loop] == m_FeverSymbolIndex)
                {
                    m_FeverReSpinFlag[loop] = false;
                }
            }
        }
        return 0;
    }
    //---------------------------------
}
