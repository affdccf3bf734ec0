/*
 * Plays the win-line presentation in two coroutine phases. showLineResult lights each winning line
 * in turn, then sets m_bLoopPlayResult. Only after that can showLoopResult start, which repeatedly
 * shows all winning cells together. m_coroutine holds whichever phase was started last. clear
 * resets the flag, which ends the loop phase.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dolphin_ShowResultMgr : MonoBehaviour
{
    public float			    m_fShowLineTime = 0.6f;
    public float			    m_fShowResultTime = 3.0f;
	public iG_ShowLineHnd       m_showLineHnd;
	public iG_ShowResultGridHnd m_showResultGridHnd;

	private System.Collections.IEnumerator m_coroutine;

	private bool							m_bLoopPlayResult;

	public delegate void cbFunc();
	public delegate void cbPerLine(int index);

	public cbPerLine						m_showLineCb;
	public cbFunc							m_showLineFinishCb;
	private cbFunc							m_callback;

	void Awake()
	{
		if (m_showLineHnd == null)
		{
			UnityEngine.Debug.LogError("請將控制連線顯示的iG_ShowLineHnd拖進來");
		}

		if (m_showResultGridHnd == null)
		{
			UnityEngine.Debug.LogError("請將控制Grid顯示的iG_ShowResultGridHnd拖進來");
		}
	}

	// Use this for initialization
	void Start()
	{
		enabled = false;
	}

	public void clear()
	{
		m_showLineHnd.clear();
		m_showResultGridHnd.clear();
		m_bLoopPlayResult = false;

		// The stored enumerator is passed, so only the coroutine started from it is stopped.
		if (m_coroutine != null)
		{
			StopCoroutine(m_coroutine);
		}
	}

	public void showLineResult(List<int> vecMainFace, List<iG01_WinLine> vecWinLine, cbFunc cbShowLine = null, cbPerLine cbShowPerLine = null)
	{
		m_showLineFinishCb = cbShowLine;
		m_showLineCb       = cbShowPerLine;

		if (m_coroutine != null)
		{
			StopCoroutine(m_coroutine);
		}
		m_coroutine = onShowLineResult(vecMainFace, vecWinLine);
        StartCoroutine(m_coroutine);
    }

	public void showLoopResult(List<int> vecMainFace, List<iG01_WinLine> vecWinLine, cbFunc callback = null)
	{
		// m_bLoopPlayResult becomes true only at the end of onShowLineResult. Calling this earlier
		// logs an error and returns.
		if (!m_bLoopPlayResult)
		{
			UnityEngine.Debug.LogError("請先執行showLineResult完成後再呼叫我喔!!");
			return;
		}

		m_callback = callback;

		m_coroutine = onShowLoopResult(vecMainFace, vecWinLine);
		StartCoroutine(m_coroutine);
	}
    
	private System.Collections.IEnumerator onShowLineResult(List<int> vecMainFace, List<iG01_WinLine> vecWinLine)
	{
		int len = vecWinLine.Count;

		for (int i = 0; i < len; ++i)
		{
			// The previous line is turned off before the next is shown, so one line is lit at a
			// time. For example, with three lines: 0 on, then 0 off and 1 on, then 1 off and 2 on.
			if (i > 0)
			{
				m_showLineHnd.ShowLine(vecWinLine[i - 1].m_lineIndex, false);
			}

			iG01_WinLine line = vecWinLine[i];

			m_showLineHnd.ShowLine(line.m_lineIndex, true);
            m_showResultGridHnd.showLineGrid(line.m_lineIndex, line.m_isSymbolWin, vecMainFace, false, false);
            if (m_showLineCb != null) { m_showLineCb(i); }
			// Each line stays up for m_fShowLineTime seconds, so three lines at the default 0.6
			// take about 1.8 seconds.
			yield return new WaitForSeconds(m_fShowLineTime);
		}

		// With an empty list the loop is skipped and this runs at once, still enabling the loop
		// phase and firing the finish callback.
		m_showLineHnd.clear();
        m_bLoopPlayResult = true;

        if (m_showLineFinishCb != null)
        {
            m_showLineFinishCb();
        }
	}
    
    private System.Collections.IEnumerator onShowLoopResult(List<int> vecMainFace, List<iG01_WinLine> vecWinLine)
	{
		int len = vecWinLine.Count;

		// The flag is checked only after each wait, so clear ends the loop at the next pass.
		while (m_bLoopPlayResult)
		{
			for (int i = 0; i < len; ++i)
			{
				iG01_WinLine line = vecWinLine[i];
				
                m_showResultGridHnd.showLineGrid(line.m_lineIndex, line.m_isSymbolWin, vecMainFace, true, true);
			}

			yield return new WaitForSeconds(m_fShowResultTime);

			// The callback fires once, after the first pass of m_fShowResultTime seconds. It is
			// then cleared, so later passes do not repeat it.
			if (m_callback != null)
			{
				m_callback();
				m_callback = null;
			}
		}
	}
}
