/*
 * Pages through info screens. show opens page 0 and activates the container, previous and next
 * wrap around, and return hides the container and resets to page 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class iG_ShowInfoHnd : MonoBehaviour {

	public GameObject m_goInfo;
	public List<GameObject> m_vecGoPage;

	private int m_iTotalPage;
	private int m_iNowPage;

	void Awake ()
	{
		if (m_goInfo == null) {
			Debug.LogError("請先將包含整個info顯示的GameObject拉進來!");
		}
		if (m_vecGoPage.Count == 0) {
			Debug.LogError("請先將切換顯示info頁面的GameObject拉進來!");
		}

		// The page count is fixed here, so pages added to the list later are never shown.
		m_iTotalPage = m_vecGoPage.Count;
		m_iNowPage = 0;
	}

	// Use this for initialization
	void Start () 
	{
		// The component has no Update, so disabling it does not stop its public methods from
		// working when they are called.
		enabled = false;
	}

	public void show()
	{
		showPage (0);
	}

	public void clear()
	{
		m_iNowPage = 0;
		if (m_goInfo != null) {
			m_goInfo.SetActive(false);		
		}
	}

	private void showPage(int page)
	{
		m_iNowPage = page;

		for (int i=0; i<m_iTotalPage; i++) 
		{
			GameObject go = m_vecGoPage[i];
			if (i == page)
			{
				go.SetActive(true);
			}
			else
			{
				go.SetActive(false);
			}
		}

		// The container is activated only when it is not already active in the hierarchy.
		if (m_goInfo.activeInHierarchy == false) {
			m_goInfo.SetActive(true);
		}
	}

	private void changePage(int offset)
	{
		// With 3 pages, page 0 with offset -1 wraps to 2, and page 2 with offset +1 wraps to 0.
		// Only one-step offsets wrap correctly.
		int index = m_iNowPage + offset;

		if (index < 0)
		{
			index = m_iTotalPage - 1;
		}

		if (index >= m_iTotalPage)
		{
			index = 0;
		}

		showPage (index);
	}

	public void onReturnClick()
	{
		clear();
	}

	public void onPrePage()
	{
		changePage(-1);
	}

	public void onNextPage()
	{
		changePage(1);
	}
}
