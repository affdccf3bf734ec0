using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Bralefen.Serialization;

/// <summary>
/// 遊戲獎項 Class
/// </summary>
public class iG04_PrizeInfo : Serializable
{
	/// <summary>
	/// Bonus分數
	/// </summary>
	public int m_iBonusValue;

	/// <summary>
	/// 敵人slot
	/// </summary>
	public List<sbyte> m_vecEnemySlot;

	/// <summary>
	/// 主遊戲獎項清單
	/// </summary>
	public List<iG04_PrizeItem> m_vecPrizeItemList;

	/// <summary>
	/// 主遊戲獎項
	/// </summary>
	public sbyte m_cPrizeType;

	/// <summary>
	/// 百家樂獎項
	/// </summary>
	public sbyte m_cBaccaratPrize;

	/// <summary>
	/// 百家樂倍率
	/// </summary>
	public sbyte m_cBaccaratOdds;

	/// <summary>
	/// 建構式
	/// </summary>
	public iG04_PrizeInfo()
    {
        // Both lists start empty rather than null, so callers can add items right after
        // construction.
        m_vecEnemySlot = new List<sbyte>();
        m_vecPrizeItemList = new List<iG04_PrizeItem>();
    }

	/// <summary>
	/// 取得遊戲獎項 Class 物件
	/// </summary>
	/// <param name="info"></param>
	public void GetObjectData(SerializationInfo info)
    {
        // The bonus value is the only int here. The enemy slots and the result codes are sbyte,
        // limited to -128 to 127.
        info.AddValue<int>(() => m_iBonusValue);
        info.AddValue<List<sbyte>>(() => m_vecEnemySlot);
        info.AddValue<List<iG04_PrizeItem>>(() => m_vecPrizeItemList);
        info.AddValue<sbyte>(() => m_cPrizeType);
        info.AddValue<sbyte>(() => m_cBaccaratPrize);
        info.AddValue<sbyte>(() => m_cBaccaratOdds);
    }
	
	/// <summary>
	/// 遊戲獎項 字串表示法
	/// </summary>
	/// <returns></returns>
    public string toString()
    {
        return "\n ========== PrizeInfo ==========" +
               "\n Bonus分數 = " + m_iBonusValue +
               "\n 敵人slot = " + m_vecEnemySlot +
               "\n 主遊戲獎項清單 = " + m_vecPrizeItemList +
               "\n 主遊戲獎項 = " + m_cPrizeType +
               "\n 百家樂獎項 = " + m_cBaccaratPrize +
               "\n 百家樂倍率 = " + m_cBaccaratOdds +
               "\n ================================";
    }
}
