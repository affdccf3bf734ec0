/*
 * Tracks which of six chip buttons is selected and drives each chip's normal, hover and press
 * visuals. Chip buttons send a name and an action code to GetMessage. Action 0 selects that chip,
 * resets the old selection to normal and passes the new index to the disk controller through
 * SetChipNum. Actions 1 and 2 only change visuals. SetAnim switches the three GameObject sets for
 * an index and plays a select sound chosen by index, and StopAnim and Replay let the disk
 * controller freeze and restore the selection along with all six colliders.
 */
using UnityEngine;

public class UIChipsController : MonoBehaviour {
	
	/// <summary>
	/// The three animation arrays and the collider array are indexed 0 to 5 in the same chip order
	/// GetMessage maps names to, so one index must mean the same chip in each.
	/// </summary>
	public GameObject[] PressAnim = new GameObject[6];
	public GameObject[] HoverAnim = new GameObject[6];
	public GameObject[] NormalAnim= new GameObject[6];
	public BoxCollider[] ChipCollider = new BoxCollider[6];
	private SoundsController soundCtrl;
	public GameObject UIDiskController;
	/// <summary>
	/// Index of the selected chip, 0 to 5; Start sets it to 1.
	/// </summary>
	private int MyNum;
	/// <summary>
	/// While true, SetAnim skips the select sound; only Replay sets it, around its own SetAnim
	/// call.
	/// </summary>
	private bool ck;
	
	// Use this for initialization
	void Start () {
		for(int i=0;i<6;i++){
			HoverAnim[i].SetActive(false);
			PressAnim[i].SetActive(false);
		}

		// The default selection, index 1, is drawn in the normal state and reported to the disk
		// controller, so both sides agree before any click.
		MyNum = 1;	
		SetAnim(MyNum,2);		
		UIDiskController.SendMessage("SetChipNum",MyNum,SendMessageOptions.DontRequireReceiver);
		// soundCtrl is found after the SetAnim call above; that call uses action 2, which plays no
		// sound, so the order works.
		soundCtrl = GameObject.Find("SoundController").GetComponent<SoundsController>();		
	}
	
	void GetMessage (object[] message) {
		
		// Each block handles one chip name. For action 0 the old selection is drawn as normal
		// before MyNum changes, so switching from index 1 to "Chip10" draws 1 as normal, then 3 as
		// pressed, and sends 3.
		if (message[0].ToString() == "Chip0.5") {
			int temp1 = (int)message[1];
			if(temp1 == 0) {
				SetAnim(MyNum,2);
				MyNum = (int)0;
			}
			
			SetAnim(0,temp1);
			if(temp1 == 0) UIDiskController.SendMessage("SetChipNum",0,SendMessageOptions.DontRequireReceiver);
		}
		
		if (message[0].ToString() == "Chip1") {
			int temp1 = (int)message[1];
			
			if(temp1 == 0) {
				SetAnim(MyNum,2);
				MyNum = (int)1;
			}
			
			SetAnim(1,temp1);
			if(temp1 == 0) UIDiskController.SendMessage("SetChipNum",1,SendMessageOptions.DontRequireReceiver);
		}
		
		if (message[0].ToString() == "Chip5") {
			int temp1 = (int)message[1];

			if(temp1 == 0) {
				SetAnim(MyNum,2);
				MyNum = (int)2;
			}
			
			SetAnim(2,temp1);
			if(temp1 == 0) UIDiskController.SendMessage("SetChipNum",2,SendMessageOptions.DontRequireReceiver);
		}
		
		if (message[0].ToString() == "Chip10") {
			int temp1 = (int)message[1];

			if(temp1 == 0) {
				SetAnim(MyNum,2);
				MyNum = (int)3;
			}
			
			SetAnim(3,temp1);
			if (temp1 == 0) UIDiskController.SendMessage("SetChipNum",3,SendMessageOptions.DontRequireReceiver);			
		}
		
		if (message[0].ToString() == "Chip50") {
			int temp1 = (int)message[1];

			if(temp1 == 0) {
				SetAnim(MyNum,2);
				MyNum = (int)4;
			}
			
			SetAnim(4,temp1);
			if(temp1== 0) UIDiskController.SendMessage("SetChipNum",4,SendMessageOptions.DontRequireReceiver);	
		}
		
		if (message[0].ToString() == "Chip100") {
			int temp1 = (int)message[1];

			if(temp1 == 0) {
				SetAnim(MyNum,2);
				MyNum = (int)5;
			}
			
			SetAnim(5,temp1);
			if(temp1== 0)UIDiskController.SendMessage("SetChipNum",5,SendMessageOptions.DontRequireReceiver);	
		}
	}
	
	/// <summary>
	/// Action 0 shows and plays the press object, 1 shows and plays the hover object, and any other
	/// value shows the normal object and hides the other two.
	/// </summary>
	void SetAnim(int num ,int action) {
		if(action == 0) {
			NormalAnim[num].SetActive(false);
			PressAnim[num].SetActive(true);
			PressAnim[num].SendMessage("Reset",SendMessageOptions.DontRequireReceiver);
			
			HoverAnim[num].SendMessage("StopAnim",SendMessageOptions.DontRequireReceiver);
			HoverAnim[num].SetActive(false);
			PressAnim[num].SendMessage("PlayAnim",SendMessageOptions.RequireReceiver);	
			
			if(!ck) {
 				// Indices 0-1, 2-3 and 4-5 each share one select sound.
 				switch(num)
				{
				case 0:case 1:
					soundCtrl.PlaySoundName(SoundsController.soundsName.ChipSelect1);
					break;
				case 2:case 3:
					soundCtrl.PlaySoundName(SoundsController.soundsName.ChipSelect2);
					break;
				case 4:case 5:
					soundCtrl.PlaySoundName(SoundsController.soundsName.ChipSelect3);
					break;
				}
				
			}
			
		}else if (action == 1) {
			NormalAnim[num].SetActive(false);
			PressAnim[num].SendMessage("StopAnim",SendMessageOptions.DontRequireReceiver);
			HoverAnim[num].SetActive(true);		
			HoverAnim[num].SendMessage("PlayAnim",SendMessageOptions.RequireReceiver);
			PressAnim[num].SetActive(false);
		}else{
			NormalAnim[num].SetActive(true);
			HoverAnim[num].SetActive(false);
			PressAnim[num].SetActive(false);
		}
	}
	
	public int GetMyNum () {
		return MyNum;
	}
	
	/// <summary>
	/// Returns the selected chip to its normal look and disables all six chip colliders so no chip
	/// can be clicked.
	/// </summary>
	public void StopAnim () {	
		SetAnim(MyNum,2);
		for(int i=0;i<6;i++){
			ChipCollider[i].enabled = false;
		}
	}
	
	/// <summary>
	/// Redraws the current chip as pressed without the select sound, then re-enables all six
	/// colliders, undoing StopAnim.
	/// </summary>
	public void Replay () {
		ck = true;
		SetAnim(MyNum,0);
		ck = false;
		for(int i=0;i<6;i++){
			ChipCollider[i].enabled = true;
		}
	}
	
	
}
