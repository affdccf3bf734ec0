/*
 * Drives a row of stage panels that each show one bonus level at a time, refilling the whole row
 * page by page. Each panel gets its level number and odds, and the current level is highlighted.
 * init clears the panels and forces the next goStage to fill a page.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dolphin_BonusStageAllHnd : MonoBehaviour {
    public List<Dolphin_BonusStageHnd>  m_vecStageHnd;
    private bool                        m_bInitValue;
    public void init() {
        int iLen = m_vecStageHnd.Count;
        for (int i = 0; i < iLen; ++i) {
            m_vecStageHnd[i].init();
        }
        m_bInitValue = false;
    }
    public void setInitValue( int gameLevel, List<int> levelOdds ) {
        m_bInitValue = true;
        int iStageLen = m_vecStageHnd.Count;
        // Rounds gameLevel down to a multiple of the panel count. Example: with 4 panels and
        // gameLevel 6, i runs from 4 to 7, the panels show numbers 5 to 8, and panel 2 (number 7)
        // is current. levelOdds needs at least iMaxG entries.
        int iEachG = (gameLevel / iStageLen) * iStageLen;
        int iMaxG = iStageLen + iEachG;
        for (int i = iEachG; i < iMaxG; ++i) {
            m_vecStageHnd[i % iStageLen].setInitValue(i+1, levelOdds[i], (i == gameLevel));
        }
    }
    public void goStage( int gameLevel, List<int> levelOdds ) {
        if (!m_bInitValue) {
            setInitValue(gameLevel, levelOdds);
        } else {
            var iStageLen = m_vecStageHnd.Count;
            // At a page boundary the whole row is refilled. Otherwise only the previous panel and
            // the new panel swap highlight, which assumes gameLevel rose by exactly one.
            if ((gameLevel % iStageLen) == 0) {
                setInitValue(gameLevel, levelOdds);
            } else {
                m_vecStageHnd[(gameLevel-1) % iStageLen].setIsNowStage(false);
                m_vecStageHnd[gameLevel % iStageLen].setIsNowStage(true);
            }
        }
    }
}
