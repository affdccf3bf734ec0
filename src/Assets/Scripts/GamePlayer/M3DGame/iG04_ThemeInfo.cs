using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Bralefen.Serialization;

/// <summary>
/// 主題資訊 Class
/// </summary>
public class iG04_ThemeInfo : Serializable
{
	/// <summary>
	/// 押注時間
	/// </summary>
	public int m_iBetTime;

	/// <summary>
	/// 最小門檻
	/// </summary>
	public int m_iMinGate;

	/// <summary>
	/// 最大門檻
	/// </summary>
	public int m_iMaxGate;

	/// <summary>
	/// 最小押注
	/// </summary>
	public int m_iMinBet;

	/// <summary>
	/// 最大押注
	/// </summary>
	public int m_iMaxBet;

	/// <summary>
	/// 主遊戲最小押注
	/// </summary>
	public int m_iMainMinBet;

	/// <summary>
	/// 主遊戲最大押注
	/// </summary>
	public int m_iMainMaxBet;

	/// <summary>
	/// 百家樂最小押注
	/// </summary>
	public int m_iBaccaratMinBet;

	/// <summary>
	/// 百家樂最大押注
	/// </summary>
	public int m_iBaccaratMaxBet;

	/// <summary>
	/// 幣值比
	/// </summary>
	public int m_iMoneyRatio;

	/// <summary>
	/// 閒置局數
	/// </summary>
	public int m_iIdleRound;

	/// <summary>
	/// 莊、閒最大押注[不同幣別的最大押注] (此欄位並非會送回中央)
	/// </summary>
	private List<int> m_vecBankPlayerMax;

	/// <summary>
	/// 和最大押注[不同幣別的最大押注] (此欄位並非會送回中央)
	/// </summary>
	private List<int> m_vecDrawMax;

	/// <summary>
	/// 建構式
	/// </summary>
	public iG04_ThemeInfo()
    {
        // The two tables are index-aligned: entry i of m_vecDrawMax is the draw limit for the
        // bank/player limit at entry i of m_vecBankPlayerMax. Both are private and set only here.
        m_vecBankPlayerMax = new List<int>
        {
            500,
            1000,
            2000,
            5000,
            9900
        };

        m_vecDrawMax = new List<int>
        {
            100,
            200,
            400,
            1000,
            2000
        };
    }

	/// <summary>
	/// 取得主題資訊 Class 物件
	/// </summary>
	/// <param name="info"></param>
	public void GetObjectData(SerializationInfo info)
    {
        // Only these eleven int settings are added. The two limit tables are never included.
        info.AddValue<int>(() => m_iBetTime);
        info.AddValue<int>(() => m_iMinGate);
        info.AddValue<int>(() => m_iMaxGate);
        info.AddValue<int>(() => m_iMinBet);
        info.AddValue<int>(() => m_iMaxBet);
        info.AddValue<int>(() => m_iMainMinBet);
        info.AddValue<int>(() => m_iMainMaxBet);
        info.AddValue<int>(() => m_iBaccaratMinBet);
        info.AddValue<int>(() => m_iBaccaratMaxBet);
        info.AddValue<int>(() => m_iMoneyRatio);
        info.AddValue<int>(() => m_iIdleRound);
    }
	
	/// <summary>
	/// 主題資訊 字串表示法
	/// </summary>
	/// <returns></returns>
    public string toString()
    {
        return "\n ========== ThemeInfo ==========" +
               "\n 押注時間 = " + m_iBetTime +
               "\n 最小門檻 = " + m_iMinGate +
               "\n 最大門檻 = " + m_iMaxGate +
               "\n 最小押注 = " + m_iMinBet +
               "\n 最大押注 = " + m_iMaxBet +
               "\n 主遊戲最小押注 = " + m_iMainMinBet +
               "\n 主遊戲最大押注 = " + m_iMainMaxBet +
               "\n 百家樂最小押注 = " + m_iBaccaratMinBet +
               "\n 百家樂最大押注 = " + m_iBaccaratMaxBet +
               "\n 幣值比 = " + m_iMoneyRatio +
               "\n 閒置局數 = " + m_iIdleRound +
               "\n ===============================";
    }

	/// <summary>
	/// 取得不同幣別的和最大押注
	/// </summary>
	/// <returns></returns>
	public int getDrawMaxBet()
    {
        // If m_iBaccaratMaxBet matches no bank/player limit, the first draw limit (100) is
        // returned.
        int iMaxBet = m_vecDrawMax[0];
        // The loop runs over the bank/player list, so m_vecDrawMax needs at least as many entries.
        // For example, a max bet of 2000 matches index 2 and gives 400, while 3000 matches nothing
        // and gives 100.
        for (int i = 0, iMaxCount = m_vecBankPlayerMax.Count; i < iMaxCount; i++)
        {
            if (m_iBaccaratMaxBet == m_vecBankPlayerMax[i])
            {
                iMaxBet = m_vecDrawMax[i];
                break;
            }
        }

        return iMaxBet;
    }
}
