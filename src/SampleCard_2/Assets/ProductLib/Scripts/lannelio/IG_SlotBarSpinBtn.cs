/*
 * Tells a tap from a one-second hold: OnPress starts a timer, Update counts the held time, and
 * OnClick raises IG_SlotBar's click or hold flag.
 */
using UnityEngine;

public class IG_SlotBarSpinBtn : MonoBehaviour 
{
	private int m_iPressState;
	private double m_dPressTime;

	// Use this for initialization
	void Start () 
	{
		m_iPressState = 0;
		m_dPressTime = 0.0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_iPressState == 1)
		{
			m_dPressTime += Time.deltaTime;
			if(m_dPressTime >= 1.0)
			{
				m_dPressTime = 0.0;
				m_iPressState = 2;

				// Raises the hold flag at once. The click on release then finds state 0 and sets
				// nothing.
				OnClick();
			}
		}
	}

	void OnClick()
	{
		if(m_iPressState == 1)
		{
			IG_SlotBar.m_bSpinBtnClicked = true;
		}
		else if(m_iPressState == 2)
		{
			IG_SlotBar.m_bSpinBtnHoldPressed = true;
		}

		m_iPressState = 0;
		m_dPressTime = 0.0;
	}

	void OnPress(bool bpress)
	{
		if(bpress)
		{
			m_iPressState = 1;
		}
	}
}
