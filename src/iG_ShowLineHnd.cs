/*
 * Shows or hides line objects by their position in the list, and clear hides every active line.
 */
using UnityEngine;
using System.Collections.Generic;

public class iG_ShowLineHnd : MonoBehaviour {

	public List<GameObject> m_vecGoLine;

	void Awake ()
	{
		if (m_vecGoLine.Count == 0) {
			Debug.LogError("請將line照順序拖曳到List中!");
		}
	}

	// Use this for initialization
	void Start () 
	{
		enabled = false;
	}

	// --------------------------------
	// 顯示對應index的Line
	// --------------------------------
	public void ShowLine(int index, bool bShow = true)
	{
		// The index must lie within the list. A null entry is skipped.
		if (m_vecGoLine[index] != null)
		{
			m_vecGoLine[index].SetActive(bShow);
		}
	}

	// --------------------------------
	// 清除所有的Line
	// --------------------------------
	public void clear()
	{
		int nums = m_vecGoLine.Count;
		for (int i=0; i<nums; i++) 
		{
			// Only lines active in the hierarchy are deactivated.
			if (m_vecGoLine[i].activeInHierarchy == true)
			{
				m_vecGoLine[i].SetActive(false);
			}
		}
	}
}
