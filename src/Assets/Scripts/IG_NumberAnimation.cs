/*
 * Rolls a UILabel's number from its shown value to a target over m_dRollingTime seconds (1 by
 * default) and formats it with m_sNumDisplayType. Each setter stores the start value and a linear
 * rate through SetIncreaseRate. Update then adds rate times elapsed time, clamps at the target and
 * calls the finish callback. The Now variants jump at once, and integer mode truncates inputs and
 * steps.
 */
using UnityEngine;

public class IG_NumberAnimation : MonoBehaviour
{
	public string m_sNumDisplayType = "N0"; //N代表數字
	public bool m_bInteger = true; //預設是否為整數
	
	private UILabel m_targetUILabel;
	private double m_dCurrentNumber;
	private double m_dTargetNumber;
	private double m_dIncreaseRate;
	private double m_dRollingTime = 1f; //滾動為1秒
	private double m_dRollingPassTime;
	private double m_dOrgNumber;

	private FinishRollingCB m_FinishRollingCB;

	// Use this for initialization
	void Start() 
	{
		Init ();
	}

	protected void Init()
	{
		if (m_targetUILabel == null) 
		{
			m_targetUILabel = this.GetComponent<UILabel>();

			if(m_targetUILabel != null)
			{
				// The label's starting text must parse as a number, or double.Parse throws.
				m_dCurrentNumber = double.Parse(m_targetUILabel.text);
				m_dTargetNumber = m_dCurrentNumber;
			}
		}

		SetNumberToUILabel ();
	}
	
	// Update is called once per frame
	void Update() 
	{
		if (m_targetUILabel != null) 
		{
			if(m_dCurrentNumber != m_dTargetNumber)
			{
				m_dRollingPassTime += Time.deltaTime;

				if(m_bInteger)
					m_dCurrentNumber = m_dOrgNumber + (long)(m_dIncreaseRate * m_dRollingPassTime);
				else
					m_dCurrentNumber = m_dOrgNumber + m_dIncreaseRate * m_dRollingPassTime;

				//停止增加或減少數字
				if((m_dIncreaseRate > 0 && m_dCurrentNumber >= m_dTargetNumber) || 
				   (m_dIncreaseRate < 0 && m_dCurrentNumber <= m_dTargetNumber))
				{
					// Snapping to the target ends the roll, because Update works only while the
					// two values differ.
					m_dCurrentNumber = m_dTargetNumber;

					if(m_FinishRollingCB != null)
						m_FinishRollingCB();
				}

				SetNumberToUILabel();
			}
		}
	}

	public void SetTargetNumber(double dTargetNumber)
	{
		// The cast truncates toward zero: 3.7 becomes 3 and -3.7 becomes -3.
		if (m_bInteger)
			dTargetNumber = (long)dTargetNumber;

		m_dTargetNumber = dTargetNumber;
		// Restarts the roll from the value shown now, so a new target set mid-roll continues from
		// there.
		SetIncreaseRate(m_dCurrentNumber, m_dTargetNumber);

		//如果是減號必須小於..反之亦然
		if ((m_dIncreaseRate > 0 && m_dTargetNumber < m_dCurrentNumber) || 
		   (m_dIncreaseRate < 0 && m_dTargetNumber > m_dCurrentNumber)) {
			SetTargetNumberNow (dTargetNumber);

			if (m_FinishRollingCB != null)
				m_FinishRollingCB ();
		}
	}

	public void SetTargetNumberNow(double dTargetNumber)
	{
		if (m_bInteger)
			dTargetNumber = (long)dTargetNumber;

		m_dCurrentNumber = dTargetNumber;
		m_dTargetNumber = dTargetNumber;
		SetIncreaseRate(m_dCurrentNumber, m_dTargetNumber);
		SetNumberToUILabel();
	}
	
	public void AddTargetNumber(double dAddTargetNumber)
	{	
		if (m_bInteger)
			dAddTargetNumber = (long)dAddTargetNumber;
		
		// Adds to the shown value, not to the old target, so the unfinished part of a roll in
		// progress is dropped.
		m_dTargetNumber = m_dCurrentNumber + dAddTargetNumber;
		SetIncreaseRate(m_dCurrentNumber, m_dTargetNumber);

		//如果是減號必須小於..反之亦然
		if ((m_dIncreaseRate > 0 && m_dTargetNumber < m_dCurrentNumber) || 
		   (m_dIncreaseRate < 0 && m_dTargetNumber > m_dCurrentNumber)) {
			SetTargetNumberNow (m_dTargetNumber);

			if(m_FinishRollingCB != null)
				m_FinishRollingCB();
		}
	}
	
	public void AddTargetNumberNow(double dAddTargetNumber)
	{
		if (m_bInteger)
			dAddTargetNumber = (long)dAddTargetNumber;

		// Both values shift by the same amount, so a roll in progress keeps its remaining distance
		// but restarts its timer.
		m_dCurrentNumber = m_dCurrentNumber + dAddTargetNumber;
		m_dTargetNumber = m_dTargetNumber + dAddTargetNumber;
		SetIncreaseRate(m_dCurrentNumber, m_dTargetNumber);
		SetNumberToUILabel();
	}

	public double GetNumber ()
	{
		// Returns the target, not the shown value, so during a roll it reports where the number
		// will end.
		return m_dTargetNumber;
	}
	
	private void SetNumberToUILabel()
	{
		if (m_targetUILabel != null) 
		{
			m_targetUILabel.text = m_dCurrentNumber.ToString(m_sNumDisplayType);
		}
	}

	//ex: 如果當前 0, 目標值100, 則dIncreaseRate = (100 - 0) / 1 單位(分子分母同除1)
	private void SetIncreaseRate(double dOrgNumber, double dTargetNumber)
	{
		// A roll from 0 to 100 with a rolling time of 2 gives a rate of 50 per second.
		m_dIncreaseRate = (dTargetNumber - dOrgNumber) / m_dRollingTime;
		m_dRollingPassTime = 0;
		m_dOrgNumber = dOrgNumber;
	}

	public void SetRollingTime(double dRollingTime)
	{
		// Zero or negative times are ignored, which keeps the divisor positive; a new time takes
		// effect at the next target change.
		if (dRollingTime > 0)
			m_dRollingTime = dRollingTime;
	}

	public void SetFinishRollingCB(FinishRollingCB cb)
	{
		m_FinishRollingCB = cb;
	}
}
