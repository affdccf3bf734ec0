/*
 * Coordinates a row of LanraLix_ReelCtrl reels, their fade panels and the win-frame handler. Start
 * copies the shared distance settings into every reel. StartSpin fades the wheel in if it is
 * hidden and then starts every reel. StopSpin stops the reels one at a time, m_fPreReelDelay
 * seconds apart, and reports through m_callback once the last reel has finished. init and clear
 * perform the same reset and hide the root object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LanraLix_WheelHnd : MonoBehaviour {
   /// <summary>
   /// Length of the fade-in, also used as the pause before the reels start after a fade-in.
   /// </summary>
   private const float  DEF_SHOW_REEL_TIME  = 0.3f;   // 顯示轉輪用秒數

   public delegate void cbFunc();

   public List<LanraLix_ReelCtrl> m_vecReelCtrl;       // 依序拖三個Mk3D_ReelCtrl進來
   public GameObject          m_goWheelAll;        // wheel全部東西
   public LanraLix_WheelFrameHnd  m_WheelFrameHnd;     // 轉輪閃燈動作控制器(東西拖進去)
   public List<TweenAlpha>    m_vecTwAlpha;        // 請依序把會淡入淡出的東西拉進來 ((0) wheel_background (背框, gwala), (1) item_bg (轉輪外框, weala))

   public float m_fPreReelDelay = 1f;  // 當把輪子往下拉貼齊時要delay多久再停止下一個輪子
   public List<float> m_vecStDis;      // 啟動時移動間格
   public float       m_fLoopDis;      // 循環時移動間隔
   public List<float> m_vecStopDis;    // 最終定位停止前的移動間隔
   public List<float> m_vecEndDis;     // 最終震動的減速移動間隔

   private IEnumerator m_delay;

   public cbFunc m_callback;
   public cbFunc m_cbFrameEfftOK;

   void Awake()
   {
      if(0 == m_vecReelCtrl.Count)
      {
         Debug.LogError("請把Mk3D_ReelCtrl依序拖進陣列中!");
      }
      if(null == m_goWheelAll)
      {
         Debug.LogError("請把包函整個轉輪的GameObject拖進來");
      }
      if(null == m_WheelFrameHnd)
      {
         Debug.LogError("請把控制中獎框顯示的Mk3D_WheelFrameHnd拖進來!");
      }
      if(0 == m_vecStDis.Count)
      {
         Debug.LogError("請設定轉輪開始時每次更新的移動間隔距離");
      }
      if(0 == m_fLoopDis)
      {
         Debug.LogError("請設定Loop時每次更新的移動間隔距離");
      }
      if(0 == m_vecStopDis.Count)
      {
         Debug.LogError("請設定要結束時每次更新的移動間隔距離(減速往下移一格)");
      }
      if(0 == m_vecEndDis.Count)
      {
         Debug.LogError("請設定結束時每次更新的移動間隔距離(上下震動)");
      }
      if(0 == m_vecTwAlpha.Count)
      {
         Debug.LogError("請把轉輪顯示相關的每個panel上的TweenAlpha拖進來");
      }
      for(int i = 0, iSize = m_vecTwAlpha.Count; i < iSize; ++i)
      {
         TweenAlpha twAlpha = m_vecTwAlpha[i];
         twAlpha.enabled = false;
         // Each tween is preset to one 0-to-1 alpha run of DEF_SHOW_REEL_TIME seconds; show and
         // fadeOut later change only the from and to values.
         twAlpha.duration = DEF_SHOW_REEL_TIME;
         twAlpha.from     = 0f;
         twAlpha.to       = 1f;
         twAlpha.style    = UITweener.Style.Once;
      }
   }

   void Start()
   {
      // 所有轉輪共通設定
      for(int i = 0, iSize =  m_vecReelCtrl.Count ; i < iSize ; ++i)
      {
         // Every reel receives these same List instances, and a reel cannot step until they are
         // set.
         m_vecReelCtrl[i].reelStartMovDis  = m_vecStDis;
         m_vecReelCtrl[i].reelLoopMovDis   = m_fLoopDis;
         m_vecReelCtrl[i].reelStopMovDis   = m_vecStopDis;
         m_vecReelCtrl[i].reelEndMovDis    = m_vecEndDis;
      }

      enabled = false;
   }
   // ========================================================================
   // 轉輪的圖會由ReelCtrl自行更新 這邊不用管理圖的部分

   // 重置轉輪 在開始遊戲後設定 這個涵數要包含(停止動作 與 字型初始化) (轉輪background&item background FadeIn FadeOut時間應該一樣 自由調整了)
   public void init()
   {
      int iSize = m_vecReelCtrl.Count;
      for(int i = 0 ; i < iSize ; ++i)
      {
         m_vecReelCtrl[i].init();
      }

      iSize = m_vecTwAlpha.Count;
      for(int i = 0; i < iSize; ++i)
      {
         TweenAlpha twAlpha = m_vecTwAlpha[i];
         twAlpha.enabled = false;
      }

      m_WheelFrameHnd.init();
      if(null != m_delay)
      {
         StopCoroutine(m_delay);
      }
      // Only the stop coroutine held in m_delay is stopped before the whole wheel is hidden.
      m_goWheelAll.SetActive(false);
   }

   public void clear()
   {
      int iSize = m_vecReelCtrl.Count;
      for(int i = 0 ; i < iSize ; ++i)
      {
         m_vecReelCtrl[i].clear();
      }

      iSize = m_vecTwAlpha.Count;
      for(int i = 0; i < iSize; ++i)
      {
         TweenAlpha twAlpha = m_vecTwAlpha[i];
         twAlpha.enabled = false;
      }

      m_WheelFrameHnd.clear();
      if(null != m_delay)
      {
         StopCoroutine(m_delay);
      }
      m_goWheelAll.SetActive(false);
   }

   public void show()
   {
      m_goWheelAll.SetActive(true);
      for(int i = 0, iSize = m_vecTwAlpha.Count ; i < iSize; ++i)
      {
         TweenAlpha twAlpha = m_vecTwAlpha[i];
         twAlpha.from = 0f;
         // Writing value sets the alpha to 0 at once, so the panels start transparent rather than
         // at their last alpha.
         twAlpha.value= 0f;
         twAlpha.ResetToBeginning();
         twAlpha.to = 1f;
         twAlpha.enabled = true; 
      }
   }

   public void fadeOut()
   {
      // Does nothing when the wheel is already hidden.
      if(!m_goWheelAll.activeInHierarchy)
      {
         return;
      }
      m_goWheelAll.SetActive(false);
      for(int i = 0, iSize = m_vecTwAlpha.Count ; i < iSize; ++i)
      {
         TweenAlpha twAlpha = m_vecTwAlpha[i];
         twAlpha.from = 1f;
         twAlpha.value= 1f;
         twAlpha.ResetToBeginning();
         twAlpha.to = 0f;
         twAlpha.enabled = true; 
      }
   }

   // 啟動轉輪, 先淡入轉輪BG在啟動 用UnityTweener library做功能
   public void StartSpin()
   {
      bool bFadeIn = false;
      if(!m_goWheelAll.activeInHierarchy)   // 對先前所有設定作fadeIn的動作
      {
         bFadeIn = true;
         show();
      }

      // After a fade-in the reels wait DEF_SHOW_REEL_TIME, so they spin only once the panels have
      // appeared; otherwise they start after a zero wait.
      StartCoroutine(_spinReel(bFadeIn? DEF_SHOW_REEL_TIME : 0));
   }

   // 設定停止轉輪
   public void StopSpin(List<sbyte> vecEndIndex, cbFunc callback = null)
   {
      // The callback is kept until the last reel ends, and a second StopSpin replaces it.
      m_callback = callback;
      m_delay = _stopReel(vecEndIndex);
      StartCoroutine(m_delay);
   }

   public void PlayFrameEffect(LanraLix_WheelFrameHnd.cbFunc callback = null)
   {
      m_WheelFrameHnd.PlayFrameEffect(callback);
   }

   private IEnumerator _spinReel(float waitTime)
   {
      yield return new WaitForSeconds(waitTime); // 可以拉去跟FrameHnd做同步的移除時間 配合edit改
      
      int iSize = m_vecReelCtrl.Count;
      for(int i = 0 ; i < iSize ; ++i)
      {
         m_vecReelCtrl[i].StartSpin();
      }
   }

   private IEnumerator _stopReel(List<sbyte> vecEndIndex)
   {
      int iSize = m_vecReelCtrl.Count;
      // Only the last reel, which is asked to stop last, is hooked as the end signal.
      m_vecReelCtrl[iSize-1].m_cbSpinEnd = _onWheelSpinEnd;
      for(int i = 0 ; i < iSize; ++i)
      {
         // vecEndIndex needs one entry per reel, and a reel not yet in LOOP ignores the request.
         // With three reels and m_fPreReelDelay at 1, the requests go out at 0, 1 and 2 seconds.
         m_vecReelCtrl[i].StopSpin(vecEndIndex[i]);         

         yield return new WaitForSeconds(m_fPreReelDelay);
      }
   }

   private void _onWheelSpinEnd()
   {
      // Unhooks itself so the callback runs once per StopSpin.
      m_vecReelCtrl[m_vecReelCtrl.Count-1].m_cbSpinEnd = null;
      if(null != m_callback)
      {
         m_callback();
      }
   }
}
