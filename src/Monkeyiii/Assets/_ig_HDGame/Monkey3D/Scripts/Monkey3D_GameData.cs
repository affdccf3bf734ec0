using UnityEngine;
using System.Collections.Generic;


//usage Monkey3D_GameData build a struct for saving game system data (static that's mean data would not be destroyed when scene change)


// ps 基本上就是一個遊戲流程內要用到的東西資料 會在啟動時/倒數讀秒時/開獎時/中獎時/中獎結束時用到下面這些東西(包含指標, 中途中斷後恢復處理的內容)
public class Monkey3D_GameData : MonoBehaviour {
   /// <summary>
   /// Static fields outlive scene changes. Constructing this component resets m_ThemeSetting, the
   /// history and the odds list for every user.
   /// </summary>
   public static iG04_ThemeInfo m_ThemeSetting;
   public static int m_iRoomID;
   public static int m_iMachineID;
   public static uint m_uiRoundNo;
   public static List<iG04_HistoryItem> m_vecHistoryItem; // 最近十局中獎類型
   public static List<int> m_vecOddsList;  // 各種類型的輪子的倍率
   public static int m_iRandomSeed;       // 啟動3D轉輪時用的亂數seed
   public static iG04_BetInfo m_betInfo;   // 下注給server端的券值
   public static int m_iTotalBet;          // 總下注量
   public static int m_cBetState;          // 下注狀態
   public static iG04_BetInfo m_othersPlayerBetInfo; // 其它玩家下注資訊
   public static iG04_PrizeInfo m_prizeInfo;   // 中獎資訊
   public static int m_iTotalWin;          // 總贏分
   public static int m_iMainWin;           // 主遊戲贏分
   public static int m_iBaccaratWin;       // 第一回合(Monkey 們上轉輪互撞轉出來的)獎分
   public static int m_iBonusWin;          // 第二回合(Monkey 上框內的互撞動畫獎分)

   
   
   // for debug 是否要加入銜接遊戲流程
   public static string m_szRecvBetSt = string.Empty;     // 20150330 for runtime log after disjoint_simple merge
   public static string m_szSendBet = string.Empty;       // 20150330 for runtime log after disjoint_simple merge
   public static string m_szRecvBetAck = string.Empty;    // 20150330 for runtime log after disjoint_simple merge
   public static string m_szRecvBetEnd = string.Empty;    // 20150330 for runtime log after disjoint_simple merge
   public static string m_szRecvDraw = string.Empty;      // 20150330 for runtime log after disjoint_simple merge
   public static string m_szRecvResult = string.Empty;    // 20150330 for runtime log after disjoint_simple merge
   public static long m_iStartRun;      // 20150409 for runtime log after disjoint_simple merge

   public static bool m_bJoinLobbyComplete = false;   // 20150413 for handle transition repeat play issue. Set true after join lobby. Set fali after result animation are dispose.
   public static bool m_bWaitNextRound;

   // For handling BetErr(timeout) issue - start. //
   public static int m_cBackGround = -1;   // 以當前最後一次收到的訊息為主 (NOR, FRT, RST, RSW, BON)       // 收betSt時才紀錄收到的遊戲狀態
   public static int m_cBackMusic  = -1;   // 以當前最後一次收到的訊息為主 (m_GET[1])                     // 收betSt時才紀錄收到的遊戲狀態
   public static int m_cPreBackGround;
   public static int m_cPreBackMusic;
   public static bool m_bRecvBetErr = false;  //
   public static int m_iRoundNoErr = -1;
   // For handling BetErr(timeout) issue - end.   //

   public Monkey3D_GameData()
   {
      m_ThemeSetting = new iG04_ThemeInfo();
      m_vecHistoryItem = new List<iG04_HistoryItem>();
      // Ten default entries exist, so history slots can be read before any round data arrives.
      for(int i = 0 ; i < 10 ; ++i)
      {
         m_vecHistoryItem.Add(new iG04_HistoryItem());
      }
      // 15 is only the capacity. The list starts with Count 0.
      m_vecOddsList = new List<int>(15);
   }

   public static void setRandomSeed(int iRandomSeed)
   {
      m_iRandomSeed = iRandomSeed;
   }

   public static void setBackGround(int cBg)
   {
      // -1 means nothing recorded yet, so the first value also becomes the previous one. Example:
      // set 3 gives previous 3, current 3. Then set 5 gives previous 3, current 5.
      m_cPreBackGround = ( m_cBackGround == -1 ) ? cBg : m_cBackGround ; // 由於傳送給server端的結構有時間差 必須防呆一下
      m_cBackGround = cBg;
   }

   public static void setBackMusic(int cBGM)
   {
      // Same -1 rule as setBackGround.
      m_cPreBackMusic = ( m_cBackMusic == -1 ) ? cBGM : m_cBackMusic ; // 如果原本是[-1], 就改為這次進來的值 由於傳送給server端的結構有時間差 必須防呆一下
      m_cBackMusic = cBGM;
   }

   public static AudioClip getFightBGM()
   {
      AudioClip audioSource = null;
      // Picks by the first enemy slot. Any other value returns null. m_prizeInfo must already be
      // set.
      switch(m_prizeInfo.m_vecEnemySlot[0])
      {
      case (int)EnemySLot.LAND :
         audioSource = LanraLix_GlobalResource.Instance.SndMgr.BGM_GOD; break;
      case (int)EnemySLot.FIRE_DRAGON :
         audioSource = LanraLix_GlobalResource.Instance.SndMgr.BGM_DRAGON; break;
      case (int)EnemySLot.AIR :
         audioSource = LanraLix_GlobalResource.Instance.SndMgr.BGM_PRINCESS; break;
      case (int)EnemySLot.SEA :
         audioSource = LanraLix_GlobalResource.Instance.SndMgr.BGM_SPIDER; break;
      }
      return audioSource;
   }

   public static void printRunTime (string msg)
   { 
      long lCurTime = System.DateTime.Now.Ticks;
      // m_iStartRun must hold DateTime ticks (100 ns). Example: a gap of 15,000,000 ticks gives
      // 1.5 s.
      double dCost = (lCurTime - m_iStartRun) / (double)System.TimeSpan.TicksPerSecond;
      DebugConsole.Log("◈◇ " + msg + " = " + (dCost).ToString() + " 秒 ◇◈", Color.cyan);
   }
   
   public static string getTimeLogMsg()
   {
      string szMsg = string.Empty;
      // Only non-empty entries are appended, each with its tag. If all are empty, the result is
      // empty.
      szMsg += ( m_szRecvBetSt != string.Empty ) ? " [recvBetSt]" + m_szRecvBetSt : string.Empty;
      szMsg += ( m_szSendBet != string.Empty ) ? " [sendBet]" + m_szSendBet : string.Empty;
      szMsg += ( m_szRecvBetAck != string.Empty ) ? " [recvBetAck]" + m_szRecvBetAck : string.Empty;
      szMsg += ( m_szRecvBetEnd != string.Empty ) ? " [recvBetEnd]" + m_szRecvBetEnd : string.Empty;
      szMsg += ( m_szRecvDraw != string.Empty ) ? " [recvDraw]" + m_szRecvDraw : string.Empty;
      szMsg += ( m_szRecvResult != string.Empty ) ? " [recvRes]" + m_szRecvResult : string.Empty;

      return szMsg;
   }

   // 20150409 for runtime log after disjoint_simple merge.
   public static void clearTimeLog() 
   {
      m_szRecvBetSt = string.Empty;
      m_szSendBet = string.Empty;
      m_szRecvBetAck = string.Empty;
      m_szRecvBetEnd = string.Empty;
      m_szRecvDraw = string.Empty;
      m_szRecvResult = string.Empty;
   }
}
