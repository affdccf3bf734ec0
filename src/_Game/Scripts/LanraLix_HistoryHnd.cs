/*
 * Renders one history entry: a baccarat outcome sprite plus either a normal prize (a coloured
 * background and a character) or a special prize sprite. Sprite names come from lookup tables
 * built in the constructor and indexed by the item's byte codes. init sets default names and hides
 * the entry, and show activates it and switches between the normal and special parts by prize
 * type.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// [單個歷史紀錄] LanraLix_HistoryHnd
/// </summary>
public class LanraLix_HistoryHnd : MonoBehaviour
{
	#region 變數(Variables)
	// 中獎的庄閑和 0:B, 1:T, 2:P
	public UISprite m_sptBaccarat;

	/// 一般獎項的資訊
	[System.Serializable] 
	public class NormalInfo
	{
		// 負責一般顯示的父節點
		public GameObject m_go;
		// 紅綠黃三種顏色的背景
		public UISprite m_sptBg;
		// 猴子... 的人物圖示
		public UISprite m_sptPeople;
	} // class NormalInfo---

	// 一般獎項的資訊
	public NormalInfo m_norInfo;
	// 特殊獎項的sprite
	public UISprite m_sptSpecial;
	// 特殊獎項的父節點
	public GameObject m_goSpl;

	// 庄閑和圖片名稱
	private readonly List<string> m_vecBaccaratName;
	// 一般獎總的背景色圖片名稱
	private readonly List<string> m_vecNorBgName;
	// 一般獎人物圖片名稱
	private readonly List<string> m_vecNorPlName;
	// 特殊獎的圖片名稱
	private readonly string m_szSplName;
	#endregion 變數(Variables) ---

	/// <summary>
	/// The readonly lookup tables can only be filled here or at their declaration.
	/// </summary>
	public LanraLix_HistoryHnd()
	{
		this.m_vecBaccaratName = new List<string>(){
			"Baccarat_B", "Baccarat_T", "Baccarat_P"
		};
		
		// Index 0 is empty so colour codes 1..3 map directly: 1 red, 2 green, 3 yellow.
		this.m_vecNorBgName = new List<string>(){
			string.Empty, "BgRed", "BgGreen", "BgYellow"
		};

		// People codes 1..4 map directly; code 0 selects the empty name.
		this.m_vecNorPlName = new List<string>(){
			string.Empty, "Monkey", "Boy", "Monk", "Bull"
		};

		this.m_szSplName = "historyS_";
	}

	void Awake()
	{
		if(this.m_sptBaccarat == null || this.m_norInfo == null || this.m_sptSpecial == null || this.m_goSpl == null){
			Debug.LogError("請將相對應的UI元件拉進來!");
		}
	}

	void Start()
	{
		this.enabled = false;
	}
	#region public function(Public functions)
	/// 重置
	public void init()
	{
		this.m_sptBaccarat.spriteName = this.m_vecBaccaratName[0];
		this.m_norInfo.m_sptBg.spriteName = this.m_vecNorBgName[1];
		this.m_norInfo.m_sptPeople.spriteName = this.m_vecNorPlName[1];
		// Default special sprite is the prefix plus "01".
		this.m_sptSpecial.spriteName = this.m_szSplName + "01";
		// 隱藏此gameObject
		gameObject.SetActive(false);
	} // init() ---

	/// 清除
	public void clear()
	{
		this.init();
	} // clear() ---

	///顯示中獎結果
	/// <param name="info">Info.</param>
	public void show(iG04_HistoryItem info)
	{
		if(!gameObject.activeInHierarchy){
			gameObject.SetActive(true);
		}

		int type = info.m_cPrizeType;
		// 顯示一般獎
		if(type == 0){
			// Codes are used as list indexes without checks, so a value past the table end throws.
			this.m_norInfo.m_sptBg.spriteName = this.m_vecNorBgName[info.m_cSymbolColor];
			this.m_norInfo.m_sptPeople.spriteName = this.m_vecNorPlName[info.m_cSymbolPeople];
			this.m_norInfo.m_go.SetActive(true);
			this.m_goSpl.SetActive(false);
		}else{
			// 顯示特殊獎
			string szIndex = type < 10 ? "0"+type : string.Empty+type;
			this.m_sptSpecial.spriteName = this.m_szSplName + szIndex;
			this.m_norInfo.m_go.SetActive(false);
			this.m_goSpl.SetActive(true);
		}

		// 顯示庄閑和
		this.m_sptBaccarat.spriteName = this.m_vecBaccaratName[info.m_cBaccaratPrize];
	} // show() ---
	#endregion public function(Public functions) ---
} // class LanraLix_HistoryHnd : MonoBehaviour ---
