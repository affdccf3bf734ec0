/*
 * Shows the remaining bonus tries as a row of markers. setInitShow activates the first `times`
 * markers. setTimesDecrease re-activates the marker at zero-based index `times` and flashes it for
 * m_iFlashTimes cycles, after which that marker hides itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dolphin_BonusTimesAllHnd : MonoBehaviour {
    public List<Dolphin_BonusTimesHnd>      m_vecTimesHnd;
    public int                              m_iFlashTimes;
    public void setInitShow( int times ) {
        int iLen = m_vecTimesHnd.Count-1;
        for (int i = 0; i <= iLen; ++i) {
            m_vecTimesHnd[i].gameObject.SetActive(i < times);
        }
    }
    public void setTimesDecrease( int times ) {
        var timesHnd = m_vecTimesHnd[times];
        if (!timesHnd.gameObject.activeInHierarchy) {
            timesHnd.gameObject.SetActive(true);
        }
        timesHnd.playEffect(m_iFlashTimes);
    }
}
