/*
 * Plays a bonus treasure-chest reveal. OpenChest stores the symbol and odds, picks the chest
 * sprite set and starts the frame animation. When the animation finishes it calls onChestOpenOK,
 * which fires the open callback and then branches: symbol 0 goes to the shark handler, symbol 6
 * goes to the star handler, and any other symbol's sprite is tweened upward while growing, then
 * bounced back down. Each path passes onSymbolShowOK as its completion, which plays a sound, waits
 * 1.5 seconds, hides the symbol and fires the symbol callback. Init returns everything to the
 * closed state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Dolphin_BonusChestHnd : MonoBehaviour 
{
	public iG_UISpriteAnimation m_aniChest;
	public UISprite m_sptSymbol;
	public UILabel m_txt;
	public ParticleSystem m_psStar;

	public Dolphin_BonusSharkHnd m_sharkHnd;
	public Dolphin_BonusStarHnd m_starHnd;

	public string m_szChest_a;
	public string m_szChest_b;

	public delegate void dgCallback();
	public dgCallback m_cbOpen;
	public dgCallback m_cbSymbol;

	UISprite m_sptChest;
	Dolphin_BonusChestBtn m_btnChest;
	Dolphin_UIButtonDelegate m_btnDgChest;
	TweenPosition  m_tweenSymbol;
	TweenScale m_tweenSymbolScale;

	Transform m_tfSymbol;
	Dolphin_BonusSoundMgr m_sndMgr;

	int m_iBonusSymbol;
	int m_iBonusOdds;

	string m_szBonusSymbol = "bonusSymbol_";

	Vector3 m_V3 = new Vector3();

	void Awake()
	{
		m_sptChest = m_aniChest.GetComponent<UISprite>();
		m_btnChest = m_aniChest.GetComponent<Dolphin_BonusChestBtn>();
		m_btnDgChest = m_aniChest.GetComponent<Dolphin_UIButtonDelegate>();
		m_tweenSymbol = m_sptSymbol.GetComponent<TweenPosition>();
		m_tweenSymbolScale = m_sptSymbol.GetComponent<TweenScale>();

		m_tfSymbol = m_sptSymbol.transform.parent;
		
		// A non-looping 5 fps animation that calls onChestOpenOK directly when its last frame is
		// shown.
		m_aniChest.framesPerSecond = 5;
		m_aniChest.namePrefix = m_szChest_a;
		m_aniChest.loop = false;
		m_aniChest.callWhenFinished = onChestOpenOK;

		// The tween calls the named method on this object by string, and onChestOpenOK later
		// changes that name to onSymbolJumpUp.
		m_tweenSymbol.eventReceiver = gameObject;
		m_tweenSymbol.callWhenFinished = "onSymbolShowOK";

		m_tweenSymbolScale.eventReceiver = gameObject;
	}

	void Start () 
	{
		m_sndMgr = Dolphin_BonusSoundMgr.Instance;

		Init ();
	}

	// 버튼 접근용 Getter
	public Dolphin_BonusChestBtn btnChest { get { return m_btnChest; } }
	public Dolphin_UIButtonDelegate btnDgChest { get { return m_btnDgChest; } }

	// 시작 초기화
	public void Init()
	{
		m_aniChest.Reset ();
		// Frame "01" of prefix a is the closed chest, and the animation stays disabled until
		// OpenChest enables it.
		m_sptChest.spriteName = m_szChest_a + "01";
		m_aniChest.enabled = false;
		m_sptSymbol.gameObject.SetActive (false);

		m_tweenSymbol.ResetToBeginning ();
		m_tweenSymbol.enabled = false;
		m_tweenSymbolScale.ResetToBeginning ();
		m_tweenSymbolScale.enabled = false;
		m_txt.text = string.Empty;

		m_psStar.Stop ();

		// SHARK
		if (!m_sharkHnd.gameObject.activeInHierarchy)
		{
			m_sharkHnd.gameObject.SetActive (true);
		}
		m_sharkHnd.init ();

		// STAR
		if (!m_starHnd.gameObject.activeInHierarchy)
		{
			m_starHnd.gameObject.SetActive (true);
		}
		m_starHnd.init ();
	}
	
	public void Clear()
	{
		Init ();
	}

	// Open
	public void OpenChest(int bonusSymbol, int bonusOdds, dgCallback cbOpenOK=null, dgCallback cbSymbolOK=null)
	{
		m_cbOpen = cbOpenOK;
		m_cbSymbol = cbSymbolOK;
		// 일단 값 저장
		m_iBonusSymbol = bonusSymbol;
		m_iBonusOdds = bonusOdds;
		// 심볼별로 다른 이미지 사용
		m_aniChest.namePrefix = bonusSymbol!=0 ? m_szChest_a : m_szChest_b;
		m_aniChest.enabled = true;
	}

	// 박스 오픈 완료
	public void onChestOpenOK()
	{
		if (m_cbOpen != null)
		{
			m_cbOpen();
		}
		switch (m_iBonusSymbol)
		{
		case 0:
			m_sharkHnd.showSharkTurn (transform, m_tfSymbol, onSymbolShowOK);
			break;
		case 6:
			m_starHnd.showStarJomp (transform, m_tfSymbol, m_iBonusOdds, onSymbolShowOK);
			m_psStar.Play();
			break;
		default:
			// For example, symbol 3 shows the sprite "bonusSymbol_3".
			m_sptSymbol.spriteName = m_szBonusSymbol + m_iBonusSymbol;
			m_sptSymbol.gameObject.SetActive (true);
			// 연출
			// 점프업
			m_tweenSymbol.ResetToBeginning();
			m_tweenSymbol.method = UITweener.Method.Linear;
			m_tweenSymbol.style = UITweener.Style.Once;
			m_tweenSymbol.duration = 0.5f;
			m_tweenSymbol.callWhenFinished = "onSymbolJumpUp";
			// m_V3 is reused as scratch space, which works because Vector3 is a struct and from/to
			// keep the value as it was when assigned.
			m_V3.x = 0; m_V3.y = -40; m_V3.z = 0;
			m_tweenSymbol.from = m_V3;
			m_V3.x = 0; m_V3.y = 100; m_V3.z = 0;
			m_tweenSymbol.to = m_V3;
			// 확대 - 시간동안 커지기
			m_tweenSymbolScale.ResetToBeginning();
			m_tweenSymbolScale.method = UITweener.Method.Linear;
			m_tweenSymbolScale.style = UITweener.Style.Once;
			m_tweenSymbolScale.duration = m_tweenSymbol.duration;
			// Scales x and y from 0 to 1 over the same 0.5 s as the rise. This tween has no finish
			// handler, so only the position tween moves on to onSymbolJumpUp.
			m_V3.x = 0; m_V3.y = 0; m_V3.z = 1.0f;
			m_tweenSymbolScale.from = m_V3;
			m_V3.x = 1f; m_V3.y = 1f; m_V3.z = 1.0f;
			m_tweenSymbolScale.to = m_V3;

			m_tweenSymbol.enabled = true;
			m_tweenSymbolScale.enabled = true;

			m_psStar.Play();
			// For example, odds of 5 show "x5".
			m_txt.text = "x" + m_iBonusOdds.ToString ();
			break;
		}
	}

	public void onSymbolJumpUp()
	{
		// 위에서 내려오다가 바운드 되면서 떨어지는 모션으로
		m_tweenSymbol.method = UITweener.Method.BounceIn;
		m_tweenSymbol.style = UITweener.Style.Once;
		m_tweenSymbol.duration = 0.5f;
		m_tweenSymbol.callWhenFinished = "onSymbolShowOK";
		// 위치는 Layout에 맞춰서 센터라인에 표시
		m_V3.x = 0; m_V3.y = 100; m_V3.z = 0;
		m_tweenSymbol.from = m_V3;	
		// Setting both from and value before the reset makes the fall start at y 100, where the
		// rise ended.
		m_tweenSymbol.value = m_V3;	
		m_tweenSymbol.ResetToBeginning();
		m_V3.x = 0; m_V3.y = 0; m_V3.z = 0;
		m_tweenSymbol.to = m_V3;
		m_tweenSymbol.enabled = true;
	}


	public void onSymbolShowOK()
	{
		// 심볼 연출 완료
		switch (Dolphin_GameData.m_bonusSymbol)
		{
		case 0:// shark
			break;
		case 4:// state
			m_sndMgr.Play(6);
			break;
		case 5:// pearl
			m_sndMgr.Play(7);
			break;
		case 6:// star
			m_sndMgr.Play(9);
			break;
		default:// number case 1~3
			m_sndMgr.Play(5);
			break;
		}
		StartCoroutine (onWaitDelayOK (1.5f));
	}

	IEnumerator onWaitDelayOK(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		// Only the star path resets its handler here; the shark is reset only by Init.
		if (m_iBonusSymbol == 6)
		{
			m_starHnd.init ();
		}

		m_psStar.Stop();

		m_txt.text = string.Empty;
		m_sptSymbol.gameObject.SetActive (false);

		if (m_cbSymbol != null)
		{
			m_cbSymbol();
		}
	}

}
