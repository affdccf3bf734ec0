/*
 * Each auto-spin count button shows m_iSpinNumber on its label, and a click passes that number to
 * the callback IG_SlotBar registers in its Start. With no callback set, clicks do nothing.
 */
using UnityEngine;

public class IG_SlotBarSpinNumBtn : MonoBehaviour 
{
	public int m_iSpinNumber;

	private SpinNumberBtnClickedCB m_SpinNumberBtnClickedCB = null;

	// Use this for initialization
	void Start () 
	{
		Transform labelTransform = this.gameObject.transform.Find("Label");
		UILabel label = labelTransform.gameObject.GetComponent<UILabel>();
		label.text = m_iSpinNumber.ToString();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnClick()
	{
		if(m_SpinNumberBtnClickedCB != null)
		{
			m_SpinNumberBtnClickedCB(m_iSpinNumber);
		}
	}


	public void SetSpinNumberBtnClickedCB(SpinNumberBtnClickedCB cb)
	{
		m_SpinNumberBtnClickedCB = cb;
	}
}
