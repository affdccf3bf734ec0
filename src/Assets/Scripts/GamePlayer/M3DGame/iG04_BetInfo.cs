using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Bralefen.Serialization;

/// <summary>
/// 遊戲押注 Class
/// </summary>
public class iG04_BetInfo : Serializable
{
	/// <summary>
	/// 遊戲押注
	/// </summary>
	public List<int> m_vecBetList;

	/// <summary>
	/// 建構式
	/// </summary>
	public iG04_BetInfo()
    {
        m_vecBetList = new List<int>();

        // The list always starts with 15 zero entries, so indexes 0 to 14 can be assigned directly
        // without Add.
        for (int k = 0; k < 15; k++)
        {
            m_vecBetList.Add(0);
        }
    }

	/// <summary>
	/// 取得遊戲押注 Class 物件
	/// </summary>
	/// <param name="info"></param>
	public void GetObjectData(SerializationInfo info)
    {
        // Only the bet list is added. Its length is whatever the list holds at that moment.
        info.AddValue<List<int>>(() => m_vecBetList);
    }
	
	/// <summary>
	/// 遊戲押注 字串表示法
	/// </summary>
	/// <returns></returns>
    public string toString()
    {
        return "\n ========== BetInfo ==========" +
               "\n 遊戲押注 = " + iG_ArrayToString.toString(m_vecBetList) +
               "\n ===============================";
    }
}
