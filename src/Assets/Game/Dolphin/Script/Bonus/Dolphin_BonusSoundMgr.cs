/*
 * Maps integer sound keys to AudioSource components set in the inspector and plays their clips
 * through the shared SoundManager. The constructor builds the key list in the constants' order.
 * Awake then pairs m_vecSnd[i] with m_vecKey[i], so the inspector list must follow that same
 * order. The static Instance is set in Awake and cleared in OnDestroy. Play and PlayMusic hand
 * only the clip to SoundManager, while SetMute and Stop act on the registered AudioSource
 * components themselves.
 */
using UnityEngine;
using System.Collections.Generic;
using lannelio;

public class Dolphin_BonusSoundMgr : MonoBehaviour {
    public const int BONUS_START_BUBBLE     = 0;
    public const int BONUS_BGM1             = 1;
    public const int BONUS_BGM2             = 2;
    public const int CHEST_CLICK1           = 3;
    public const int CHEST_CLICK2           = 4;
    public const int SYMBOL_COIN            = 5;
    public const int SYMBOL_CORAL           = 6;
    public const int SYMBOL_PEARL           = 7;
    public const int SYMBOL_STAR            = 8;
    public const int SYMBOL_STAR_SHOW       = 9;
    public const int SYMBOL_EXIT            = 10;
    public const int NEXT_BUBBLE            = 11;
    public const int CHEST_OPEN             = 12;
    public const int BONUS_TAKE             = 13;
    public const int DOLPHIN_RELIVE         = 14;
    public const int DOLPHIN_SMILE          = 15;
    public const int YOU_WIN                = 16;
    /// <summary>
    /// Index i here is the key for m_vecSnd[i], so m_vecSnd can hold at most the 17 keys listed.
    /// </summary>
    private List<int>               m_vecKey;
    public  List<AudioSource>       m_vecSnd;
    private Dictionary<int, AudioSource>    m_dicSnd;
    public static Dolphin_BonusSoundMgr Instance = null;

    public Dolphin_BonusSoundMgr() {
        m_vecKey = new List<int>();
        m_vecKey.Add(BONUS_START_BUBBLE);
        m_vecKey.Add(BONUS_BGM1);
        m_vecKey.Add(BONUS_BGM2);
        m_vecKey.Add(CHEST_CLICK1);
        m_vecKey.Add(CHEST_CLICK2);
        m_vecKey.Add(SYMBOL_COIN);
        m_vecKey.Add(SYMBOL_CORAL);
        m_vecKey.Add(SYMBOL_PEARL);
        m_vecKey.Add(SYMBOL_STAR);
        m_vecKey.Add(SYMBOL_STAR_SHOW);
        m_vecKey.Add(SYMBOL_EXIT);
        m_vecKey.Add(NEXT_BUBBLE);
        m_vecKey.Add(CHEST_OPEN);
        m_vecKey.Add(BONUS_TAKE);
        m_vecKey.Add(DOLPHIN_RELIVE);
        m_vecKey.Add(DOLPHIN_SMILE);
        m_vecKey.Add(YOU_WIN);
    }
    private void Awake() {
        Instance = this;
        m_dicSnd = new Dictionary<int, AudioSource>();
        int iLen = m_vecSnd.Count;
        // A null entry is logged and skipped, so its key never enters the dictionary: getSound
        // returns null for it, and Play or PlayMusic log a warning instead.
        for (int i = 0; i < iLen; ++i) {
            if (m_vecSnd[i] != null) {
                m_dicSnd.Add(m_vecKey[i], m_vecSnd[i]);
            } else {
                Debug.LogError("Bonus音效機第 index = " + i + " 是null喔!!");
            }
        }
    }
    private void Start() {
        enabled = false;
    }
    private void OnDestroy() {
        Instance = null;
    }
    public void SetMute( bool bHaveMusic ) {
        // true unmutes every registered source and false mutes them; keys whose source was null
        // are untouched.
        bool bMute = (bHaveMusic == false);
        foreach (KeyValuePair<int, AudioSource> item in m_dicSnd) {
            item.Value.mute = bMute;
        }
    }
    /// <summary>
    /// Works at the SoundManager level, independent of which keys are registered here.
    /// </summary>
    public void StopAll() {
        SoundManager.Instance().StopSound();        // 停止所有sound
        SoundManager.Instance().RemoveMusic();      // 停止musci
    }
    /// <summary>
    /// Returns null for any key that is not registered, including one whose source was null in
    /// Awake.
    /// </summary>
    public AudioSource getSound( int key ) {
        if (m_dicSnd.ContainsKey(key)) {
            return m_dicSnd[key];
        } else {
            return null;
        }
    }
    public void Play( int key ) {
        if (m_dicSnd.ContainsKey(key)) {
            SoundManager.Instance().PlaySound(m_dicSnd[key].clip);
        } else {
            DebugConsole.LogWarning("沒有攝影 key = " + key + "攝這個音效!");
        }
    }
    public void PlayDelay( int key, float delayTime ) {
        if (m_dicSnd.ContainsKey(key)) {
            SoundManager.Instance().PlaySound(m_dicSnd[key].clip);
        } else {
            DebugConsole.LogWarning("沒有攝影 key = " + key + "攝這個音效!");
        }
    }
    /// <summary>
    /// Calls Stop on the registered AudioSource directly, without going through SoundManager; an
    /// unknown key is ignored with no warning.
    /// </summary>
    public void Stop( int key ) {
        if (m_dicSnd.ContainsKey(key)) {
            m_dicSnd[key].Stop();
        }
    }
    public void PlayMusic( int key ) {
        if (m_dicSnd.ContainsKey(key)) {
            SoundManager.Instance().PlayMusic(m_dicSnd[key].clip);
        } else {
            DebugConsole.LogWarning("沒有攝影 key = " + key + "攝這個音效!");
        }
    }
}
