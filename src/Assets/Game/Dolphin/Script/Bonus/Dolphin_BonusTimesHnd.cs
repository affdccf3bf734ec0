/*
 * Flashes one marker by cycling its sprite through m_vecAniName on a repeating invoke, one name
 * every m_playPreTime seconds. After the requested number of full cycles it clears itself and
 * deactivates the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dolphin_BonusTimesHnd : MonoBehaviour {
    public float            m_playPreTime = 0.5f;
    public List<string>     m_vecAniName;
    private UISprite        m_spt;
    private int             m_iIndex;
    private int             m_iLen;
    private int             m_iPlayTimes;
    private int             m_iCount;
    private bool            m_bPlaying;

    private void Awake() {
        m_spt = gameObject.GetComponent<UISprite>();
        m_iLen = m_vecAniName.Count;
        m_iIndex = 0;
        m_iPlayTimes = 0;
        m_iCount = 0;
        // A zero interval in the inspector is replaced by 0.5 seconds so the repeat has a positive
        // period.
        if (m_playPreTime == 0) {
            m_playPreTime = 0.5f;
        }
    }
    public void Clear() {
        if (m_bPlaying) {
            CancelInvoke("onShowAni");
        }
        m_iIndex = 0;
        m_spt.spriteName = m_vecAniName[0];
        m_iPlayTimes = 0;
        m_iCount = 0;
    }
    public void playEffect( int times ) {
        m_iPlayTimes = times;
        m_bPlaying = true;
        CancelInvoke("onShowAni");
        InvokeRepeating("onShowAni", 0f, m_playPreTime );
    }
    private void onShowAni() {
        // Trace with 3 names and times 1: ticks show names 0, 1 and 2; the fourth tick wraps, the
        // count becomes 1, it shows name 0, then it clears and hides. With times 0 the first tick
        // shows name 0 and stops.
        if (m_iIndex >= m_iLen) {
            m_iCount++;
            m_iIndex = 0;
        }
        m_spt.spriteName = m_vecAniName[m_iIndex];
        if (m_iCount == m_iPlayTimes) {
            // Clear puts the index and sprite back on the first name before hiding, so the next
            // playEffect starts from the beginning.
            Clear();
            gameObject.SetActive(false);
            return;
        }
        m_iIndex++;
    }
}
