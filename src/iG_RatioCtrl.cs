/*
 * Holds one shared credit-to-cent ratio in a singleton. The instance methods use that stored ratio
 * when the caller passes -1, and the static versions always need an explicit ratio. With ratio
 * 100, 5 credits become 500 cents, and 250 cents become 2 credits because integer division
 * truncates.
 */
using UnityEngine;

public class iG_RatioCtrl
{
	private static iG_RatioCtrl m_Instance = new iG_RatioCtrl();
	public static iG_RatioCtrl Instance {get {return m_Instance;}}
	
	// -------------------------------------
	// 幣值的比值
	// -------------------------------------
	private int m_iRatio = -1;
	public int Ratio { 
		get {
			return m_iRatio;
		}
		set {
			m_iRatio = value;
		}
	}

	// -------------------------------------
	// credit to cent
	// -------------------------------------
	public int CreditToCent(int _credit, int ratio = -1)
	{
		// Zero returns 0 before any ratio check, so zero converts even when no ratio has been set.
		if (_credit == 0)
		{
			return 0;
		}

		if (ratio == -1)
		{
			if (m_iRatio == -1)
			{
				// This only logs; execution continues to the multiplication below.
				Debug.LogError("請先設定幣值比");
			}
			else
			{
				ratio = m_iRatio;
			}
		}

		return ratio * _credit;
	}

	// -------------------------------------
	// cent to credit 
	// -------------------------------------
	public int CentToCredit(int _cent, int ratio = -1)
	{
		if (_cent == 0)
		{
			return 0;
		}

		if (ratio == -1)
		{
			if (m_iRatio == -1)
			{
				Debug.LogError("請先設定幣值比");
			}
			else
			{
				ratio = m_iRatio;
			}
		}

		// Integer division truncates, for example 199 cents at ratio 100 gives 1 credit.
		return _cent / ratio;
	}

	// -------------------------------------
	// credit to cent static version
	// -------------------------------------
	public static int creditToCent(int _credit, int ratio)
	{
		return ratio * _credit;
	}
	
	// -------------------------------------
	// cent to credit static version
	// -------------------------------------
	public static int centToCredit(int _cent, int ratio)
	{
		return _cent / ratio;
	}
}
