/*
 * Passes calls on to the win-symbol entries. setInitValue activates each entry and gives it
 * vecOdds[i] with symbol ID i+1. showEffect stops every entry before playing one, so at most one
 * entry animates at a time through this class.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dolphin_BonusWinSymbolAllHnd : MonoBehaviour {
    public List<Dolphin_BonusWinSymbolHnd>  m_vecSymbolHnd;
    public void setInitValue( List<int> vecOdds ) {
        int iLen = m_vecSymbolHnd.Count;
        for (int i = 0; i < iLen; ++i) {
            var hnd = m_vecSymbolHnd[i];
            if (!hnd.gameObject.activeInHierarchy) {
                hnd.gameObject.SetActive(true);
            }
            // vecOdds needs at least as many entries as there are handlers.
            m_vecSymbolHnd[i].setInitValue(vecOdds[i], i+1);
        }
    }
    public void showEffect( int symbolID ) {
        stopEffect();
        // symbolID is 1-based to match the i+1 IDs given above: ID 1 plays the first entry.
        m_vecSymbolHnd[symbolID-1].playEffect();
    }
    public void stopEffect() {
        int iLen = m_vecSymbolHnd.Count;
        for (int i = 0; i < iLen; ++i) {
            m_vecSymbolHnd[i].stopEffect();
        }
    }
    public void Clear() {
        int iLen = m_vecSymbolHnd.Count;
        for (int i = 0; i < iLen; ++i) {
            m_vecSymbolHnd[i].Clear();
        }
    }
}
