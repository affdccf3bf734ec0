/*
 * Fills the bonus screen's lower bar from the shared total bet. It shows the bet and the total
 * bet, locks both bet buttons, and snaps the win counter to zero with m_iRollingTime set as its
 * rolling time.
 */
using UnityEngine;

public class Dolphin_BonusLowerPartHnd : MonoBehaviour {
    public UILabel          m_txtBet;
    public UIButton         m_btnBetI;
    public UIButton         m_btnBetD;
    public UILabel          m_txtTotalBet;
    public IG_NumberAnimation    m_numaniWin;
    public float            m_iRollingTime = 2f;
    private void Awake() {
    }
    private void Start() {
        enabled = false;
    }
    public void init() {
        // Integer division: a total bet of 450 shows 45, and 100 shows 11, with the remainder
        // dropped.
        m_txtBet.text = (Dolphin_GameData.m_iTotalBet / 9).ToString();
        m_btnBetI.isEnabled = false;
        m_btnBetD.isEnabled = false;
        m_txtTotalBet.text = Dolphin_GameData.m_iTotalBet.ToString();
        m_numaniWin.SetTargetNumberNow(0);
        m_numaniWin.SetRollingTime(m_iRollingTime);
    }
}
