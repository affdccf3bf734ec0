/*
 * Plays the win-frame highlight on each LanraLix_WheelFrameS in list order. A coroutine starts one
 * frame every m_fPreDelayTime seconds, and completion is reported through m_callback. Only the
 * last frame's completion counts, because Awake wires its callback to onPlayOK.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LanraLix_WheelFrameHnd : MonoBehaviour {
   public delegate void cbFunc();

   public List<LanraLix_WheelFrameS> m_vecFrame;    // [對應到Ball該在的位置, Frame] 這邊都排上去按照(enum EnemySLot)

   private IEnumerator m_delay;
   private float m_fPreDelayTime = 0.25f;  // 第二個以後中框的延遲時間

   // external function
   public cbFunc m_callback;

   void Awake()
   {
      if(0 == m_vecFrame.Count)
      {
         Debug.LogError("請將轉輪中獎框框Mk3D_WheelFrameHnd拖進來!");
      }

      // Only the last frame reports back, since it is started last.
      m_vecFrame[m_vecFrame.Count-1].m_callback = onPlayOK;
   }

   void Start()
   {
      enabled = false;
   }
   // ========================================================================

   public void init()
   {
      for (int i = 0, iSize = m_vecFrame.Count ; i < iSize ; ++i )
      {
         m_vecFrame[i].init();
      }
   }

   public void clear()
   {
      for (int i = 0, iSize = m_vecFrame.Count ; i < iSize ; ++i )
      {
         m_vecFrame[i].clear();
      }

      if(null != m_delay)
      {
         StopCoroutine(m_delay);
      }
   }

   public void PlayFrameEffect(cbFunc callback = null)
   {
      // Stops any earlier run and resets every frame first, so overlapping calls do not
      // interleave.
      clear();
      m_callback = callback;
      m_delay = _delayToPlayEfft();
      StartCoroutine(m_delay);
   }

   private IEnumerator _delayToPlayEfft()
   {
      int iSize = m_vecFrame.Count;
      int i = 0;
      while(i < iSize)
      {
         m_vecFrame[i].PlayEffect();
         // The wait also runs after the last frame, which only delays the end of the coroutine.
         yield return new WaitForSeconds(m_fPreDelayTime);
         ++i;
      }
   }

   public void onPlayOK()
   {
      if(null != m_callback)
      {
         m_callback();
      }
   }
}
