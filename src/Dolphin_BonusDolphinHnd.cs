/*
 * Plays the bonus dolphin's animations: a looping swim sprite sequence, a one-shot happy sequence
 * that returns to swimming, and alpha fades for dying (1 to 0 over 2 s) and reviving (0 to 1 over
 * 1 s). Each action stores one callback in dgCallback, replacing the previous one, and calls it
 * when the animation or tween ends.
 */
using UnityEngine;

public class Dolphin_BonusDolphinHnd : MonoBehaviour {
	public delegate void dgEventHnd();
	public dgEventHnd dgCallback;

	private UIWidget m_widget;
	private iG_UISpriteAnimation m_sptAni;
	private TweenAlpha m_tweenAlpha;

	private string m_szNameSwin = "bonus_dolphin_swin_";
	private string m_szNameHappy = "bonus_dolphin_happy_";

	// Use this for initialization
	private void Awake()
	{
		m_widget = gameObject.GetComponent<UIWidget>();
		m_sptAni = gameObject.GetComponent<iG_UISpriteAnimation>();
		m_tweenAlpha = gameObject.GetComponent<TweenAlpha>();
	}

	void Start () {
		m_tweenAlpha.enabled = false;
		// Makes the tween's callWhenFinished name "onTweenAlphaOK" resolve to this component's
		// method.
		m_tweenAlpha.eventReceiver = gameObject;
		m_widget.alpha = 1f;
	}

	public void doSwin()
	{
		m_sptAni.ResetToBeginning();
		m_sptAni.namePrefix = m_szNameSwin;
		m_sptAni.loop = true;
		m_sptAni.callWhenFinished = null;

		if( !m_sptAni.enabled )
		{
			m_sptAni.enabled = true;
		}
	}

	public void doHappy( dgEventHnd callback = null )
	{
		dgCallback = callback;
		// Disabling before the reset restarts the happy animation from its first frame, even if it
		// was already playing.
		m_sptAni.enabled = false;
		m_sptAni.ResetToBeginning();
		m_sptAni.namePrefix = m_szNameHappy;
		m_sptAni.loop = false;
		m_sptAni.callWhenFinished = onHappyEnd;
		m_sptAni.enabled = true;

		Dolphin_BonusSoundMgr.Instance.Play(15);
	}

	public void doDie( dgEventHnd callback = null )
	{
		dgCallback = callback;
		m_tweenAlpha.value 			 = 1f;
		m_tweenAlpha.from 			 = 1f;
		m_tweenAlpha.ResetToBeginning();
		m_tweenAlpha.to 			 = 0f;
		m_tweenAlpha.duration 		 = 2f;
		m_tweenAlpha.callWhenFinished = "onTweenAlphaOK";	
		m_tweenAlpha.enabled = true;
	}

	public void doRelive( dgEventHnd callback = null )
	{
		dgCallback = callback;

		m_tweenAlpha.value 			 = 0f;
		m_tweenAlpha.from 			 = 0f;
		m_tweenAlpha.ResetToBeginning();
		m_tweenAlpha.to 			 = 1f;
		m_tweenAlpha.duration 		 = 1f;
		m_tweenAlpha.callWhenFinished = "onTweenAlphaOK";	
		m_tweenAlpha.enabled = true;
	}

	public void onHappyEnd()
	{
		// Swimming resumes before the callback runs, so the controller continues with the dolphin
		// back in its idle loop.
		doSwin();

		if( dgCallback != null ) dgCallback();
	}

	public void onTweenAlphaOK()
	{
		if( dgCallback != null ) dgCallback();
	}
}
