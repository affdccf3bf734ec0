/*
 * At Start, finds the scene object named UIDisk and gives each direct child a BoxCollider and a
 * UIDiskButton wired to UIDiskController, making the children clickable betting spots, and
 * collects them in ChildList.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIDiskControl : MonoBehaviour {
	public  GameObject UIDiskController;
	public  Texture    NormalTexture;
	public  Texture    SlipTexture;
	public  Texture    PressTexture;
	
	GameObject UiDisk;
	List<Transform> ChildList;
	// Use this for initialization
	void Start () {
		ChildList = new List<Transform>();
		//攫取子遊戲物件
		//彙整所有子遊戲物件成List
		UiDisk  = GameObject.Find("UIDisk");
		int i = UiDisk.transform.childCount;
		foreach(Transform t in UiDisk.transform) {
			t.gameObject.AddComponent("BoxCollider");
			t.gameObject.AddComponent("UIDiskButton");
			UIDiskButton aa = t.GetComponent<UIDiskButton>();
			// The button is added at runtime and has no Inspector value, so its controller must be
			// set here before any click sends a message.
			aa.UIDiskController = UIDiskController;
			ChildList.Add(t);
		}
	}
}
