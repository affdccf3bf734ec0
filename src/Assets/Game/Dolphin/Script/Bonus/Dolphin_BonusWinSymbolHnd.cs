/*
 * One win-symbol entry that shows an icon and an odds label. playEffect loops the icon's sprite
 * frames for its symbol ID and swaps the label between two bitmap fonts every half second. Clear
 * or stopEffect stops both and puts the label back on m_fontW.
 */
using UnityEngine;

public class Dolphin_BonusWinSymbolHnd : MonoBehaviour {
    public UILabel          m_txt;
    public iG_UISpriteAnimation     m_aniSymbol;
    public UIFont           m_fontW;
    public UIFont           m_fontR;
    private UISprite        m_sptSymbol;
    private int             m_iSymbolID;
    private bool            m_bPlaying;
    private string          m_szSymbolName = "bonus_icon";
    private void Awake() {
        m_sptSymbol = m_aniSymbol.GetComponent<UISprite>();
    }
    public bool isPlaying {
        get { return m_bPlaying; }
    }
    public void setInitValue( int odds, int symbolID ) {
        m_aniSymbol.enabled = false;
        m_iSymbolID = symbolID;
        m_txt.bitmapFont = m_fontW;
        m_txt.text = "x" + odds;
        // This is the still icon; symbol 2 gives bonus_icon2_00, and playEffect then animates the
        // frames prefixed bonus_icon2_.
        m_sptSymbol.spriteName = m_szSymbolName + symbolID + "_00";
    }

    public void Clear() {
        // Acts only while an effect is playing, so calling it on an idle entry changes nothing.
        if (m_bPlaying) {
            CancelInvoke("onWordEffect");
            m_aniSymbol.enabled = false;
            m_aniSymbol.Reset();    // 恢復原狀
            m_txt.bitmapFont = m_fontW;
            m_bPlaying = false;
        }

    }

    public void playEffect() {
        m_bPlaying = true;
        m_aniSymbol.Reset();
        m_aniSymbol.namePrefix = m_szSymbolName + m_iSymbolID +"_";    // 依照 symbol
        m_aniSymbol.loop = true;
        m_aniSymbol.enabled = true;

        // 顯示字
        CancelInvoke("onWordEffect");
        InvokeRepeating("onWordEffect", 0f, 0.5f);
    }

    public void stopEffect() {
        Clear();
    }

    private void onWordEffect() {
        // Toggle: m_fontR becomes m_fontW and any other font becomes m_fontR, so the first tick
        // after setInitValue switches the label to m_fontR.
        m_txt.bitmapFont = (m_txt.bitmapFont == m_fontR) ? m_fontW : m_fontR;
    }

}
