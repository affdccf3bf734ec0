/*
 * Shows and hides the game's info pages through the base handler, and plays the info sound each
 * time they open.
 */
using UnityEngine;

// 遊戲說明頁, 由 iG_ShowInfoHnd 換頁; TKInfoBtn 是它的關閉鈕
public class TKInfoCtrl : iG_ShowInfoHnd 
{
    //---------------------------------
    public void ShowInfoEntry()
    {
        show();
        ThreeKingdom_GlobalResource.Instance.SndMgr.Sound_Info_Enable();
    }
    //---------------------------------
    public void HideInfo()
    {
        clear();
    }
    //---------------------------------
}
