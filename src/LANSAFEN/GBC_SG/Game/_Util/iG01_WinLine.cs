/*
 * Holds one winning line's result: a line index, a win amount and one byte per symbol.
 * GetObjectData registers these three fields with the Bralefen SerializationInfo, and toString
 * builds a text dump for logging.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Bralefen.Serialization;

public class iG01_WinLine : Serializable
{	
    public int m_lineIndex;
    public int m_lineWin;
    public List<byte> m_isSymbolWin;

    public iG01_WinLine()
    {
        m_isSymbolWin = new List<byte>();
    }

    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_lineIndex);
        info.AddValue(() => m_lineWin);
        info.AddValue(() => m_isSymbolWin);
    }
	
	public string toString() {
		string tmpStr = string.Empty;
		int len = m_isSymbolWin.Count;
		for(int i=0;i<len;i++) {
			// Each byte is followed by ", ", the last one included.
			tmpStr = tmpStr + m_isSymbolWin[i] + ", ";
		}
		return "===== WinLine =====\n"
				+"lineIndex = " + m_lineIndex + "\n"
				+"m_lineWin = " + m_lineWin + "\n"
				+"m_isSymbolWin = " + tmpStr;
	}
}
