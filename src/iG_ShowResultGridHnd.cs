/*
 * Highlights the winning cells of one line at a time. m_vecLineGrid, which subclasses build in
 * init, maps each line's cells to frame effects, symbol handlers and positions in mainFace. In a
 * result list, an entry equal to 1 marks a winning cell. clear stops every frame effect and hides
 * every symbol, and the show methods clear first unless bNotClear is true, which lets several
 * lines stay lit together.
 */
using UnityEngine;
using System.Collections.Generic;

public class iG_ShowResultGridHnd : MonoBehaviour {

	public List<ParticleAnimationEffect> m_vecEffectFrame;
	public List<iG_UIResultSymbolHnd> m_vecResultSymbol;

	[System.Serializable]
	public class lineGrid
	{
		/// <summary>
		/// Entry i is the position in mainFace of cell i. For example, with {0, 5, 10} and a win on
		/// cell 1, the symbol shown is mainFace[5].
		/// </summary>
		public List<int> m_vecMainFaceIndex;
		public List<ParticleAnimationEffect> m_vecFrame;
		public List<iG_UIResultSymbolHnd> m_vecSymbol;
	}
	protected List<lineGrid> m_vecLineGrid;

	/// <summary>
	/// Subclasses that override this should call the base version, because init is only run from
	/// here.
	/// </summary>
	protected virtual void Awake()
	{
		if (m_vecEffectFrame.Count == 0) {
			Debug.LogError("請先依照順序設定所有的frame進陣列(順序跟server設定的mainFace順序一樣)");
		}

		if (m_vecResultSymbol.Count == 0) {
			Debug.LogError("請先依照順序設定所有報獎Symbol進陣列(順序跟server設定的mainFace順序一樣)");
		}

		init ();
	}

	// Use this for initialization
	protected virtual void Start () 
	{
		enabled = false;
	}

	// 初始化會放到這裡
	protected virtual void init() {
	}

	// 清除報獎
	public void clear()
	{
		// The loop runs by frame count and uses the same index into the symbol list, so both lists
		// must have matching lengths and order.
		int num = m_vecEffectFrame.Count;
		for (int i=0; i<num; i++) 
		{
			m_vecEffectFrame[i].Stop();
			m_vecResultSymbol[i].unShow();
		}
	}

	// 顯示一條Line的報獎
	public void showLineGrid(int lineIndex, List<byte> vecResult, List<int> mainFace, bool playAnim = false, bool bNotClear = false)
	{
		// vecResult must have at least as many entries as the line has frames.
		lineGrid thisLine = m_vecLineGrid[lineIndex];

		List<ParticleAnimationEffect> vecEff = thisLine.m_vecFrame;
		List<iG_UIResultSymbolHnd> vecSymbol = thisLine.m_vecSymbol;
		if (bNotClear == false) 
		{
			clear();
		}

		int gridNums = vecEff.Count;
		for (int i=0; i<gridNums; i++) 
		{
			if (vecResult[i] == 1)
			{
				// Stopping before playing restarts an effect that is already running.
				vecEff[i].Stop();
				vecEff[i].Play();

				vecSymbol[i].show(mainFace[thisLine.m_vecMainFaceIndex[i]], playAnim, false, null);
			}
		}
	}

	// 顯示一條Line的frame報獎
	public void showLineFrame(int lineIndex, List<int> vecResult, bool bNotClear = false)
	{
		List<ParticleAnimationEffect> vecEff = m_vecLineGrid[lineIndex].m_vecFrame;

		if (bNotClear == false) 
		{
			clear();
		}
		
		int gridNums = vecEff.Count;
		for (int i=0; i<gridNums; i++) 
		{
			if (vecResult[i] == 1)
			{
				vecEff[i].Stop();
				vecEff[i].Play();
			}
		}
	}

	// 顯示一條Line的symbol報獎
	public void showLineResultSymbol(int lineIndex, List<int> vecResult, List<int> mainFace, bool playAnim = false, bool bNotClear = false)
	{
		lineGrid thisLine = m_vecLineGrid[lineIndex];
		
		List<iG_UIResultSymbolHnd> vecSymbol = thisLine.m_vecSymbol;		
		if (bNotClear == false) 
		{
			clear();
		}

		int gridNums = vecSymbol.Count;
		for (int i=0; i<gridNums; i++) 
		{
			if (vecResult[i] == 1)
			{
				vecSymbol[i].show(mainFace[thisLine.m_vecMainFaceIndex[i]], playAnim, false, null);
			}
		}
	}
}
