/*
 * Drives the win-line presentation on a 15-cell grid through four serialized controllers: a
 * frame-box group, a line-draw group, a line-number mark group and the reel group that dims
 * symbols. showLineResult makes one pass over the winning lines, 0.4 s each. When that pass
 * finishes it sets m_bLoopPlayResult, which both showLoopResult and the final blink need. clear()
 * resets the visuals, drops that flag and stops the coroutine held in m_coroutine. showLoopResult
 * repeats the lines at half the pace while the flag holds, and showFinalAllResult lights every win
 * at once and then blinks the marks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThreeKingdom_ShowResultMgr : MonoBehaviour
{
    public TKFrameBoxEffectGroupCtrl m_FrameBox;
    public TKLineDrawGroupCtrl m_LineDraw;
    public TKSingleLineMarkGroupCtrl m_LineNumMark;
    public TKSpinReelGroupCtrl m_ReelGroupCtrl;

    /// <summary>
    /// Holds the most recently started presentation coroutine, so clear() and showLineResult can
    /// stop it.
    /// </summary>
    private IEnumerator m_coroutine;
    /// <summary>
    /// Set true only when a showLineResult pass reaches its end, and set back to false only by
    /// clear(); it gates showLoopResult and keeps the loop and blink coroutines running.
    /// </summary>
    private bool m_bLoopPlayResult = false;

    /// <summary>
    /// Seconds each line stays up in the first pass; the repeating loop doubles it to 0.8 s.
    /// </summary>
    private float m_fShowLineTime = 0.4f;
    /// <summary>
    /// Pause before the loop starts, and again after each full round of lines.
    /// </summary>
    private float m_fShowResultTime = 3f;

    public delegate void cbPerLine(int index);
    /// <summary>
    /// Called with the line's position in vecWinLine, not its line index, right after that line is
    /// drawn in the first pass.
    /// </summary>
    public cbPerLine m_showLineCb;

    public delegate void cbFunc();
    /// <summary>
    /// Called once when the first pass ends, just after m_bLoopPlayResult becomes true.
    /// </summary>
    public cbFunc m_showLineFinishCb;

    /// <summary>
    /// One-shot callback for showLoopResult; it is invoked after the first full round and then
    /// cleared, so later rounds don't repeat it.
    /// </summary>
    private cbFunc m_callback;

    private int[,] m_LinePositionIndex = new int[9, 5] {
		{1, 4, 7, 10, 13},
		{0, 3, 6, 9, 12},
		{2, 5, 8, 11, 14},
		{0, 4, 8, 10, 12},
		{2, 4, 6, 10, 14},
		{0, 3, 7, 9, 12},
		{2, 5, 7, 11, 14},
		{1, 3, 6, 9, 13},
		{1, 5, 8, 11, 13} };

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void clear()
    {
        // Dropping the flag below also ends any loop or blink coroutine at its next check of the
        // flag, including ones no longer held in m_coroutine.
        HideBoxAndLine();

        m_ReelGroupCtrl.setReelLightSymbol();

        m_bLoopPlayResult = false;
        if (m_coroutine != null)
        {
            StopCoroutine(m_coroutine);
        }
    }

    /// <summary>
    /// Returns the three overlay groups to neutral; each per-line step calls this before drawing,
    /// so only one line shows at a time.
    /// </summary>
    public void HideBoxAndLine()
    {
        m_FrameBox.HideAllHitBoxEffect();
        m_LineDraw.HideAllLineDraw();
        m_LineNumMark.showAllLineMarkNormal();
    }


    /// <summary>
    /// The callbacks are stored before the coroutine starts so the new pass uses them, and the pass
    /// in m_coroutine is stopped first so it doesn't keep drawing.
    /// </summary>
    public void showLineResult(List<int> vecMainFace, List<iG01_WinLine> vecWinLine, cbFunc cbShowLine = null, cbPerLine cbShowPerLine = null)
    {
        m_showLineFinishCb = cbShowLine;
        m_showLineCb = cbShowPerLine;

        if (m_coroutine != null)
        {
            StopCoroutine(m_coroutine);
        }
        m_coroutine = onShowLineResult(vecMainFace, vecWinLine);
        StartCoroutine(m_coroutine);
    }

    private IEnumerator onShowLineResult(List<int> vecMainFace, List<iG01_WinLine> vecWinLine)
    {
        // An empty vecWinLine skips the loop and goes straight to setting the flag and calling the
        // finish callback.
        int len = vecWinLine.Count;
        for (int i = 0; i < len; ++i)
        {
            // Each line starts from a fully dimmed grid with no overlays; only this line's winning
            // cells are undimmed below.
            m_ReelGroupCtrl.setReelAllDarkSymbol();

            HideBoxAndLine();

            iG01_WinLine line = vecWinLine[i];

            m_LineDraw.setLineDrawActive(line.m_lineIndex, true);
            m_LineNumMark.showAllLineMarkDark();
            m_LineNumMark.showLineMarkLight(line.m_lineIndex);

            for (int boxIndex = 0; boxIndex < 5; ++boxIndex)
            {
                // Only columns flagged 1 get a hit box and an undimmed symbol. m_isSymbolWin needs
                // at least 5 entries and m_lineIndex must be 0..8, or the lookup throws.
                if (line.m_isSymbolWin[boxIndex] == 1)
                {
                    m_FrameBox.setHitBoxActive(m_LinePositionIndex[line.m_lineIndex, boxIndex], true);
                    m_ReelGroupCtrl.setReelDarkSymbol(m_LinePositionIndex[line.m_lineIndex, boxIndex], false);
                }
            }

            if (m_showLineCb != null)
            {
                m_showLineCb(i);
            }
            yield return new WaitForSeconds(m_fShowLineTime);
        }

        // Only reached if the pass wasn't stopped; a stopped pass leaves the flag unchanged.
        m_bLoopPlayResult = true;
        if (m_showLineFinishCb != null)
        {
            m_showLineFinishCb();
        }
    }

    public void showLoopResult(List<int> vecMainFace, List<iG01_WinLine> vecWinLine, cbFunc callback = null)
    {
        // Refuses to start unless a first pass has completed since the last clear(); the log asks
        // the caller to run showLineResult first.
        if (!m_bLoopPlayResult)
        {
            Debug.LogError("請先執行showLineResult完成後再呼叫我喔!!");
            return;
        }

        m_callback = callback;

        m_coroutine = onShowLoopResult(vecMainFace, vecWinLine);
        StartCoroutine(m_coroutine);
    }

    private IEnumerator onShowLoopResult(List<int> vecMainFace, List<iG01_WinLine> vecWinLine)
    {
        yield return new WaitForSeconds(m_fShowResultTime);
        int len = vecWinLine.Count;
        // The flag is checked only between rounds, so clear() ends a round midway only through
        // StopCoroutine on m_coroutine.
        while (m_bLoopPlayResult)
        {
            for (int i = 0; i < len; ++i)
            {
                m_ReelGroupCtrl.setReelAllDarkSymbol();

                HideBoxAndLine();

                iG01_WinLine line = vecWinLine[i];

                m_LineDraw.setLineDrawActive(line.m_lineIndex, true);
                m_LineNumMark.showAllLineMarkDark();
                m_LineNumMark.showLineMarkLight(line.m_lineIndex);

                for (int boxIndex = 0; boxIndex < 5; ++boxIndex)
                {
                    if (line.m_isSymbolWin[boxIndex] == 1)
                    {
                        m_FrameBox.setHitBoxActive(m_LinePositionIndex[line.m_lineIndex, boxIndex], true);
                        m_ReelGroupCtrl.setReelDarkSymbol(m_LinePositionIndex[line.m_lineIndex, boxIndex], false);
                    }
                }

                yield return new WaitForSeconds(m_fShowLineTime * 2);
            }
            yield return new WaitForSeconds(m_fShowResultTime);
            // Timing example with 3 lines: the callback fires after 3 + 3 × 0.8 + 3 = 8.4 s.
            if (m_callback != null)
            {
                m_callback();
                m_callback = null;
            }
        }
    }

    /// <summary>
    /// Shows every win at once: all winning marks lit together, winning cells undimmed, and
    /// per-cell effects chosen by the face value at each cell. It then starts the blinking marks.
    /// </summary>
    public void showFinalAllResult(List<int> vecMainFace, List<iG01_WinLine> vecWinLine)
    {
        int len = vecWinLine.Count;

        m_ReelGroupCtrl.setReelAllDarkSymbol();
        HideBoxAndLine();

        m_LineNumMark.showAllLineMarkDark();

        // Records which cells already got a hit effect, so a cell shared by several lines triggers
        // it only once.
        bool[] indexBox = new bool[15];
        for (int j = 0; j < 15; ++j)
        {
            indexBox[j] = false;
        }

        for (int i = 0; i < len; ++i)
        {
            iG01_WinLine line = vecWinLine[i];

            m_LineNumMark.showLineMarkLight(line.m_lineIndex);

            for (int boxIndex = 0; boxIndex < 5; ++boxIndex)
            {
                if (line.m_isSymbolWin[boxIndex] == 1)
                {
                    int index = m_LinePositionIndex[line.m_lineIndex, boxIndex];
                    m_ReelGroupCtrl.setReelDarkSymbol(index, false);
                    // vecMainFace is indexed by cell number, so it needs an entry for every cell
                    // the winning lines reach.
                    if (vecMainFace[index] == 10)//百搭
                    {
                        m_ReelGroupCtrl.setWildSymbolEftActive(index, true);
                    }
                    else if (vecMainFace[index] == 9)//超級百搭
                    {
                        // Face 9 is undimmed above but gets neither effect; face 10 gets the wild
                        // effect on every line that hits it, without the indexBox check.
                        continue;
                    }

                    else if (!indexBox[index])
                    {
                        indexBox[index] = true;
                        m_ReelGroupCtrl.setHitSymbolEftActive(index, true);
                    }

                }
            }
        }

        // The blink runs only while m_bLoopPlayResult is true; if no first pass has finished, it
        // ends at once and the marks stay lit as set above.
        m_coroutine = onshowFinalResultLineNumber(vecMainFace, vecWinLine);
        StartCoroutine(m_coroutine);
    }

    private IEnumerator onshowFinalResultLineNumber(List<int> vecMainFace, List<iG01_WinLine> vecWinLine)
    {
        int len = vecWinLine.Count;

        bool bLightFlag = true;
        // Alternates each second between all marks dark and the winning marks lit, starting lit,
        // until clear() stops it or the flag drops.
        while (m_bLoopPlayResult)
        {
            m_LineNumMark.showAllLineMarkDark();
            if (bLightFlag)
            {
                for (int i = 0; i < len; ++i)
                {
                    iG01_WinLine line = vecWinLine[i];

                    m_LineNumMark.showLineMarkLight(line.m_lineIndex);
                }
            }
            bLightFlag = !bLightFlag;
            yield return new WaitForSeconds(1);
        }
    }
}
