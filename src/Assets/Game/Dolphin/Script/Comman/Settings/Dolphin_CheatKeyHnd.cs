/*
 * Fills a debug cheat panel with buttons, each carrying one numeric code as its decimal string. In
 * a release build, Awake hides the panel. Start registers onCheatBtn as the click callback and
 * adds the buttons, then disables the component. A click parses the code back to an int and passes
 * it to Dolphin_Join_Send.Instance.Send_CheatReq.
 */
using UnityEngine;

public class Dolphin_CheatKeyHnd : MonoBehaviour {
    /// <summary>
    /// These are the numeric codes the buttons carry; the panel stores them as strings, and
    /// onCheatBtn turns them back into these ints.
    /// </summary>
    public const int SLOTTYPE_MAINGAME  = 0;
    public const int SLOTTYPE_PARTY_A   = 7;
    public const int SLOTTYPE_PARTY_B = 8;
    public const int SLOTTYPE_PARTY_C = 9;
    public const int SLOTTYPE_PARTY_D = 10;
    public const int SLOTTYPE_PARTY_E = 11;
    public const int SLOTTYPE_PARTY_F = 12;
    public const int SLOTTYPE_PARTY_G = 13;
    public const int SLOTTYPE_BONUSGAME = 14;
    public const int SLOTTYPE_BONUSGAME1 = 15;
    public const int SLOTTYPE_BONUSGAME2 = 16;
    public const int SLOTTYPE_BONUSGAME3 = 17;

    public const int SLOTTYPE_ODDx1     = 18;
    public const int SLOTTYPE_ODDx3     = 19;
    public const int SLOTTYPE_ODDx5     = 20;
    public const int SLOTTYPE_ODDx10    = 21;
    public const int SLOTTYPE_ODDx20    = 22;
    public const int SLOTTYPE_ODDx30    = 23;
    public const int SLOTTYPE_ODDx40    = 24;
    public const int SLOTTYPE_ODDx50    = 25;

    public const int SLOTTYPE_ALLSAMEWIN = 101;
    public const int SLOTTYPE_BONUSFORCEPASS = 102;

    public IG_CheatPanel    m_cheatPanel;
    private void Awake() {
        
        if (m_cheatPanel == null) {
            Debug.LogWarning("請把IG_CheatPanel拉進來喔!");
        }
        if (lannelio.VersionEx.IS_RELEASE_VERSION) {
            m_cheatPanel.gameObject.SetActive(false);
            return;
        }
    }
    private void Start() {
        _init();
        // Disabling only stops Unity's per-frame calls; onCheatBtn still runs whenever the panel
        // invokes it.
        enabled = false;
    }
    private void _init() {
        m_cheatPanel.SetCheatItemBtnClickedCB(onCheatBtn);
        m_cheatPanel.AddItem("MainGame", SLOTTYPE_MAINGAME.ToString());
        m_cheatPanel.AddItem("Fever-7", SLOTTYPE_PARTY_A.ToString());
        m_cheatPanel.AddItem("Fever-5", SLOTTYPE_PARTY_C.ToString());
        m_cheatPanel.AddItem("Fever-3", SLOTTYPE_PARTY_E.ToString());
        m_cheatPanel.AddItem("Fever-1", SLOTTYPE_PARTY_G.ToString());
        m_cheatPanel.AddItem("Bonus 1p", SLOTTYPE_BONUSGAME1.ToString());
        m_cheatPanel.AddItem("Bonus 2p", SLOTTYPE_BONUSGAME2.ToString());
        m_cheatPanel.AddItem("Bonus 3p", SLOTTYPE_BONUSGAME3.ToString());
        m_cheatPanel.AddItem("oddsx10", SLOTTYPE_ODDx10.ToString());
        m_cheatPanel.AddItem("oddsx30", SLOTTYPE_ODDx30.ToString());
        m_cheatPanel.AddItem("oddsx50", SLOTTYPE_ODDx50.ToString());
        m_cheatPanel.AddItem("AllSameWin", SLOTTYPE_ALLSAMEWIN.ToString());
        m_cheatPanel.AddItem("BonusPass", SLOTTYPE_BONUSFORCEPASS.ToString());
    }
    public void onCheatBtn( string szCbKey ) {
        // int.Parse succeeds because every key added in _init is an int's ToString; any other
        // string would throw a FormatException.
        Dolphin_Join_Send.Instance.Send_CheatReq( int.Parse(szCbKey) );
    }
}
