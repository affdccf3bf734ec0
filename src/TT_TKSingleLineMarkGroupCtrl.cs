/*
 * Tints the line marks three ways: all full white, all dimmed to grey, or one index back to white,
 * which re-lights a single mark over a dimmed set.
 */
using UnityEngine;

public class TKSingleLineMarkGroupCtrl : MonoBehaviour 
{
    //---------------------------------
    public UISprite[] aryLineMark;
    //---------------------------------
    public void showAllLineMarkNormal()
    {
        for (int i=0 ; i<aryLineMark.Length ; i++)
        {
            aryLineMark[i].color = new Color32(255,255,255,255);
        }
    }
    //---------------------------------
    public void showAllLineMarkDark()
    {
        for (int i=0 ; i<aryLineMark.Length ; i++)
        {
            aryLineMark[i].color = new Color32(90,90,90,255);
        }
    }
    //---------------------------------
    public void showLineMarkLight(int nLineIndex)
    {
        // An index outside the array is ignored rather than throwing, so a bad line number leaves
        // every mark as it was.
        if (nLineIndex < 0 || nLineIndex >= aryLineMark.Length)
        {
            return;
        }
        aryLineMark[nLineIndex].color = new Color32(255,255,255,255);
    }
    //---------------------------------
}
