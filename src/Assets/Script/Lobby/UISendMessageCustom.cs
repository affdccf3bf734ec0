/*
 * Reports hover to Target by calling FunctionName with true on hover and false on exit.
 */
using UnityEngine;

public class UISendMessageCustom : MonoBehaviour {

	
	
	public GameObject Target;
	
	public string FunctionName;
	
	public string MyName;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnMouseOver()
	{
		Target.SendMessage(FunctionName,true);
	}
	
	void OnMouseExit()
	{
		Target.SendMessage(FunctionName,false);
	}
}
