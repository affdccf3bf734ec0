/*
 * Turns mouse events on one chip into messages for UIChipsController.GetMessage. It sends this
 * chip's name with action 0 on press, 1 on the first hover frame and 2 on exit. isReturn drops all
 * events while this chip is the selected one, matching each name to the index GetMessage uses.
 */
using UnityEngine;

/***********
把腳本掛在按鈕類下
***********/
public class UIChipsButton : MonoBehaviour {
	
	public UIChipsController Target;
	
	public string MyName;
	
	/// <summary>
	/// Set on the first hover frame so hover is sent once per entry; exit clears it.
	/// </summary>
	int flag;
	/// <summary>
	/// One array is reused for every message, with only slot 1 changed.
	/// </summary>
	object[] MyMessage = new object[2];
	// Use this for initialization
	void Start () {
		MyMessage[0] = MyName;
		MyMessage[1] = (int)2;	
	}
	
	void OnMouseDown () {
		if (isReturn()) return;
		MyMessage[1] = (int)0;
		Target.SendMessage("GetMessage",MyMessage,SendMessageOptions.DontRequireReceiver);
	}
	
	void OnMouseOver (){
		if (isReturn()) return;
		if(flag == 0){
			flag = 1;
			MyMessage[1] = (int)1;
			Target.SendMessage("GetMessage",MyMessage,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnMouseExit () {
		if (isReturn()) return;	
		flag = 0;
		MyMessage[1] = (int)2;
		Target.SendMessage("GetMessage",MyMessage,SendMessageOptions.DontRequireReceiver);
	}
	
	bool isReturn() {
		if (MyName == "Chip0.5" && Target.GetMyNum() == 0) return true;	
		if (MyName == "Chip1"   && Target.GetMyNum() == 1) return true;	
		if (MyName == "Chip5"   && Target.GetMyNum() == 2) return true;	
		if (MyName == "Chip10"  && Target.GetMyNum() == 3) return true;	
		if (MyName == "Chip50"  && Target.GetMyNum() == 4) return true;	
		if (MyName == "Chip100" && Target.GetMyNum() == 5) return true;	
		return false;
	}
}
