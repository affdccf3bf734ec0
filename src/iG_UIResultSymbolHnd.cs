/*
 * Shows one result symbol through an iG_UISpriteAnimation on the same object. It looks up the
 * symbol's resultSymbolInfo by ID and then either sets a static sprite or plays the frames named
 * by a prefix. When the animation ends it restores the static sprite and calls the caller's
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;

// 請掛在ResultLayer下依照line1...N命名的gameObject上
public class iG_UIResultSymbolHnd : MonoBehaviour {
	
	/// <summary>
	/// ID is matched against the requested symbol. SpriteName is the static sprite, and
	/// AnimNamePreFix selects the animation frames when isAnimation is true.
	/// </summary>
	[System.Serializable]
	public class resultSymbolInfo
	{
		public int ID;
		public string SpriteName = string.Empty;
		public bool isAnimation;
		public string AnimNamePreFix = string.Empty;
	}
	public List<resultSymbolInfo> m_vecResSymbolInfo;

	public delegate void cbFunc();
	private iG_UISpriteAnimation m_ani;
	private string m_szNowName;
	private cbFunc m_callback;

	void Awake()
	{
		if (m_vecResSymbolInfo.Count == 0) {
			Debug.LogError("請先設定好所有的SymbolInfo到陣列中");
		}
		m_ani = gameObject.GetComponent<iG_UISpriteAnimation>();
	}

	// Use this for initialization
	void Start () 
	{
		enabled = false;
	}

	/// <summary>
	/// Stops and rewinds the animation before hiding, so the next show starts from the first frame.
	/// </summary>
	public void unShow()
	{
		m_ani.enabled = false;
		m_ani.ResetToBeginning();
		gameObject.SetActive(false);
	}
	
	// --------------------------------
	// 顯示該symbol
	// --------------------------------
	public void show(int symbolID, bool playAnim = false, bool bLoop = false, cbFunc callback = null)
	{
		if (m_ani == null) 
		{
			m_ani = gameObject.GetComponent<iG_UISpriteAnimation>();
		}
		
		m_callback = callback;
		m_ani.enabled = false;
		
		resultSymbolInfo symbolInfo = null;
		
		// Fast path: the entry at the list index equal to the ID is tried first. Only when its ID
		// differs does a linear search run, for example ID 3 stored at index 3 is found directly.
		if (symbolID < m_vecResSymbolInfo.Count) 
		{
			symbolInfo = m_vecResSymbolInfo[symbolID];
		}
		if (symbolInfo == null || symbolInfo.ID != symbolID) 
		{
			int resultSymbolInfoNums = m_vecResSymbolInfo.Count;
			int searchIndex = -1;
			for (int i=0; i<resultSymbolInfoNums; i++) 
			{
				if (m_vecResSymbolInfo[i].ID == symbolID)
				{
					searchIndex = i;
					break;
				}
			}
			
			if (searchIndex != -1)
			{
				symbolInfo = m_vecResSymbolInfo[searchIndex];
			}
			else
			{
				DebugConsole.LogError("指定的symbolID不在設定的資訊當中，請檢查resultSymbolHnd中的ID設定是否正確！");
			}
		}
		
		// A static sprite is used when no animation is requested or the entry is not animated.
		if (playAnim == false || symbolInfo.isAnimation == false) 
		{
			m_ani.ChangeSprite(symbolInfo.SpriteName);
		}
		else
		{
			// Saved so onSymbolAniEnd can put the static sprite back.
			m_szNowName = symbolInfo.SpriteName;
			
			// Changing namePrefix resets the start and end indexes and rebuilds the frame list,
			// and ResetToBeginning then shows the first frame and marks the animation active.
			m_ani.namePrefix = symbolInfo.AnimNamePreFix;
			m_ani.ResetToBeginning();
			m_ani.loop = bLoop;
			m_ani.callWhenFinished = onSymbolAniEnd;
			
			m_ani.enabled = true;
		}
		
		gameObject.SetActive(true);
	}
	/// <summary>
	/// Called by the animation when a pass ends. With bLoop false the animation has already
	/// stopped, so the restored static sprite stays.
	/// </summary>
	private void onSymbolAniEnd()
	{
		m_ani.ChangeSprite(m_szNowName);
		
		if (m_callback != null) 
		{
			m_callback();
		}
	}
}
