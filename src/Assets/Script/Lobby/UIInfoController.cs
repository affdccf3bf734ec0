/*
 * Shows one of three info pages at a time inside MyInfo; ReceiveInfoButton acts on a button name
 * string, paging with wrap-around, or opening or closing the panel.
 */
using UnityEngine;

public class UIInfoController : MonoBehaviour {

	
	public GameObject MyInfo;

	int nowPage;
	public GameObject[] InfoPage = new GameObject[3];
	// Use this for initialization
	void Start () {
		InfoPage[0].SetActive(true);
		InfoPage[1].SetActive(false);
		InfoPage[2].SetActive(false);
		MyInfo.SetActive(false);
	}

	void ReceiveInfoButton(string name)
	{
		if(name == "Next")
		{
			InfoPage[nowPage].SetActive(false);
			// Wraps forward: from page 2, (2 + 1) % 3 gives page 0.
			nowPage = (nowPage + 1) % 3;
			InfoPage[nowPage].SetActive(true);
		}
		else if(name == "Prev")
		{
			InfoPage[nowPage].SetActive(false);
			// Wraps backward: from page 0 the result is page 2.
			nowPage = (nowPage-1)<0?2:(nowPage-1);
			InfoPage[nowPage].SetActive(true);
		}
		else if(name == "Close" || name == "Return")
		{
			Reset();
			MyInfo.SetActive(false);
		}
		else if(name == "Open")
		{
			if(MyInfo.activeSelf == false)
				MyInfo.SetActive(true);
		}

	}
	void Reset()
	{
		// The current page is hidden before page 0 is shown, so page 0 stays active even when it
		// was current.
		InfoPage[nowPage].SetActive(false);
		InfoPage[0].SetActive(true);
		nowPage = 0;

	}

}
