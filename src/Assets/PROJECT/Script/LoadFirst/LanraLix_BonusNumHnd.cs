/*
 * Shows the linked-bonus panel: a number that keeps changing while the component is enabled, then
 * the real amount. showRandomNum stores the real value and a starting number, enables Update and
 * fades the panel in. Update swaps the shown number every 0.1 s through _setBonusRandom. showBonus
 * stops the changes, shows the real amount and plays the background frames; fadeOut hides the
 * panel.
 */
using UnityEngine;

public class LanraLix_BonusNumHnd : MonoBehaviour {
	
	public UIPanel m_panelBonus; // 包含整個連線彩金的GameObject
	public iG_UISpriteAnimation m_aniBg; // 連線彩金背景
	public UILabel m_txtNum; // 連線彩金數字
	
	private int m_iBonusValue; // 遊戲中獎之後亂數到的連線彩金
	private int m_iBonusRandom; // 依server發送來的中獎結果亂數連線彩金
	
	private long m_lBefTime; // 上次換數字時間
	
	private readonly float DEF_SHOW_TIME = 0.3f; // 連線彩金顯示出來的時間
	private readonly float DEF_NUM_CHANGE_TIME = 0.1f; // 連線彩金數字轉換的間格
	
	private void Awake() {
		if (m_panelBonus == null) {
			Debug.LogError("請把包含整個連線彩金的UIPanel拖進來");
		}
		if (m_aniBg == null) {
			Debug.LogError("請把連線彩金背景拖進來");
		}
		if (m_txtNum == null) {
			Debug.LogError("請把連線彩金數字UILabel拖進來");
		}
		
		m_aniBg.enabled = false;
		
		// The panel stays active with alpha 0, so TweenAlpha can fade it in later.
		if (!m_panelBonus.gameObject.activeInHierarchy) {
			m_panelBonus.gameObject.SetActive(true);
		}
		m_panelBonus.alpha = 0.0f;
	}
	
	private void Start() {
		enabled = false;
	}
	
	private void Update() {
		long temp = System.DateTime.Now.Ticks;
		
		// Ticks are 100 ns, so multiplying by 1E-07 gives seconds; 1,000,000 ticks makes 0.1 s and
		// triggers a change.
		if ((temp - m_lBefTime) * 1E-07 >= DEF_NUM_CHANGE_TIME) {
			m_lBefTime = temp;
			// The number already computed is shown first, and the next one is prepared after it.
			m_txtNum.text = m_iBonusRandom + string.Empty;
			
			
			_setBonusRandom();
		}
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	public void init() {
		m_panelBonus.alpha = 0.0f;
		m_aniBg.enabled = false;
		
		m_txtNum.text = string.Empty + Random.Range(1000, 99999); // 隨意
		m_iBonusValue = -1;
		m_iBonusRandom = -1;
	}
	
	/// <summary>
	/// 清除遊戲資料
	/// </summary>
	public void clear() {
		init();
	}
	
	/// <summary>
	/// 連線彩金數字開始亂數
	/// </summary>
	/// <param name="BonusValue">連贏中獎的金額</param>
	/// <param name="RandomSeed">連贏亂數得到的金額</param>
	public void showRandomNum(int BonusValue , int RandomSeed) {
		m_iBonusValue = BonusValue;
		m_iBonusRandom = RandomSeed;
		m_lBefTime = System.DateTime.Now.Ticks;
		enabled = true;
		
		TweenAlpha.Begin(
				m_panelBonus.gameObject ,
				DEF_SHOW_TIME , 
				1.0f
			);
	}
	
	/// <summary>
	/// 連線彩金動畫，停止亂數且秀出正確結果
	/// </summary>
	public void showBonus() {
		// init sets -1 as a marker meaning no value has come from showRandomNum yet.
		if (m_iBonusValue == -1) {
			Debug.LogError("請先呼叫showRandomNum()");
			return;
		}
		
		enabled = false;
		
		m_txtNum.text = iG_RatioCtrl.Instance.CreditToCent(m_iBonusValue) + string.Empty;
		// Plays frames 0 to 4 and passes _onOnce, which plays them back from 4 to 0.
		m_aniBg.PlayFromTo(0 , 4 , false , _onOnce);
		m_aniBg.enabled = true;
	}
	
	void _onOnce() {
		m_aniBg.PlayFromTo(4 , 0 , false , null);
		m_aniBg.enabled = true;
	}
	
	public void fadeOut() {
		TweenAlpha.Begin(
				m_panelBonus.gameObject , 
				DEF_SHOW_TIME , 
				0.0f
			);
	}
	
	private void _setBonusRandom() {
		if (m_iBonusRandom > 20000) {
			m_iBonusRandom = (int)(m_iBonusRandom * 0.8f + m_iBonusRandom * 0.01f);
		}
		else if (m_iBonusRandom > 1000) {
			m_iBonusRandom = (int)(m_iBonusRandom * 1.2f - m_iBonusRandom * 0.01f);
		}
		else {
			m_iBonusRandom = (int)(m_iBonusRandom * 12.0f - m_iBonusRandom * 0.1f);
		}
		
		string strRandNum = m_iBonusRandom + string.Empty;
		// Example: random 2000 with bonus 12345. The middle branch gives 2380, and size is 4. The
		// doubled string "23802380" does not start with "0", so "238" + "2" yields 2382, keeping
		// about as many digits as the real bonus has.
		int size = m_iBonusValue.ToString().Length - 1;
		strRandNum += strRandNum; // to avoid IndexOutOfRange exception
		
		if (strRandNum.IndexOf("0") == 0) {
			m_iBonusRandom = int.Parse(strRandNum.Substring(1 , size) + strRandNum.Substring(0 , 1));
		}
		else {
			m_iBonusRandom = int.Parse(strRandNum.Substring(0 , Mathf.Max(size - 1 , 0)) + strRandNum.Substring(0 , 1));
		}
	}
}
