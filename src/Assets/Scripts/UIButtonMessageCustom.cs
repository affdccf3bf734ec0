using UnityEngine;

using SicBo3D ;

/// <summary>
/// Attaching this script to a button and hooking its On Click() event will cause it to send the specified message to the target.
/// </summary>

[AddComponentMenu("MyUIButton/UIButtonMessageCustom")]
public class UIButtonMessageCustom : MonoBehaviour
{
	public GameObject target;
	public string FunctionName;
	public string Name;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick () {
		
		// Name is the only argument, for example "Power" into GetButtonMessage. Without options
		// SendMessage requires a receiver.
		target.SendMessage( FunctionName , Name );
	}
}
