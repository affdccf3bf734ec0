using System;
using System.Linq.Expressions;
using Bralefen.Serialization;

/// <summary>
/// 遊戲獎項 Class
/// </summary>
public class iG04_PrizeItem : Serializable
{
	/// <summary>
	/// 獎項位置
	/// </summary>
	public sbyte m_cPrizePosition;

	/// <summary>
	/// 主遊戲人物
	/// </summary>
	public sbyte m_cSymbolPeople;

	/// <summary>
	/// 主遊戲顏色
	/// </summary>
	public sbyte m_cSymbolColor;

	/// <summary>
	/// 獎項Odss
	/// </summary>
	public int m_iOdds;

	/// <summary>
	/// 取得遊戲獎項 Class 物件
	/// </summary>
	/// <param name="info"></param>
	public void GetObjectData(SerializationInfo info)
    {
        // Without a constructor every field starts at 0 until it is set. The odds are int, while
        // position, person and color must fit in sbyte.
        info.AddValue<sbyte>(() => m_cPrizePosition);
        info.AddValue<sbyte>(() => m_cSymbolPeople);
        info.AddValue<sbyte>(() => m_cSymbolColor);
        info.AddValue<int>(() => m_iOdds);
    }

	/// <summary>
	/// 遊戲獎項 字串表示法
	/// </summary>
	/// <returns></returns>
    public string toString()
    {
        return	"\n ========== PrizeItem ==========" +
                "\n 獎項位置 = " + m_cPrizePosition +
                "\n 主遊戲人物 = " + m_cSymbolPeople +
                "\n 主遊戲顏色 = " + m_cSymbolColor +
                "\n 獎項odds = " + m_iOdds +
                "\n ================================";
    }
}
