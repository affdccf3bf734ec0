/*
 * Builds the nine pay lines of a 15-cell result grid, each one a list of five cell indices. Each
 * line is bound to the frame effect and result symbol found at those same indices, so showing a
 * line can light exactly its cells.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dolphin_ShowResultGridHnd : iG_ShowResultGridHnd
{
	protected override void init()
	{
		List<List<int>> iLines = new List<List<int>>();
		// Entry j of every line falls in 3j to 3j+2, so each line takes one cell from each
		// consecutive group of three indices.
		iLines.Add(new List<int>() { 1, 4, 7, 10, 13 });
		iLines.Add(new List<int>() { 0, 3, 6, 9, 12 });
		iLines.Add(new List<int>() { 2, 5, 8, 11, 14 });
		iLines.Add(new List<int>() { 0, 4, 8, 10, 12 });
		iLines.Add(new List<int>() { 2, 4, 6, 10, 14 });
		iLines.Add(new List<int>() { 0, 3, 7, 11, 14 });
		iLines.Add(new List<int>() { 2, 5, 7, 9, 12 });
		iLines.Add(new List<int>() { 1, 5, 7, 9, 13 });
		iLines.Add(new List<int>() { 1, 3, 7, 11, 13 });

		m_vecLineGrid = new List<lineGrid>();

		// These counts must match iLines, which has nine rows of five entries each.
		int LINE_COUNT = 9;
		int SYMBOL_COUNT = 5;
		int iIndex;


		for (int i = 0; i < LINE_COUNT; ++i)
		{
			lineGrid line = new lineGrid();
			line.m_vecMainFaceIndex = new List<int>();
			line.m_vecFrame = new List<ParticleAnimationEffect>();
			line.m_vecSymbol = new List<iG_UIResultSymbolHnd>();

			for (int j = 0; j < SYMBOL_COUNT; ++j)
			{
				// The largest index used is 14, so m_vecEffectFrame and m_vecResultSymbol each
				// need at least 15 entries before init runs.
				iIndex = iLines[i][j];
				line.m_vecMainFaceIndex.Add(iIndex);
				line.m_vecFrame.Add(m_vecEffectFrame[iIndex]);
				line.m_vecSymbol.Add(m_vecResultSymbol[iIndex]);
			}

			m_vecLineGrid.Add(line);
		}
	}
}
