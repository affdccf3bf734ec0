using UnityEngine;

public class IG_SlotBarTakeBtn : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Only raises the shared flag. IG_SlotBar runs the Take callback next Update.
	/// </summary>
	void OnClick()
	{
		IG_SlotBar.m_bTakeBtnClicked = true;
	}
}
