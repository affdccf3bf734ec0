/*
 * One stage panel that stores its number and odds and switches between two looks. When current, it
 * shows the now-title sprite and the m_fontR label, and its background and star animations run.
 * When not current, it shows the plain title and the m_fontW label, and both animations are
 * stopped and reset.
 */
using UnityEngine;

public class Dolphin_BonusStageHnd : MonoBehaviour {
    public iG_UISpriteAnimation m_aniBg;
    public UISprite             m_sptStageTitle;
    public UILabel              m_txtOdds;
    public iG_UISpriteAnimation m_aniStar;
    public UIFont               m_fontW;
    public UIFont               m_fontR;
    private     int             m_iStageNum;
    private     int             m_iOdds;
    private     string          m_szStgTitleName    = "stage";
    private     string          m_szStgTitleNowName = "stageNow";
    public void init() {
        m_aniBg.enabled = false;
        m_aniBg.Reset();
        m_aniStar.enabled = false;
        m_aniStar.Reset();
    }
    public void setInitValue( int stageNum, int odds, bool isNowStage ) {
        m_iStageNum = stageNum;
        m_iOdds = odds;
        m_txtOdds.text = "x" + odds.ToString();
        setIsNowStage(isNowStage);
    }
    public void setIsNowStage( bool isNowStage ) {
        // The sprite name is a prefix plus a two-digit number: stage 3 gives stageNow03 when
        // current and stage03 otherwise.
        m_sptStageTitle.spriteName = (isNowStage == true) ? m_szStgTitleNowName + m_iStageNum.ToString("d2") : m_szStgTitleName + m_iStageNum.ToString("d2");
        m_txtOdds.font = (isNowStage == true) ? m_fontR : m_fontW;
        m_aniBg.enabled = isNowStage;
        m_aniStar.enabled = isNowStage;
        // The animations are reset only when the panel stops being current.
        if (isNowStage == false) {
            m_aniBg.Reset();
            m_aniStar.Reset();
        }
    }
}
