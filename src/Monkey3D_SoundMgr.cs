using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using lannelio;

/// <summary>
/// Wraps SoundManager. It tracks a single delayed play and a time window shared by setWaitPlayTime
/// and WaitPlay.
/// </summary>
public class Monkey3D_SoundMgr : MonoBehaviour
{
    /// <summary>
    /// 音量 0~1
    /// </summary>
    public readonly float DEF_BGM_VOLUME = 0.5f;
    /// <summary>
    /// 通常遊戲Buy專用
    /// 2015/11/18 修正
    /// 共有4張不同的圖檔，目前暫定更改為idx1 = FREE GAME, idx2 = ALL BET, idx3 = FREE BET, idx4 = BATTLE
    /// </summary>
    public List<AudioClip> BGM_NORMAL;

    /// <summary>
    /// 主遊戲協輔玩法1(蜘蛛)
    /// </summary>
    public AudioClip BGM_SPIDER;
    /// <summary>
    /// 主遊戲協輔玩法2(公主)
    /// </summary>
    public AudioClip BGM_PRINCESS;
    /// <summary>
    /// 主遊戲協輔玩法3(龍)
    /// </summary>
    public AudioClip BGM_DRAGON;
    /// <summary>
    /// 主遊戲協輔玩法4(神)
    /// </summary>
    public AudioClip BGM_GOD;

    /// <summary>
    /// 通常Buy下注 - 倍率(x1, x5, x10, x20, x50, x100)
    /// </summary>
    public List<AudioClip> NOR_SE_BET;
    /// <summary>
    /// 通常Buy下注 - 確認(收藏音效8_a)
    /// </summary>
    public AudioClip NOR_SE_CONFIRM;
    /// <summary>
    /// 通常Buy下注 - 重設(收藏音效8_a)
    /// </summary>
    public AudioClip NOR_SE_CLEAR;
    /// <summary>
    /// 通常Buy下注 - 通常下注錯誤
    /// </summary>
    public AudioClip NOR_SE_ERR;
    /// <summary>
    /// 通常Buy下注 - 點擊按鈕音
    /// </summary>
    public AudioClip NOR_SE_BTN;
    /// <summary>
    /// 通常Buy下注 - 奪走按鈕
    /// </summary>
    public AudioClip NOR_SE_TAKE;

    /// <summary>
    /// 通常Buy中獎 - 燈光下注開跑(啟動怕死魔的大轉輪)
    /// </summary>
    public AudioClip NOR_SE_LIGHT_START;
    /// <summary>
    /// 通常Buy中獎 - 轉輪燈光聲-奔跑(啟動怕死魔的大轉輪)
    /// </summary>
    public AudioClip NOR_SE_LIGHT_RUN;
    /// <summary>
    /// 通常Buy中獎 - 當主機收到停止訊號 燈光會刻意問所有人是否停止 ，並播放此效果(轉輪2停止怕死魔在動)
    /// </summary>
    public AudioClip NOR_SE_LIGHT_STOPING;
    /// <summary>
    /// 通常Buy中獎 - 所有燈光結束(怕死魔轉輪停止: 轉輪還在晃)
    /// </summary>
    public AudioClip NOR_SE_LIGHT_STOP;
    /// <summary>
    /// 通常Buy中獎 - 321倒數-ding ding ding(倒數開始320，注單倒數story2音效)
    /// </summary>
    public AudioClip NOR_SE_CD321;
    /// <summary>
    /// 通常Buy中獎 - 轉輪啟動聲音【輪子滾動聲】(轉輪2開跑，眾音效)
    /// </summary>
    public AudioClip NOR_SE_REEL;
    /// <summary>
    /// 通常Buy中獎 - 靠近戰鬥進入入口
    /// </summary>
    public AudioClip NOR_SE_INTO_BATTLE;
    /// <summary>
    /// 通常Buy中獎 - 倒數時間到(注單story2的第一秒音效)
    /// </summary>
    public AudioClip NOR_SE_TIMEOUT;
    /// <summary>
    /// 通常Buy中獎 - 遊戲倍數變化
    /// </summary>
    public AudioClip NOR_SE_CHG_RATE;
    /// <summary>
    /// 通常Buy中獎 - 續幣-【Rebet】(啟動怕死魔的大轉輪)
    /// </summary>
    public AudioClip NOR_SE_REBET;
    /// <summary>
    /// 通常Buy中獎 - 轉輪開始(注單收藏14_b)
    /// </summary>
    public AudioClip NOR_SE_WIN_RUN;
    /// <summary>
    /// 通常Buy中獎 - 轉輪停止(注單收藏14_D)
    /// </summary>
    public AudioClip NOR_SE_WIN_STOP;
    /// <summary>
    /// 通常Buy中獎 - 結算報獎框持續音(注單收藏14_E)
    /// </summary>
    public AudioClip NOR_SE_WIN_END;
    /// <summary>
    /// 通常Buy中獎 - 報獎命中前置音 3Sec
    /// </summary>
    public AudioClip NOR_SE_WIN_HIT;
    /// <summary>
    /// 通常Buy中獎 - 命中元素(猴子:Monkey)
    /// </summary>
    public AudioClip NOR_SE_SYMBOL_MONKEY;
    /// <summary>
    /// 通常Buy中獎 - 命中元素(和尚:Monk)
    /// </summary>
    public AudioClip NOR_SE_SYMBOL_MONK;
    /// <summary>
    /// 通常Buy中獎 - 報獎框停止表演前奏。收佔90%音量(名字音效)
    /// </summary>
    public AudioClip NOR_SE_SYMBOL_BOY;
    /// <summary>
    /// 通常Buy中獎 - 轉輪獎項爆開(公牛:Bull)
    /// </summary>
    public AudioClip NOR_SE_SYMBOL_BULL;
    /// <summary>
    /// 通常Buy中獎 - 報獎框停止表廉價。收佔70%音量。(注單收藏5_b)
    /// </summary>
    public AudioClip NOR_SE_RUSULT_FRAME;
    /// <summary>
    /// 通常Buy中獎 - 大獎(退場特效)
    /// </summary>
    public AudioClip NOR_SE_AWARD_BIG;
    /// <summary>
    /// 通常Buy中獎 - 遊戲畫面VS
    /// </summary>
    public AudioClip NOR_SE_VS;
    /// <summary>
    /// 通常Buy中獎 - 出現bonus符號
    /// </summary>
    public AudioClip NOR_SE_BONUS_SHOW;
    /// <summary>
    /// 通常Buy中獎 - bonus符號落定
    /// </summary>
    public AudioClip NOR_SE_BONUS_STOP;

    /// <summary>
    /// 自由遊戲 - Bounes Hit 聲音: 火環版音效
    /// </summary>
    public AudioClip FT_SE_HIT;
    /// <summary>
    /// 自由遊戲 - Bounes Hit 聲音: 一般音效
    /// </summary>
    public AudioClip FT_SE_NORMAL;
    /// <summary>
    /// 自由遊戲 - Bounes Hit 聲音: Boss失敗時
    /// </summary>
    public AudioClip FT_SE_LOSE;
    /// <summary>
    /// 自由遊戲 - Bounes Hit 聲音: Boss勝利時，猴子勝利時的音效
    /// </summary>
    public AudioClip FT_SE_MONKEY_WIN;
    /// <summary>
    /// 自由遊戲 - Bounes Hit 聲音: 棍
    /// </summary>
    public AudioClip FT_SE_STICK;
    /// <summary>
    /// 自由遊戲 - Bounes Hit 聲音: 火焰
    /// </summary>
    public AudioClip FT_SE_FIRE;
    /// <summary>
    /// 自由遊戲 - Bounes Hit 聲音: 寒冰
    /// </summary>
    public AudioClip FT_SE_ICE;
    /// <summary>
    /// 自由遊戲 - Bounes Hit 聲音: 流沙
    /// </summary>
    public AudioClip FT_SE_WIND;
    /// <summary>
    /// 自由遊戲 - Bounes Hit 聲音: 毒霧
    /// </summary>
    public AudioClip FT_SE_POISON;
    /// <summary>
    /// 自由遊戲 - 大獎
    /// </summary>
    public AudioClip FT_SE_BIG_WIN;

    /// <summary>
    /// 通常Buy語音 - 請下注
    /// </summary>
    public AudioClip NOR_VOICE_PLEASE_BET;
    /// <summary>
    /// 通常Buy語音 - 停止下注
    /// </summary>
    public AudioClip NOR_VOICE_STOP_BET;
    /// <summary>
    /// 通常Buy語音 - 莊
    /// </summary>
    public AudioClip NOR_VOICE_BAKER;
    /// <summary>
    /// 通常Buy語音 - 和
    /// </summary>
    public AudioClip NOR_VOICE_TIE;
    /// <summary>
    /// 通常Buy語音 - 閒
    /// </summary>
    public AudioClip NOR_VOICE_PLEAYER;

    /// <summary>
    /// 單一輪牌 - 紅牌
    /// </summary>
    public AudioClip NOR_VOICE_MONKEY_R;
    /// <summary>
    /// 單一輪牌 - 綠牌
    /// </summary>
    public AudioClip NOR_VOICE_MONKEY_G;
    /// <summary>
    /// 單一輪牌 - 黃牌
    /// </summary>
    public AudioClip NOR_VOICE_MONKEY_Y;
    /// <summary>
    /// 雙輪獎牌 - 紅牌
    /// </summary>
    public AudioClip NOR_VOICE_BOY_R;
    /// <summary>
    /// 雙輪獎牌 - 綠牌
    /// </summary>
    public AudioClip NOR_VOICE_BOY_G;
    /// <summary>
    /// 雙輪獎牌 - 黃牌
    /// </summary>
    public AudioClip NOR_VOICE_BOY_Y;
    /// <summary>
    /// 三輪獎牌 - 紅牌
    /// </summary>
    public AudioClip NOR_VOICE_MONK_R;
    /// <summary>
    /// 三輪獎牌 - 綠牌
    /// </summary>
    public AudioClip NOR_VOICE_MONK_G;
    /// <summary>
    /// 三輪獎牌 - 黃牌
    /// </summary>
    public AudioClip NOR_VOICE_MONK_Y;
    /// <summary>
    /// 四輪獎牌 - 紅牌
    /// </summary>
    public AudioClip NOR_VOICE_BULL_R;
    /// <summary>
    /// 四輪獎牌 - 綠牌
    /// </summary>
    public AudioClip NOR_VOICE_BULL_G;
    /// <summary>
    /// 四輪獎牌 - 黃牌
    /// </summary>
    public AudioClip NOR_VOICE_BULL_Y;

    /// <summary>
    /// 奬金級別 - 超高獎金
    /// </summary>
    public AudioClip NOR_VOICE_HIGH_ODDS;
    /// <summary>
    /// 奬金級別 - 幸運一擊
    /// </summary>
    public AudioClip NOR_VOICE_LAST_1;
    /// <summary>
    /// 奬金級別 - 幸運2擊
    /// </summary>
    public AudioClip NOR_VOICE_LAST_2;
    /// <summary>
    /// 奬金級別 - 幸運3擊
    /// </summary>
    public AudioClip NOR_VOICE_LAST_3;
    /// <summary>
    /// 奬金級別 - 隨機
    /// </summary>
    public AudioClip NOR_VOICE_RANDOM;
    /// <summary>
    /// 奬金級別 - 二連輪
    /// </summary>
    public AudioClip NOR_VOICE_SAME_PEOPLE;
    /// <summary>
    /// 奬金級別 - 3連輪
    /// </summary>
    public AudioClip NOR_VOICE_FOUR_SIDE;
    /// <summary>
    /// 奬金級別 - 4連輪
    /// </summary>
    public AudioClip NOR_VOICE_FOUR_PEOPLE;

    /// <summary>
    /// 牌局結果 - 猴子
    /// </summary>
    public AudioClip NOR_VOICE_ALL_MONKEY;
    /// <summary>
    /// 牌局結果 - 名字
    /// </summary>
    public AudioClip NOR_VOICE_ALL_BOY;
    /// <summary>
    /// 牌局結果 - 和尚
    /// </summary>
    public AudioClip NOR_VOICE_ALL_MONK;
    /// <summary>
    /// 牌局結果 - 公牛
    /// </summary>
    public AudioClip NOR_VOICE_ALL_BULL;
    /// <summary>
    /// 牌局結果 - 紅牌
    /// </summary>
    public AudioClip NOR_VOICE_ALL_RED;
    /// <summary>
    /// 牌局結果 - 黃牌
    /// </summary>
    public AudioClip NOR_VOICE_ALL_YELLOW;
    /// <summary>
    /// 牌局結果 - 綠牌
    /// </summary>
    public AudioClip NOR_VOICE_ALL_GREEN;
    /// <summary>
    /// 牌局結果 - 隨機
    /// </summary>
    public AudioClip NOR_VOICE_ALL_LIGHT;

    /// <summary>
    /// 通常Buy語音 - 獎金回合關7
    /// </summary>
    public AudioClip NOR_VOICE_BONUS;

    /// <summary>
    /// 自由遊戲語音 - 相同元素
    /// </summary>
    public List<AudioClip> FT_VOICE_MONKEY;
    /// <summary>
    /// 自由遊戲語音 - 蜘蛛
    /// </summary>
    public AudioClip FT_VOICE_SPIDER;
    /// <summary>
    /// 自由遊戲語音 - 公主
    /// </summary>
    public AudioClip FT_VOICE_PRINCESS;
    /// <summary>
    /// 自由遊戲語音 - 龍
    /// </summary>
    public AudioClip FT_VOICE_DRAGON;
    /// <summary>
    /// 自由遊戲語音 - 神
    /// </summary>
    public AudioClip FT_VOICE_GOD;
    /// <summary>
    /// 目前正在撥放的BGM
    /// </summary>
    [HideInInspector]
    public AudioClip m_clipBgm;
    /// <summary>
    /// 延遲撥放
    /// </summary>
    IEnumerator m_delay;
    long m_lSetWaitTime;
    float m_fWaitTime;

    void Start()
    {
        // Setting enabled to false does not stop coroutines, so DelayPlay still runs.
        enabled = false;
    }
    void OnDestroy()
    {
        // Stops only the last delay started; earlier ones are no longer referenced.
        if (m_delay != null)
        {
            StopCoroutine(m_delay);
            m_delay = null;
        }
    }
    /// <summary>
    /// 撥放聲音
    /// </summary>
    /// <param name="clip"> 聲音檔 </param>
    /// <param name="isBGM"> 是否BGM </param>
    /// <param name="volume"> 音量(-1則保持原本音量) </param>
    public void Play( AudioClip clip, bool isBGM = false, float volume = -1)
    {
        if (clip != null)
        {
            if( isBGM == false)
            {
                SoundManager.Instance().PlaySound( clip );
            }
            else
            {
                // 要撥放音樂
                SoundManager.Instance().PlayMusic( clip);
            }
            // A negative volume keeps the current level. Otherwise the level is set after play
            // starts, through setVolume, for the sound or music side.
            if (volume >=0 )
            {
                setVolume( volume, isBGM );
            }
        }
    }
    /// <summary>
    /// 延遲撥放
    /// </summary>
    /// <param name="clip">聲音檔案ID</param>
    /// <param name="delayTime">延遲時間(秒)</param>
    /// <param name="isBGM">是否背景音樂</param>
    /// <param name="volume">音量0~1(設定-1為預設音量)</param>
    public void DelayPlay( AudioClip clip, float delayTime, bool isBGM = false, float volume = -1)
    {
       if (clip != null)
       {
           // Overwrites m_delay, so StopSound and OnDestroy can reach only the most recent delayed
           // play.
           m_delay = _waitToPlay( clip, delayTime, isBGM, volume);
           StartCoroutine( m_delay );
       }
    }
    /// <summary>
    /// 等待撥放
    /// </summary>
    IEnumerator _waitToPlay( AudioClip clip, float delayTime, bool isBGM, float volume)
    {
        // WaitPlay can pass a zero or negative delay once its window has passed; the clip then
        // plays at the next resume.
        yield return new WaitForSeconds( delayTime );
        Play( clip, isBGM, volume);
        StopCoroutine(_waitToPlay( clip, delayTime, isBGM, volume));
    }
    /// <summary>
    /// 設定等待時間
    /// </summary>
    /// <param name="waitTime"></param>
    public void setWaitPlayTime(float waitTime)
    {
        // Ticks are 100 ns, so multiplying by 0.0000001 gives seconds. The window only grows. For
        // example, set 2.0 s, then 0.5 s later 1.5 s remain: a request for 1.0 is ignored, while
        // 3.0 replaces it. A start of 0 means no window.
        long now = System.DateTime.Now.Ticks;
        if(m_lSetWaitTime == 0 ||
           (m_fWaitTime-(now-m_lSetWaitTime)*0.0000001) < waitTime)
        {
            m_fWaitTime = waitTime;
            m_lSetWaitTime = now;
        }
    }
    /// <summary>
    /// 照等待時間播放
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="volume"></param>
    /// <returns>延遲時間</returns>
    public float WaitPlay( AudioClip clip, float volume = -1)
    {
        long now = System.DateTime.Now.Ticks;
        // The delay is the time left in the window, for example 2.0 set 0.5 s ago gives 1.5. The
        // window is then cleared, so the next setWaitPlayTime starts fresh.
        float waitTime = (float)(m_fWaitTime-(now-m_lSetWaitTime)*0.0000001);
        DelayPlay( clip, waitTime, false, volume);
        m_fWaitTime = 0;
        m_lSetWaitTime = 0;

        return waitTime;
    }
    /// <summary>
    /// 停止聲音撥放
    /// </summary>
    public void StopSound()
    {
        SoundManager.Instance().StopSound();
        // Also cancels the latest pending delayed play.
        if (m_delay != null)
        {
            StopCoroutine(m_delay);
        }
    }
    /// <summary>
    /// 清除BGM
    /// </summary>
    public void StopMusic()
    {
        SoundManager.Instance().RemoveMusic();
    }
    public void PlayBGM( int index)
    {
        // index must be within BGM_NORMAL. The clip is kept as the current BGM and played at
        // DEF_BGM_VOLUME.
        m_clipBgm = BGM_NORMAL[index];
        Play(m_clipBgm, true, DEF_BGM_VOLUME);
    }
    public void setVolume(float value, bool isBGM)
    {
        if( isBGM )
        {
            SoundManager.Instance().SetMusicVolume( value );
        }
        else
        {
            SoundManager.Instance().SetSoundVolume( value );
        }
    }
}
