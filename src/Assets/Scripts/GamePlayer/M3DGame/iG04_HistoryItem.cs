using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Bralefen.Serialization;

/// <summary>
/// 遊戲歷史單項 Class
/// </summary>
public class iG04_HistoryItem : Serializable
{
	/// <summary>
	/// 主遊戲獎項
	/// </summary>
	public sbyte m_cPrizeType;

	/// <summary>
	/// 主遊戲人物
	/// </summary>
	public sbyte m_cSymbolPeople;

	/// <summary>
	/// 主遊戲顏色
	/// </summary>
	public sbyte m_cSymbolColor;

	/// <summary>
	/// 主遊戲燈號位置
	/// </summary>
	public sbyte m_cPosition;

	/// <summary>
	/// 主遊戲 20 格亮燈於 1 的位置
	/// </summary>
	public List<sbyte> m_vecHitLight;

	/// <summary>
	/// 百家樂的結果
	/// </summary>
	public sbyte m_cBaccaratPrize;

	/// <summary>
	/// 建構式
	/// </summary>
	public iG04_HistoryItem()
    {
        m_vecHitLight = new List<sbyte>();
    }

	/// <summary>
	/// 取得遊戲歷史單項 Class 物件
	/// </summary>
	/// <param name="info"></param>
    public void GetObjectData(SerializationInfo info)
    {
        // Every code field here is sbyte, so values must stay within -128 to 127.
        info.AddValue<sbyte>(() => m_cPrizeType);
        info.AddValue<sbyte>(() => m_cSymbolPeople);
        info.AddValue<sbyte>(() => m_cSymbolColor);
        info.AddValue<sbyte>(() => m_cPosition);
        info.AddValue<List<sbyte>>(() => m_vecHitLight);
        info.AddValue<sbyte>(() => m_cBaccaratPrize);
    }
	
	/// <summary>
	/// 遊戲歷史單項 字串表示法
	/// </summary>
	/// <returns></returns>
    public string toString()
    {
        int i;
        // An empty light list gives an empty string. The separator is skipped after the last
        // entry, so [1, 5] prints as "1, 5".
        int iCount = m_vecHitLight.Count;
        string strData = string.Empty;
        for (i = 0; i < iCount; i++)
        {
            strData += m_vecHitLight[i];
            if (i < iCount - 1)
            {
                strData += ", ";
            }
        }

        return "\n ========== HistoryItem ==========" +
               "\n 主遊戲獎項 = " + m_cPrizeType + ", 主遊戲角色 = " + m_cSymbolPeople + ", 主遊戲顏色 = " + m_cSymbolColor + ", 主遊戲燈號位置 = " + m_cPosition +
               "\n 主遊戲所有亮燈位置 = " + strData +
               "\n 百家樂獎項 = " + m_cBaccaratPrize;
    }
}
