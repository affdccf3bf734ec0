/*
 * Drives one win frame. PlayEffect shows the frame's GameObject and enables the scale and alpha
 * tweens found on it, and init hides it and rewinds both tweens. onAlphaOK resets the frame, then
 * runs m_callback, which LanraLix_WheelFrameHnd sets on the last frame.
 */
using UnityEngine;

public class LanraLix_WheelFrameS : MonoBehaviour {
   public delegate void cbFunc();

   public GameObject m_go;

   private TweenScale m_twScale;    // 因為要中框顯示 且要放大縮小閃爍 直接綁(不用幫忙綁很傷) 這要顯示哪邊就直接顯示綁定的那個的就好
   private TweenAlpha m_twAlpha;    // 中框閃的秒數是掛在這邊 (起始與結束透明度) 1到0 三閃

   // external function
   public cbFunc m_callback;

   void Awake()
   {
      if(null == m_go)
      {
         Debug.LogError("請將轉輪中獎框框GameObject拖進來!");
      }
      // Both tweens must exist on m_go. They are disabled here so nothing plays before PlayEffect.
      m_twScale = m_go.GetComponent<TweenScale>() as TweenScale;
      m_twAlpha = m_go.GetComponent<TweenAlpha>() as TweenAlpha;
      m_twScale.enabled = false;
      m_twAlpha.enabled = false;
   }

   void Start()
   {
      enabled = false;
   }
   // ========================================================================

   public void init()
   {
      m_go.SetActive(false);
      m_twScale.enabled = false;
      m_twAlpha.enabled = false;
      m_twScale.ResetToBeginning();
      m_twAlpha.ResetToBeginning();
   }

   public void clear()
   {
      init();
   }
   //=========================================================================
   //other function
   public void PlayEffect()
   {
      if(!m_go.activeInHierarchy)
      {
         m_go.SetActive(true);
      }
      m_twScale.enabled = true;
      m_twAlpha.enabled = true;
   }

   public void onAlphaOK()
   {
      // Resets before running the callback, so the callback sees a hidden, rewound frame.
      clear();
      if( null != m_callback)
      {
         m_callback();
      }
   }
}
