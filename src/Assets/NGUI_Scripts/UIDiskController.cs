/*
 * Relays messages between the betting spots, the chip selector and the chip creator. Chip
 * selections and bet clicks are forwarded to ChipsCreater by SendMessage, while mode, lock and
 * result calls are fanned out to the spot objects in ButtonList. LastNum records the spot the
 * pointer entered most recently.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDiskController : MonoBehaviour {
	public GameObject ChipsCreater;
	public GameObject[] SwitchButton = new GameObject[2];
	public GameObject[] ButtonList = new GameObject[56];
	public UIChipsController ChipsControl;
	public int LastNum;
	// Use this for initialization
	void Start () {

	}
	
	void SetChipNum(int num) {
		ChipsCreater.SendMessage("SetChipNum",num,SendMessageOptions.DontRequireReceiver);	
	}
	
	void ReceiveMessage(List<int> list) {
		ChipsCreater.SendMessage("CreateAll",list,SendMessageOptions.DontRequireReceiver);
	}
	
	void SetLastNum (int num) {
		this.LastNum = num;	
	}
	
	public void ReveiveWinMessage(List<int> list , int signal) {

		for(int i=0;i<list.Count;i++) {
			// Listed spots get the result first, then every index from 50 up receives the same
			// signal as well.
			ButtonList[list[i]].SendMessage("ShowResult",signal,SendMessageOptions.RequireReceiver);
		}
		for(int i=50;i<57;i++) {
			ButtonList[i].SendMessage("ShowResult",signal,SendMessageOptions.RequireReceiver);
		}
	
	}
	
	public void SetMode ( int num ) {	
		for (int i = 0 ; i < 57 ; i ++) ButtonList[i].SendMessage("SetMode",num,SendMessageOptions.RequireReceiver);
	}
	
	public void SetButtonLock ( int signal ) {	
		// Only the first 50 spots are locked or unlocked; higher indices are left as they are.
		for (int i = 0 ; i < 50 ; i ++) ButtonList[i].SendMessage("SetLock",signal,SendMessageOptions.RequireReceiver);
	}
	
	public void SetSwitchButtonLock ( bool multi , bool single ) {
		SwitchButton [ 0 ].SetActive(multi);
		SwitchButton [ 1 ].SetActive(single);
	}
	
	public void SetLastButtonOff () {
		// Signal 1 sends the last hovered spot to its normal state and locks it.
		ButtonList[LastNum].SendMessage("ShowResult",1,SendMessageOptions.RequireReceiver);
	}
	
	public void StopChipAnim () {
		ChipsControl.StopAnim();
	}
	
	public void ReplayChipAnim () {
		ChipsControl.Replay();
	}
}
