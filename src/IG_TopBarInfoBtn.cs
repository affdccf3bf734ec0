using UnityEngine;

public class IG_TopBarInfoBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Only raises the flag. IG_TopBar.Update ignores it while Info is disabled.
	/// </summary>
	void OnClick()
	{
		IG_TopBar.m_bInfoClicked = true;
	}
}
