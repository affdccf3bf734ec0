/*
 * Hides every drawn line at once, or shows or hides one line by its index, through the base line
 * handler.
 */
using UnityEngine;

// 9條線的畫線, 由 iG_ShowLineHnd 依序號顯示或隱藏
public class TKLineDrawGroupCtrl : iG_ShowLineHnd 
{
    //---------------------------------
    public void HideAllLineDraw()
    {
        clear();
    }
    //---------------------------------
    public void setLineDrawActive(int nLineIndex, bool bFlag)
    {
        ShowLine(nLineIndex, bFlag);
    }
    //---------------------------------
}
