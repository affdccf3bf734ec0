/*
 * Implements a betting spot like the texture version, but shows its state by enabling one of eight
 * child GameObjects (normal, over, press and lose for each mode), and adds a delayed info tag.
 * Hovering for 0.5 seconds shows the tag through UIChipCreator, and each bet press schedules
 * UpdateTagMessage 0.3 seconds later through the shared TimerCallBackFunc. Entering the spot
 * reports its number to the disk controller as the last hovered spot. The controller drives mode,
 * locking and results through SetMode, SetLock and ShowResult.
 */
using UnityEngine;
using System.Collections.Generic;

//當滑鼠點擊遊戲物件碰撞範圍內時，在此讀取下注的值(ButtonText)，並將此值傳給UIController做處理
public class UIDiskButton2 : MonoBehaviour {
	public string ButtonName;
	public int ButtonNumber;
	public GameObject UIDiskController;
	public CreateChips UIChipCreator;
	private const int MULTI_PLAYER  = 0;
	private const int SINGLE_PLAYER = 1;
    public string FunctionName;	
	//多人/單人貼圖
	//一般狀態
	public GameObject MULTI_Normal;
	public GameObject MULTI_Over;
	public GameObject MULTI_Press;
	public GameObject  MULTI_Lose;
	
	public GameObject  SINGLE_Normal;
	public GameObject  SINGLE_Over;
	public GameObject  SINGLE_Press;
	public GameObject  SINGLE_Lose;
	
	//0:抬起 1:按下
	private int flag;
	//0:解鎖 1:鎖住
	private int isLock;
	//0:多人 1:單人
	private int Mode;
	
	/// <summary>
	/// Seconds spent hovering; it is reset on press, drag, exit and lock so the tag delay starts
	/// over.
	/// </summary>
	private float TimeCount;
	
	//做tag的延遲
	private TimerCallBackFunc timerCallBackFunc;
	/// <summary>
	/// Keeps the tag from being repositioned every frame once shown; exit clears it.
	/// </summary>
	private bool isShowTag;
	
	void Awake () {
		Mode = MULTI_PLAYER;
		TimeCount = 0;
		flag = 0;
		isLock = 1;	
	}
	
	void Start () {		
		MULTI_Normal.SetActive(true);
		MULTI_Over.SetActive(false);
		MULTI_Press.SetActive(false);
		MULTI_Lose.SetActive(false);
		SINGLE_Normal.SetActive(false);
		SINGLE_Over.SetActive(false);
		SINGLE_Press.SetActive(false);
		SINGLE_Lose.SetActive(false);
		
		// Found by name at Start, so the scene needs a GameObject named TimerCallBackFunc carrying
		// that component.
		timerCallBackFunc = GameObject.Find("TimerCallBackFunc").GetComponent<TimerCallBackFunc>();
	}
	
	//滑鼠按下時遊戲物件會在flag = 0以及isLock = 0的時候改變為按下的狀態，此時位置下一個籌碼
	void ChipBet(int mouseIdx) {	
		TimeCount = 0;
		// The tag update is scheduled before the lock check, so it is queued even when the spot is
		// locked.
		timerCallBackFunc.TimerCallBack(0.3F, UIChipCreator.UpdateTagMessage, ButtonNumber);
		
		if(isLock == 0) {
			Vector3 l = gameObject.GetComponent<BoxCollider>().center;
			flag = 1;	
			if(Mode == MULTI_PLAYER) {
				MULTI_Over.SetActive(false);
				MULTI_Press.SetActive(true);
			}else{
				SINGLE_Over.SetActive(false);
				SINGLE_Press.SetActive(true);
			}
			Send(mouseIdx);
		}
	}
	
	void OnMouseEnter() {
		UIDiskController.SendMessage("SetLastNum",ButtonNumber,SendMessageOptions.DontRequireReceiver);
	}
	
	void OnMouseOver () {
		// Time.deltaTime builds up each frame the pointer is over the collider; at 60 fps about 30
		// frames reach the 0.5 s threshold.
		TimeCount += Time.deltaTime;
		if(flag == 0 && isLock == 0) {
			if(TimeCount >= 0.5F && isShowTag == false) {
				isShowTag = true;
				UIChipCreator.SetTagActive(true);
				UIChipCreator.SetTagPosition(ButtonNumber,ButtonName);
			}
			if(Mode == 0) {
				MULTI_Normal.SetActive(false);
				MULTI_Over.SetActive(true);
			}else{
				SINGLE_Normal.SetActive(false);
				SINGLE_Over.SetActive(true);
			}
			if(Input.GetMouseButtonDown(0)) {
				ChipBet(0);	
			}
			// This version checks for a missing GameEngine instance before asking about the right
			// button.
			if(GameEngine.Instance() != null && GameEngine.Instance().IsRightMousePress()){
				ChipBet(1);
			}
		}
	
		if(isLock == 0) {
			if(Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)) {
			// Clearing flag lets the next frame's hover block switch back to the over object.
			flag = 0;
				if(Mode == 0) {
					MULTI_Press.SetActive(false);
					MULTI_Normal.SetActive(true);
				}else{
					SINGLE_Press.SetActive(false);
					SINGLE_Normal.SetActive(true);
				}
			}	
		}		
	}
	
	void OnMouseDrag () {
		TimeCount = 0;
		if(flag == 1 && isLock == 0 ) {
			if(Mode == 0) {
				MULTI_Over.SetActive(false);
				MULTI_Press.SetActive(true);
			}else{
				SINGLE_Over.SetActive(false);
				SINGLE_Press.SetActive(true);
			}
		}		
	}
	
	void OnMouseExit () {
		TimeCount = 0;
		isShowTag = false;
		UIChipCreator.SetTagActive(false);
		
		if(isLock == 0) {
			flag = 0;
			if(Mode == 0) {
				MULTI_Over.SetActive(false);
				MULTI_Press.SetActive(false);
				MULTI_Normal.SetActive(true);
			}else{
				SINGLE_Over.SetActive(false);
				SINGLE_Press.SetActive(false);
				SINGLE_Normal.SetActive(true);
			}
		}			
	}
	
	//來自外部設定遊戲物件為單人多人
	void SetMode(int num) {
		Mode = num;
		// Mode 0 is multiplayer and any other value uses the single-player set; only the normal
		// objects are switched here.
		if(Mode == 0) {
			SINGLE_Normal.SetActive(false);
			MULTI_Normal.SetActive(true);
		}else{
			MULTI_Normal.SetActive(false);
			SINGLE_Normal.SetActive(true);
		}
	}
	
	void SetLock(int signal) {
		// Locking or unlocking also hides the tag and restarts the hover timer.
		isLock = signal;	
		TimeCount = 0;
		UIChipCreator.SetTagActive(false);
	}
	
	void Send(int mouseIdx) {
		List<int> list = new List<int>();
		list.Add(ButtonNumber);
		list.Add(mouseIdx);
		UIDiskController.SendMessage(FunctionName,list,SendMessageOptions.DontRequireReceiver);
	}
	
	public void ShowResult(int signal) {
		// Reset hides all eight objects first, so exactly one state object is visible afterwards.
		// Signal 1 shows normal and locks, -1 shows lose and locks, and any other value shows
		// normal and unlocks.
		Reset();
		if(signal == 1) {
			if(Mode == 0) {
				MULTI_Normal.SetActive(true);
			}else{
				SINGLE_Normal.SetActive(true);
			}
			isLock = 1;
		} else if(signal == -1) {
			if(Mode == 0) {
				MULTI_Lose.SetActive(true);
			}else{
				SINGLE_Lose.SetActive(true);
			}
			isLock = 1;
		} else {
			if(Mode == 0) {
				MULTI_Normal.SetActive(true);
			}else{
				SINGLE_Normal.SetActive(true);
			}
			isLock = 0;
		}
	}
	
	void Reset() {
		MULTI_Normal.SetActive(false);
		MULTI_Over.SetActive(false);
		MULTI_Press.SetActive(false);
		MULTI_Lose.SetActive(false);
		SINGLE_Normal.SetActive(false);
		SINGLE_Over.SetActive(false);
		SINGLE_Press.SetActive(false);
		SINGLE_Lose.SetActive(false);
	}
}
