/*
 * Writes the first three strings of a list into three labels; the list needs at least three
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITableLimits : MonoBehaviour {
	
	public UILabel[] mContent = new UILabel[3];
	
	// Use this for initialization
	void Start () {
	}
	
	public void SetContent(List<string> content)
	{
		mContent[0].text = content[0];
		mContent[1].text = content[1];
		mContent[2].text = content[2];
	}
}
