/*
 * One entry of the cheat menu: on click it passes its key to the callback, if one is set, and
 * raises the panel's static flag so the panel closes on its next Update.
 */
using UnityEngine;

public class IG_CheatItemBtn : MonoBehaviour {

	private string m_sCBKey = string.Empty;
	private UILabel m_UILabel;
	private CheatItemBtnClickedCB m_CheatItemBtnClickedCB;

	// Use this for initialization
	void Start() 
	{
		if (m_UILabel == null) 
		{
			Transform Label = this.gameObject.transform.Find ("Label");
			m_UILabel = Label.gameObject.GetComponent<UILabel> ();
		}
	}
	
	// Update is called once per frame
	void Update() 
	{
		
	}

	void OnClick()
	{
		if (m_CheatItemBtnClickedCB != null)
			m_CheatItemBtnClickedCB (m_sCBKey);

		IG_CheatPanel.m_bCheatItemBtnClicked = true;
	}

	public void SetCheatItemText(string sItemText)
	{
		// Looks up the label here too, because IG_CheatPanel.AddItem sets the text right after
		// cloning, before Start has run.
		if(m_UILabel == null)
		{
			Transform Label = this.gameObject.transform.Find("Label");
			m_UILabel = Label.gameObject.GetComponent<UILabel>();
		}

		m_UILabel.text = sItemText;
	}

	public void SetCheatItemCBKey(string sCBKey)
	{
		m_sCBKey = sCBKey;
	}

	public void SetCheatItemBtnClickedCB(CheatItemBtnClickedCB cb)
	{
		m_CheatItemBtnClickedCB = cb;
	}
}
