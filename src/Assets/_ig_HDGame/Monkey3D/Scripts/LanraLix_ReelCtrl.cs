/*
 * Animates one slot-machine reel column. It moves its transform downward in fixed steps and
 * relabels a short stack of sprites, so a 100-entry random tile sequence seems to scroll without
 * end. Update runs a state machine (START, LOOP, STOPPING, END) at most once per m_fTime seconds,
 * and every state moves the reel through _moveReel. StartSpin starts only from NONE, and StopSpin
 * is honoured only during LOOP. The distance lists must be assigned through the setter properties
 * before the first spin. When the final bounce ends, the component disables itself and invokes
 * m_cbSpinEnd.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanraLix_ReelCtrl : MonoBehaviour {   
   public enum Status
   {
      NONE      = 0,
      START     = 1,
      LOOP      = 2,
      STOPPING  = 3,
      END       = 4
   };
   public delegate void cbFunc();

   public List<UISprite> m_vecSptReel;   // 必須拖三個在這個陣列中，包含中獎時閃燈的那個

   private   List<float>   m_vecSt;      // 啟動過程的移動量
   private   float         m_fLoop;      // 循環中的移動量
   private   List<float>   m_vecStop;    // 最終定位停止前的移動量
   private   List<float>   m_vecEnd;     // 最終震動的減速移動量

   private List<int>  m_vecView;// 每輪要顯示哪幾種tile (1~4)
   private float      m_fX;
   /// <summary>
   /// Height of one tile row, read from the UIGrid cell height. y equal to m_fGridHight is the
   /// stop-ready position, and y equal to 0 is where a stopped reel rests.
   /// </summary>
   private float      m_fGridHight;
   private string     m_szReelName = "reel_0";
   private Vector3    m_v3;

   private Transform m_transform;
   /// <summary>
   /// Minimum seconds between reel steps. At 0.03 a step runs only after at least 300,000 ticks, so
   /// reel speed stays capped when the frame rate is high.
   /// </summary>
   private float     m_fTime = 0.03f;
   private long      m_lBefTime;
   private int       m_iReelIndex;  // 每次上移會+1 , 超過陣列count就歸零 會當作loop的function來使用

   private bool      m_bDoStop;     // 計時器 send 要求指定停的動作用
   private bool      m_bSlowDown;
   private int       m_iEndIndex;   // 最終要顯示哪個tile

   //---- 減速累加/累減用 ----
   private int m_iDisIndex;

   //---- external ---
	public cbFunc m_cbSpinEnd;

   //---- status ---
   [HideInInspector]
   public Status m_sStu = Status.NONE;
   // =========================================================================

   //參數設置區 - start
   public   List<float> reelStartMovDis { set { m_vecSt   = value;}}
   /// <summary>
   /// LanraLix_WheelHnd.Start hands the same List instances to every reel, so editing one of those
   /// lists afterwards changes all reels.
   /// </summary>
   public   float       reelLoopMovDis  { set { m_fLoop   = value;}}
   public   List<float> reelStopMovDis  { set { m_vecStop = value;}}
   public   List<float> reelEndMovDis   { set { m_vecEnd  = value;}}
   //參數設置區 - end

   void Awake()
   {
      if(0 == m_vecSptReel.Count)
      {
         Debug.LogError("請把三個輪子(單格)拖進來!");
      }
      
      m_transform = base.transform;
      m_fX = m_transform.localPosition.x;
      UIGrid uiGrid = base.transform.GetComponent<UIGrid>() as UIGrid;
      if(null != uiGrid)
      {
         m_fGridHight = uiGrid.cellHeight;
      }
      else
      {
         Debug.LogError("reel上面沒有抓到UIGrid!");
      }
      m_v3 = new Vector3();

      // 產生tile種類
      m_vecView = new List<int>();
      // Builds 100 tile types from 1 to 4, because Random.Range with int arguments excludes 5. It
      // re-rolls any value equal to the previous one, so neighbouring rows never repeat; the first
      // entry has nothing to compare with.
      for (int i = 0; i < 100; ++i)
      {
         int iType = 0;
         do 
         {
            iType = Random.Range(1, 5);
         } while (0 != i && (iType == m_vecView[i-1]));
         
         m_vecView.Add(iType);
      }

      m_iEndIndex = 0;
      _setReelName();
   }

   void Start()
   {
      // Stays disabled until StartSpin, so Update does no work while the reel is idle.
      enabled = false;
   }

   void Update()
   {
      long lCurTime = System.DateTime.Now.Ticks;
      // Uses wall-clock ticks rather than frame time, so the step interval holds whatever the
      // frame rate is.
      if((lCurTime - m_lBefTime) / (double)System.TimeSpan.TicksPerSecond < m_fTime)
      {
         return;
      }
      m_lBefTime = lCurTime;

      switch(m_sStu)
      {
      case Status.START:   _onStart ();   break;
      case Status.LOOP:    _onLoop  ();   break;
      case Status.STOPPING:_onStopping(); break;
      case Status.END:     _onEnd();      break;
      }
   }
   // ========================================================================

   // work function ---------
   public void init()
   {
      // Puts the reel one row above rest, the same height that the stop sequence starts from.
      m_v3.x = m_fX;
      m_v3.y = m_fGridHight;
      m_v3.z = 0;
      m_transform.localPosition = m_v3;

      m_bDoStop = false;
      m_iDisIndex = 0;

      m_sStu = Status.NONE;
   }

   public void clear()
   {
         init();
   }

   private void _onStart()
   {
      // Applies one start distance per tick. With three entries the reel takes three ticks, then
      // switches to LOOP with the step index reset for the later phases.
      _moveReel(m_vecSt[m_iDisIndex]);
      ++m_iDisIndex;
      if(m_iDisIndex >= m_vecSt.Count)
      {
         m_iDisIndex = 0;
         m_sStu = Status.LOOP;
      }
   }

   private void _onLoop()
   {
      // The exact float comparison works because _moveReel snaps y to m_fGridHight once a stop is
      // requested, so the stop phase always begins one row above rest.
      if(m_bDoStop && m_transform.localPosition.y == m_fGridHight)
      {
         m_bDoStop = false;
         m_bSlowDown = true;
         m_sStu = Status.STOPPING;
      }
      else
      {
         _moveReel(m_fLoop);
      }
   }

   private void _onStopping()
   {
      // Both phases share m_iDisIndex. While m_bSlowDown is set it walks m_vecStop, lowering the
      // reel one row onto 0; after that it walks m_vecEnd for the final bounce.
      if(m_bSlowDown)
      {
         _moveReel(m_vecStop[m_iDisIndex]);
      }
      else
      {
         _moveReel(m_vecEnd[m_iDisIndex]);
      }
      
      ++m_iDisIndex;

      int nStep = m_vecStop.Count;
      if (m_bSlowDown && m_iDisIndex >= nStep)
      {
         // If the stop distances fall short of a full row, the last stop distance is repeated.
         // _moveReel clamps that last step at 0, so the repetition cannot overshoot.
         if(m_transform.localPosition.y > 0) // 還沒停好 還要下降一次
         {
            m_iDisIndex = nStep-1;
         }
         else
         {
            m_bSlowDown = false;
            m_iDisIndex = 0;
         }
      }

      // Reached only after the slowdown phase. Once the last bounce distance is used, the END
      // state runs on the next step.
      if(!m_bSlowDown && m_iDisIndex >= m_vecEnd.Count)
      {
         m_iDisIndex = 0;
         m_sStu = Status.END;
      }
   }

   private void _onEnd()
   {
      // The component is disabled and reset to NONE before the callback runs, so the callback can
      // call StartSpin again straight away.
      enabled = false;
      m_sStu = Status.NONE;
      if(null != m_cbSpinEnd)
      {
         m_cbSpinEnd.Invoke();
      }
   }
   // ========================================================================

   // external function -------
   public void StartSpin()
   {
      // Ignored unless idle, so repeated calls during a spin do not restart it. Setting m_lBefTime
      // to now makes the first step wait a full interval.
      if(m_sStu == Status.NONE)
      {
         m_sStu = Status.START;
         m_bDoStop = false;
         m_iDisIndex = 0;
         enabled = true;
         m_lBefTime = System.DateTime.Now.Ticks;
      }
   }

   public void StopSpin(int stopIndex)
   {
      // Requests made in any other state, such as while still in START, are dropped.
      if(m_sStu == Status.LOOP)
      {
         m_iEndIndex = stopIndex;
         m_bDoStop = true;
      }
   }

   /// <summary>
   /// The reel scrolls by lowering y. Example with m_fGridHight 100, y 30 and dis 20: y becomes 10.
   /// If a stop is pending, 10 - 20 is below 0, so y snaps to 100 and the end tile is written to
   /// sprite 1.
   /// </summary>
   private void _moveReel(float dis)
   {
      float fPosY = m_transform.localPosition.y;
      // Skipped while STOPPING, so the final drop to 0 is not wrapped back up a row.
      if(fPosY <= 0 && m_sStu != Status.STOPPING) // 不是車的y比0還小的時候才會做修正 否則會有跳動的問題
      {
         fPosY += m_fGridHight;
         ++m_iReelIndex;
         if(m_iReelIndex >= m_vecView.Count)
         {
            m_iReelIndex = 0;
         }
         _setReelName();
      }
      m_v3.y = fPosY - dis;
      int nStep = m_vecStop.Count;
      // The clamp applies only on the last slowdown step, which makes the reel settle exactly on
      // 0.
      if(m_bSlowDown && m_iDisIndex == nStep-1 && m_v3.y < 0)
      {
         m_v3.y = 0;
      }

      // Looks one step ahead. If the next move would pass below 0, the reel goes to the stop-ready
      // height instead and the reel index advances as a wrap would.
      if(m_bDoStop && (m_v3.y - dis) < 0)
      {
         m_v3.y = m_fGridHight;
         ++m_iReelIndex;
         if(m_iReelIndex >= m_vecView.Count)
         {
            m_iReelIndex = 0;
         }
         _setReelName();
      }
      m_transform.localPosition = m_v3;
   }

   private void _setReelName()
   {
      // Sprite i normally shows entry m_iReelIndex + i, wrapped once; index 99 with 100 entries
      // gives entries 99, 0 and 1. The name is the prefix plus the tile number, so tile 3 becomes
      // "reel_03". After a stop, the next wrap shows the end tile once on sprite 0 and then clears
      // m_iEndIndex.
      int iReelSize = m_vecSptReel.Count;
      int iSize = m_vecView.Count;
      for (int i = 0; i < iReelSize; ++i )
      {
         if(m_bDoStop && 1 == i)
         {
            m_vecSptReel[i].spriteName = m_szReelName + m_iEndIndex.ToString();
         }
         else if(0 == i && 0 != m_iEndIndex && !m_bDoStop)
         {
            m_vecSptReel[i].spriteName = m_szReelName + m_iEndIndex.ToString();
            m_iEndIndex = 0;  //這邊顯示一次結果後給0 因為要節省資源的話 這樣才會回去get循環class
         }
         else
         {
            int tmpIndex = m_iReelIndex + i;
            if(tmpIndex >= iSize)
            {
               tmpIndex -= iSize;
            }
            m_vecSptReel[i].spriteName = m_szReelName + m_vecView[tmpIndex].ToString();
         }
      }
   }
}
