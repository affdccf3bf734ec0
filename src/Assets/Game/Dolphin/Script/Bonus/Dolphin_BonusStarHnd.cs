/*
 * Animates a star that pops out of a chest symbol and then shows the odds for the next stage.
 * showStarJomp places the object on the symbol and starts a linear rise with a scale-up from zero.
 * The position tween's finish message then calls onSymbolJumpUp, which bounces the star down to
 * rest and starts a one-shot sprite sequence. The tween's next finish calls onSymbolShowOK, which
 * writes the odds, shows the next-stage group and runs the callback. callWhenFinished is rewritten
 * before each leg so one tween drives both, and m_V3 is a reused scratch vector.
 */
using UnityEngine;

public class Dolphin_BonusStarHnd : MonoBehaviour {
    public delegate void                dgCallback();
    public  iG_UISpriteAnimation        m_aniStar;
    public  UILabel                     m_txt;
    private UISprite                    m_sptStar;
    private TweenPosition               m_tweenP;
    private TweenScale                  m_tweenS;
    private GameObject                  m_goNextStage;  // 到下一個stage
    private Vector3                     m_V3            = new Vector3();
    private string                      m_szName        = "bonus_oceanStar_";   //名稱
    public dgCallback                   m_callback;
    private int                         m_odds;
    private void Awake() {
        m_sptStar = m_aniStar.GetComponent<UISprite>();
        m_tweenP = m_aniStar.GetComponent<TweenPosition>();
        m_tweenS = m_aniStar.GetComponent<TweenScale>();
        // The odds label's parent is the next-stage group; it is shown at the end and exposed
        // through bigNextStage.
        m_goNextStage = m_txt.transform.parent.gameObject;

        m_tweenP.eventReceiver = gameObject;
        // This is the default finish handler; showStarJomp replaces it with onSymbolJumpUp for the
        // first leg.
        m_tweenP.callWhenFinished = "onSymbolShowOK";
        m_tweenS.eventReceiver = gameObject;
    }
    public GameObject bigNextStage {
        get { return m_goNextStage; }
    }
    public void init() {
        gameObject.SetActive(false);
        m_aniStar.enabled = false;
        m_aniStar.Reset();
        m_tweenP.enabled = false;
        m_tweenP.ResetToBeginning();
        m_tweenS.enabled = false;
        m_tweenS.ResetToBeginning();
        m_goNextStage.SetActive(false);
    }
    public void showStarJomp(Transform tfChest, Transform tfSymbol, int odds, dgCallback callback=null) {
        m_callback = callback;
        m_odds = odds;
        // The star starts on frame 00 with its sprite animation off, so the rise shows a still
        // star.
        m_sptStar.spriteName = m_szName + "00";
        m_aniStar.enabled = false;

        m_V3.x = tfChest.localPosition.x + tfSymbol.localPosition.x;
        m_V3.y = tfChest.localPosition.y + tfSymbol.localPosition.y;
        m_V3.z = transform.localPosition.z;
        transform.localPosition = m_V3;
        transform.localScale = tfSymbol.localScale;

        if (!gameObject.activeInHierarchy) {
            gameObject.SetActive(true);
        }
        m_tweenP.ResetToBeginning();
        m_tweenP.method = UITweener.Method.Linear;
        m_tweenP.style = UITweener.Style.Once;
        m_tweenP.duration = 0.5f;
        m_tweenP.callWhenFinished = "onSymbolJumpUp";

        // Rise leg: y goes from -40 to 100 in 0.5 s while the scale grows from (0,0,1) to (1,1,1)
        // over the same time.
        m_V3.x = 0;
        m_V3.y = -40;
        m_V3.z = 0;
        m_tweenP.from = m_V3;

        m_V3.y = 100;
        m_tweenP.to = m_V3;

        m_tweenS.ResetToBeginning();
        m_tweenS.method = UITweener.Method.Linear;
        m_tweenS.style = UITweener.Style.Once;   
        m_tweenS.duration = m_tweenP.duration;

        m_V3.x = 0;
        m_V3.y = 0;
        m_V3.z = 1;
        m_tweenS.from = m_V3;

        m_V3.x = 1f;
        m_V3.y = 1f;
        m_tweenS.to = m_V3;
        
        m_tweenP.enabled = true;
        m_tweenS.enabled = true;
    }
    public void onSymbolJumpUp() {
        m_tweenP.method = UITweener.Method.BounceIn;
        m_tweenP.style = UITweener.Style.Once;   
        m_tweenP.duration = 0.5f;
        m_tweenP.callWhenFinished = "onSymbolShowOK";
        
        m_V3.x = 0;
        m_V3.y = 100;
        m_V3.z = 0;
        m_tweenP.from = m_V3;
        // Writing value places the star at y 100 at once, so the bounce leg starts where the rise
        // ended.
        m_tweenP.value = m_V3;

        m_tweenP.ResetToBeginning();
        m_V3.y = 30;    // 結束後停留在這邊!
        m_tweenP.to = m_V3;
        m_tweenP.enabled = true;

        m_aniStar.Reset();
        // The frames play once at 10 per second; their finish, onJumpOK, puts the sprite back on
        // frame 0.
        m_aniStar.framesPerSecond = 10;
        m_aniStar.namePrefix = m_szName;
        m_aniStar.loop = false;
        m_aniStar.callWhenFinished = onJumpOK;
        m_aniStar.enabled = true;
    }
    public void onJumpOK() {
        m_aniStar.ChangeSprite(0);
    }
    /// <summary>
    /// Runs as the position tween's finish message after the bounce leg.
    /// </summary>
    public void onSymbolShowOK() {
        m_txt.text = "x"+m_odds;
        m_goNextStage.SetActive(true);
        if (m_callback != null) {
            m_callback();
        }
    }
}
