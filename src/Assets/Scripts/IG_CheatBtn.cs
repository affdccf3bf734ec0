using UnityEngine;

public class IG_CheatBtn : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// Only raises a static flag; IG_CheatPanel.Update consumes and clears it.
	/// </summary>
	void OnClick()
	{
		IG_CheatPanel.m_bCheatBtnClicked = true;
	}
}
