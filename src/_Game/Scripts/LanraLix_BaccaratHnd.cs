/*
 * Cycles one NGUI sprite through three sprite names (bank, tie, player) to animate a spinning
 * result, then settles on a chosen one. init resets the index, hides the sprite and rewinds its
 * fade-in tween. The caller drives the spin by calling runUpdate repeatedly: the first call after
 * init shows the sprite with a 0→1 alpha fade, and every call shows the current name and advances
 * the index modulo 3. stopUpdate then sets the final name by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanraLix_BaccaratHnd : MonoBehaviour
{
    public UISprite m_spt;
    public string m_szBank;
    public string m_szTie;
    public string m_szPlayer;
    /// <summary>
    /// Read only in Awake to set the fade duration, so changing it afterwards does not affect the
    /// existing tween.
    /// </summary>
    public float DEF_SHOW_TIME = 0.3f;

    private int m_iIndex;
    private List<string> m_vecName;
    private GameObject m_go;
    private TweenAlpha m_twAlpha;

    void Awake()
    {
        if (this.m_spt == null)
        {
            Debug.LogError("請先把負責顯示[庄和閑]的圖片元件拖進來");
        }
        if (this.m_szBank == string.Empty)
        {
            Debug.LogError("請先設定[庄]的圖片名");
        }
        if (this.m_szTie == string.Empty)
        {
            Debug.LogError("請先設定[和]的圖片名");
        }
        if (this.m_szPlayer == string.Empty)
        {
            Debug.LogError("請先設定[閑]的圖片名");
        }

        this.m_go = this.m_spt.gameObject;
        // This order fixes the index meaning used by runUpdate and stopUpdate: 0 bank, 1 tie, 2
        // player.
        this.m_vecName = new List<string>() { this.m_szBank, this.m_szTie, this.m_szPlayer };

        // A new TweenAlpha is added to the sprite's object and kept disabled until the first
        // runUpdate after init.
        this.m_twAlpha = this.m_spt.gameObject.AddComponent<TweenAlpha>();
        this.m_twAlpha.enabled = false;
        this.m_twAlpha.from = 0f;
        this.m_twAlpha.to = 1f;
        this.m_twAlpha.duration = this.DEF_SHOW_TIME;
        this.m_twAlpha.style = UITweener.Style.Once;
    }

    void Start()
    {
        this.enabled = false;
    }

    public void init()
    {
        this.m_iIndex = 0;
        this.m_spt.spriteName = this.m_vecName[0];
        this.m_go.SetActive(false);
        // Rewinding to from = 0 makes the next first runUpdate fade in again instead of appearing
        // at full alpha.
        this.m_twAlpha.ResetToBeginning();
    }
    public void clear()
    {
        this.init();
    }

    public void runUpdate()
    {
        // Only true on the first call after init, because init deactivated the object; later calls
        // only swap the sprite.
        if (!this.m_go.activeInHierarchy)
        {
            this.m_twAlpha.enabled = true;
            this.m_go.SetActive(true);
        }

        this.m_spt.spriteName = this.m_vecName[this.m_iIndex];
        // Example: index 2 shows the player sprite, and the next call starts over at 0.
        this.m_iIndex = (this.m_iIndex + 1) % 3;
    }

    public void stopUpdate(int index)
    {
        // index is not checked, so a value outside 0..2 makes the List indexer throw
        // ArgumentOutOfRangeException.
        this.m_spt.spriteName = this.m_vecName[index];
    }
}
