/*
 * Handles one betting spot that shows its state by swapping its material texture, with a separate
 * texture set for multiplayer and single-player mode. Hovering shows the Slip texture. A left
 * press, or GameEngine's right-press check, sends the button number and mouse index to the disk
 * controller, and releasing or leaving restores Normal. Awake starts the spot locked, so it
 * ignores the mouse until SetLock(0) or a result call unlocks it. ResultTexture and Win show a win
 * or lose texture and lock the spot, or reset and unlock it.
 */
using UnityEngine;
using System.Collections.Generic;

//當滑鼠點擊遊戲物件碰撞範圍內時，在此讀取下注的值(ButtonText)，並將此值傳給UIController做處理
public class UIDiskButton : MonoBehaviour {

	public string name;
	public int ButtonNumber;
	public GameObject UIDiskController;
	private const int MULTI_PLAYER  = 0;
	private const int SINGLE_PLAYER = 1;
	//多人/單人貼圖
	//一般狀態
	public Texture  MULTI_Normal;
	public Texture  MULTI_Slip;
	public Texture  MULTI_Press;
	public Texture  MULTI_Win;
	public Texture  MULTI_Lose;
	
	public Texture  SINGLE_Normal;
	public Texture  SINGLE_Slip;
	public Texture  SINGLE_Press;
	public Texture  SINGLE_Win;
	public Texture  SINGLE_Lose;
	
	public string FunctionName;
	//0:抬起 1:按下
	private int flag;
	//0:解鎖 1:鎖住
	private int isLock;
	//0:多人 1:單人
	private int Mode;
	
	void Awake () {
		Mode = MULTI_PLAYER;
		flag = 0;
		// Starting locked means mouse events do nothing until isLock is cleared.
		isLock = 1;
	}
	
	void Start () {
		name = gameObject.name;		
		// Send uses this name with SendMessage, so the disk controller needs a ReceiveMessage
		// taking a List<int>; with DontRequireReceiver a missing receiver is silently ignored.
		FunctionName = "ReceiveMessage";
	}
	
	//滑鼠按下時遊戲物件會在flag = 0以及isLock = 0的時候改變為按下的狀態，此時位置下一個籌碼
	void ChipBet(int mouseIdx) {
		if(isLock == 0) {	
			Vector3 l = gameObject.GetComponent<BoxCollider>().center;
			flag = 1;	
			renderer.material.mainTexture = (Mode == MULTI_PLAYER)? MULTI_Press : SINGLE_Press;
			Send(mouseIdx);
		}
	}
	
	void OnMouseOver () {
		if(flag == 0 && isLock == 0) {
			renderer.material.mainTexture = (Mode == MULTI_PLAYER)? MULTI_Slip : SINGLE_Slip;
			
			// mouseIdx 0 is the left button and 1 is the right press reported by GameEngine; both
			// are checked in the same frame, so both can fire.
			if(Input.GetMouseButtonDown(0)) {
				ChipBet(0);	
			}
			if(GameEngine.Instance().IsRightMousePress()){
				ChipBet(1);
			}
		}
	
		// Release handling sits outside the flag check, so letting go of either button over the
		// spot clears the pressed state.
		if(isLock == 0) {
			if(Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)) {
				flag = 0;
				renderer.material.mainTexture = (Mode == MULTI_PLAYER)? MULTI_Normal : SINGLE_Normal;
			}	
		}		
	}
	
	void OnMouseDrag () {
		if(flag == 1 && isLock == 0) {
			renderer.material.mainTexture = (Mode == MULTI_PLAYER)? MULTI_Press : SINGLE_Press;
		}		
	}
	
	void OnMouseExit () {	
		if(isLock == 0) {
			flag = 0;
			renderer.material.mainTexture = (Mode == MULTI_PLAYER)? MULTI_Normal : SINGLE_Normal;
		}			
	}
	
	void Send(int mouseIdx) {
		// Payload is [ButtonNumber, mouseIdx].
		List<int> list = new List<int>();
		list.Add(ButtonNumber);
		list.Add(mouseIdx);
		UIDiskController.SendMessage(FunctionName,list,SendMessageOptions.DontRequireReceiver);
	}
	
	public void ResultTexture(int signal) {
		// Signal 1 shows win, -1 shows lose, and any other value resets to normal and unlocks.
		if(signal == 1) {
			renderer.material.mainTexture = (Mode == MULTI_PLAYER)? MULTI_Win : SINGLE_Win;
			isLock = 1;
		} else if(signal == -1) {
			renderer.material.mainTexture = (Mode == MULTI_PLAYER)? MULTI_Lose : SINGLE_Lose;
			isLock = 1;
		} else {
			renderer.material.mainTexture = (Mode == MULTI_PLAYER)? MULTI_Normal : SINGLE_Normal;
			isLock = 0;
		}
	}
	
	public void Win (int signal) {
		
		if (signal == 1) {
			renderer.material.mainTexture = (Mode == MULTI_PLAYER)? MULTI_Win : SINGLE_Win;
			isLock = 1;
		} else {
			renderer.material.mainTexture = (Mode == MULTI_PLAYER)? MULTI_Normal : SINGLE_Normal;
			isLock = 0;
		}
	}
	
	//來自外部設定遊戲物件為單人多人
	void SetMode(int num) {
		Mode = num;
		renderer.material.mainTexture = (Mode == MULTI_PLAYER)? MULTI_Normal : SINGLE_Normal;
	}
	
	void SetLock(int signal) {
		isLock = signal;	
	}
}
