/*
 * Shows a multiplier, "x" followed by the number, in one of two panels, a big one or a normal one,
 * and replays that panel's scale tween from its start each time. Showing one panel hides the
 * other, and both panels start hidden. A negative number is ignored and leaves the display as it
 * was.
 */
using UnityEngine;
using FSMGame;

public class TKBonusBigOdds : MonoBehaviour {
	public GameObject goBigScale;
	public GameObject goNormalScale;
	public TweenScale twScaleForBig;
	public TweenScale twScaleForNormal;
	
	public UILabel m_Label_BigOdds_Script;
    public UILabel m_Label_NormalOdds_Script;
	
	void Awake(){
	}
	
	void Start () {
		HideAllOdds();
	}
	
	void Update () {
	}
	
	public void setBonusBigOddsActive(bool bFlag) {
		goBigScale.SetActive(bFlag);
	}
	
	public void setBonusBigOddsNum(int nNum) {
		if(nNum<0) {
			return;
		}
		m_Label_BigOdds_Script.text = "x" + nNum.ToString();
		// The tween is reset before PlayForward so that a repeated call restarts the scale-in
		// instead of staying at the tween's end.
		twScaleForBig.ResetToBeginning();
		twScaleForBig.PlayForward();
		setBonusBigOddsActive(true);
		setBonusNormalOddsActive(false);
	}
	
	public void setBonusNormalOddsActive(bool bFlag) {
		goNormalScale.SetActive(bFlag);
	}
	
	public void setBonusNormalOddsNum(int nNum) {
		if(nNum<0) {
			return;
		}
		m_Label_NormalOdds_Script.text = "x" + nNum.ToString();
		twScaleForNormal.ResetToBeginning();
		twScaleForNormal.PlayForward();
		setBonusBigOddsActive(false);
		setBonusNormalOddsActive(true);
	}
	
	public void HideAllOdds() {
		setBonusBigOddsActive(false);
		setBonusNormalOddsActive(false);
	}
}
