/*
 * Toggles DebugConsole.IsOpen on each click of this object, through the click handler registered
 * on it in Awake.
 */
using UnityEngine;

public class TK_Debug_Open_Btn : MonoBehaviour
{
	// 測試用

	void Awake ()
	{
		UIEventListener.Get (base.gameObject).onClick = ButtonClick;	
	}

	void Start ()
	{	
	}
	
	void Update ()
	{	
	}

	void ButtonClick (GameObject button)
	{
		DebugConsole.IsOpen = !DebugConsole.IsOpen;
	}
}
