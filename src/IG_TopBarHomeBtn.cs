using UnityEngine;

public class IG_TopBarHomeBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Only raises the flag. IG_TopBar.Update ignores it while Home is disabled.
	/// </summary>
	void OnClick()
	{
		// 如果Top bar沒有被disable則可以執行
		IG_TopBar.m_bHomeClicked = true;
	}
}
