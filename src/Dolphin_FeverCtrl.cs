/*
 * Runs the fever bonus round as a per-frame state machine. EnterFeverGame counts the fever symbols
 * already on the reels and waits for the start button. After that, each spin request, reel stop,
 * settle request and server reply moves m_iStu forward inside Update. Server replies and display
 * callbacks only set boolean flags, and the state handlers poll those flags on later frames. After
 * each settle reply, a two-second coroutine either requests another spin or moves on to the win
 * lines, the total win and the YouWin animation. When that animation finishes, Clear hides
 * everything and IsEnding turns true.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Dolphin_FeverCtrl : MonoBehaviour
{
    [Header("<<Object>>")]
    public GameObject m_FeverTitle;
    public GameObject m_WheelBubble;
    public GameObject m_WheelNumber;
    /// <summary>
    /// Both lists are indexed per reel cell, 0 to 14, in ChkIsSpinEnd, and Clear walks both lists
    /// using the bubble list's count.
    /// </summary>
    public List<UISprite>      m_vecWheelBubble;
    public List<iG_UISpriteAnimation> m_vecNumAni;
    public List<ParticleSystem>  m_vecPS; //粉紅色泡泡

    private Dolphin_GlobalResource GlobalResource;
    /// <summary>
    /// Reset in EnterFeverGame and set only in EndFever, after Clear has hidden the round.
    /// </summary>
    private Boolean               m_bEnding = false;
    /// <summary>
    /// These flags are set by reply and display callbacks and polled by the state handlers;
    /// WaitSettleAck resets all four before the next round.
    /// </summary>
    private Boolean               m_bFeverSpinAck = false; //spin to server
    private Boolean               m_bFeverSettleAck = false;
    private Boolean               m_bShowLineOK = false;
    private Boolean               m_bShowYouWinOK = false;

    /// <summary>
    /// m_vecNowFace is the entry-time face list, used only for the starting count. m_vecResFace
    /// holds the faces after each spin and is read by ChkIsSpinEnd and ShowLine.
    /// </summary>
    private List<int>             m_vecNowFace;
    private List<int>             m_vecResFace;
    private int                   m_iFeverSymbolID = 0;     
    /// <summary>
    /// Running total of fever symbols seen. It starts at the count on the entry faces and picks the
    /// number animation for each new bubble. For example, 3 symbols at entry means the first new
    /// bubble uses prefix "feverNum_4_".
    /// </summary>
    private int                   m_iCount;

    private Dolphin_MainSoundMgr m_sndMgr;

    private FeverState m_iStu = FeverState.NONE;         //Fever遊戲狀態

    void Awake()
    {

    }
    // Use this for initialization
    void Start()
    {
        GlobalResource = Dolphin_GlobalResource.Instance;
        m_sndMgr = GlobalResource.SndMgr;
        Clear();
        // The start button reaches onFeverStartBtn through this callback, which acts only in
        // WAIT_TO_START.
        GlobalResource.SlotBar.SetStartBtnClickedCB(new StartBtnClickedCB(onFeverStartBtn));
    }

    // Update is called once per frame
    void Update()
    {
        // NONE, WAIT and WAIT_TO_START have no case, so Update idles until a callback or the
        // coroutine changes m_iStu.
        switch (m_iStu)
        {
            case FeverState.SPIN_START:
                SpinStart();
                break;
            case FeverState.DO_SPIN:
                DoSpin();
                break;
            case FeverState.STOP:
                StopSpin();
                break;
            case FeverState.WAIT_SETTLE_ACK:
                WaitSettleAck();
                break;
            case FeverState.SHOWLINE:
                ShowLine();
                break;
            case FeverState.RESULT:
                Result();
                break;
            case FeverState.EXIT:
                EndFever();
                break;
        }
    }
    void OnEnable()
    {
        // Replies are received only while the component is enabled; OnDisable and Clear remove
        // these handlers.
        Dolphin_Join_Recv.Instance.dgFeverSpinAck += onRecvFeverSpinAck;
        Dolphin_Join_Recv.Instance.dgFeverSettleAck += onRecvFeverSettleAck;
    }
    void OnDisable()
    {
        Dolphin_Join_Recv.Instance.dgFeverSpinAck -= onRecvFeverSpinAck;
        Dolphin_Join_Recv.Instance.dgFeverSettleAck -= onRecvFeverSettleAck;
    }
    void OnDestroy()
    {
        Clear();
    }
    public void EnterFeverGame()
    {
        Debug.LogWarning("=====# ENTER_FEVER_GAME #=====");
        enabled         = true;
        m_bEnding        = false;

        // Any next status other than FEVER_GAME is treated as a recovered game, so the symbol, the
        // faces and the line bet come from m_recoverData.
        Boolean isRecoverGame       = (Dolphin_GameData.m_nextStatus != GameState.FEVER_GAME) ? true : false;
        m_iFeverSymbolID      = (isRecoverGame) ? Dolphin_GameData.m_recoverData.m_feverSymbol:Dolphin_GameData.m_feverSymbol;
        m_vecNowFace    = (isRecoverGame) ? Dolphin_GameData.m_recoverData.m_mainReelFace : Dolphin_GameData.m_mainReelFace;

        if (isRecoverGame)
        {
            GlobalResource.SlotBar.SetBetForce(Dolphin_GameData.m_recoverData.m_curLineBet);
        }
        m_WheelNumber.SetActive(true);
        m_iCount = 0;
        int num = m_vecNowFace.Count;
        for (int i = 0; i < num; i++)
        {
            if (m_vecNowFace[i] == m_iFeverSymbolID)
            {
                m_iCount++;
            }
        }

        Dolphin_SlotBtnMgr.Instance.setSlotBtnStu(MainBtnType.AUTOPLAY_BTN, false);
        m_FeverTitle.gameObject.SetActive(true);
        // EndFever waits for this YouWin callback before closing the round.
        GlobalResource.YouWinHnd.m_numAniWin.SetFinishRollingCB(new FinishRollingCB(onShowYouWinOK));

        // The round stays in this state until onFeverStartBtn sends the first spin request.
        m_iStu = FeverState.WAIT_TO_START;
    }
    public void Clear()
    {
        // A second call does nothing. Start calls this so the round stays hidden until
        // EnterFeverGame.
        if(!enabled)
        {
            return;
        }
        Dolphin_Join_Recv.Instance.dgFeverSpinAck -= onRecvFeverSpinAck;
        Dolphin_Join_Recv.Instance.dgFeverSettleAck -= onRecvFeverSettleAck;

        m_iStu = FeverState.NONE;
        gameObject.SetActive(false);
        enabled = false;

        m_FeverTitle.SetActive(false);
        m_WheelBubble.SetActive(false);
        m_WheelNumber.SetActive(false);
        int num = m_vecWheelBubble.Count;
        for (int i = 0; i < num; i++)
        {
            m_vecWheelBubble[i].gameObject.SetActive(false);
            m_vecNumAni[i].gameObject.SetActive(false);
        }
    }

    public Boolean IsEnding
    {
        get
        {
            return m_bEnding;
        }
    }
    
    private void SpinStart()
    {
        // Polled every frame until the spin reply arrives. It then hides the number animations
        // from the previous spin and passes the faces in Dolphin_GameData to the reel controller.
        if (m_bFeverSpinAck)
        {
            m_iStu = FeverState.WAIT;
            int num = m_vecNumAni.Count;
            for (int i = 0; i < num; i++)
            {
                if (m_vecNumAni[i].gameObject.activeInHierarchy)
                {
                    m_vecNumAni[i].gameObject.SetActive(false);
                }
            }

            m_vecResFace = Dolphin_GameData.m_mainReelFace;

            GlobalResource.SpinReelCtrl.setFeverReSpinInfo(m_vecResFace.ToArray());
            m_iStu = FeverState.DO_SPIN;
        }
    }
    private void DoSpin()
    {
        if (ChkIsSpinEnd())
        {
            m_iStu = FeverState.STOP;
        }
    }

    private void StopSpin()
    {
        // The state changes here so the settle request is sent only once.
        m_iStu = FeverState.WAIT_SETTLE_ACK;
        Dolphin_Join_Send.Instance.Send_FeverSettleReq();
    }
    private void WaitSettleAck()
    {
        if (m_bFeverSettleAck)
        {
            // WAIT keeps Update idle during the coroutine's two-second delay.
            m_iStu = FeverState.WAIT;
            m_bFeverSpinAck = false;
            m_bFeverSettleAck = false;
            m_bShowLineOK = false;
            m_bShowYouWinOK = false;
            StartCoroutine(ChkNextStatus());
        }
    }
    private void ShowLine()
    {
        m_iStu = FeverState.RESULT;
        //關掉泡泡
        m_WheelBubble.SetActive(false);
        m_WheelNumber.SetActive(false);
        m_sndMgr.StopMusic();
        // All 15 cells are darkened, then onShowLine is passed as the per-line callback and
        // onShowLineOK as the finish callback.
        for (int i = 0; i < 15; i++)
        {
            GlobalResource.SpinReelCtrl.setReelDarkSymbol(i,true);
        }
        GlobalResource.ShowResultMgr.showLineResult(m_vecResFace, Dolphin_GameData.m_winLines, new Dolphin_ShowResultMgr.cbFunc(onShowLineOK), new Dolphin_ShowResultMgr.cbPerLine(onShowLine));
    }

    private void Result()
    {
        if (m_bShowLineOK)     // 結束Spin, 若贏到分, 開始顯示
        {
            Debug.LogWarning("Result----------------------you win");
            // Stops the 15 frame effects and relights only the cells that hold the fever symbol.
            for (int i = 0; i < 15; i++)
            {
                GlobalResource.ShowResultMgr.m_showResultGridHnd.m_vecEffectFrame[i].Stop();
                if (Dolphin_GameData.m_mainReelFace[i] == Dolphin_GameData.m_feverSymbol)
                {
                    GlobalResource.SpinReelCtrl.setReelDarkSymbol(i, false);
                }
            }

            int winSum = Dolphin_GameData.m_totalWin;
            GlobalResource.SlotBar.SetWinMoneyNow(winSum);

            GlobalResource.YouWinHnd.showYouWin(winSum);

            // Prize type 2 plays the pink bubble particles and FEVER_WIN. Other types play YOU_WIN
            // with a true second argument.
            if (Dolphin_GameData.m_feverPrizeType == 2)
            {
                int num =  m_vecPS.Count;
                for (int i = 0; i < num; i++)
                {
                    m_vecPS[i].Play();
                }
                m_sndMgr.Play(m_sndMgr.FEVER_WIN, false, 0.5f);
            }else
            {
                m_sndMgr.Play(m_sndMgr.YOU_WIN, true, 0.5f);
            }

            
            m_iStu = FeverState.EXIT;
        }
    }

    private void EndFever()
    {
        // Clear runs first, so IsEnding reads true only after the round is hidden.
        if (m_bShowYouWinOK)
        {
            Clear();
            m_bEnding = true;
        }
    }



    /// <summary>
    /// Returns false at the first reel still spinning. Finished reels before it that hold the fever
    /// symbol each get one bubble. For example, if reels 0 to 4 have stopped and reel 5 is
    /// spinning, only cells 0 to 4 are checked on that frame.
    /// </summary>
    public Boolean ChkIsSpinEnd()
    {
        Boolean isEnd = true;
        const int num = 15;
        for (int i = 0; i < num; i++)
        {
            if (!GlobalResource.SpinReelCtrl.getSingleReelIsFinishSpin(i))
            {
                isEnd = false;
                break;
            }
            // The activeInHierarchy test stops a cell from being counted again on later frames.
            if (m_vecResFace[i] == m_iFeverSymbolID && ! m_vecWheelBubble[i].gameObject.activeInHierarchy)
            {
                m_vecWheelBubble[i].gameObject.SetActive(true);
                m_iCount++;
                m_vecNumAni[i].namePrefix = "feverNum_" + m_iCount + "_";
                m_vecNumAni[i].gameObject.SetActive(true);
                m_sndMgr.Play(m_sndMgr.FEVER_NUM_SHOW, false, 0.5f);

            }
        }
        return isEnd;
    }

    IEnumerator ChkNextStatus()
    {
        yield return new WaitForSeconds(2);
        int iResult = Dolphin_GameData.m_nextStatus;
        // FEVER_GAME requests another spin. Any other status ends the spins and shows the win
        // lines.
        switch (iResult)
        {
            case GameState.FEVER_GAME:// 代表還會有fever
                Dolphin_Join_Send.Instance.Send_FeverSpinReq();
                m_iStu = FeverState.SPIN_START;
                break;
            default:// 代表沒中fever了
                m_iStu = FeverState.SHOWLINE;
                break;
        }
    }

    public void onFeverStartBtn()
    {
        if (m_iStu == FeverState.WAIT_TO_START)
        {
            m_iStu = FeverState.SPIN_START;
            Dolphin_SlotBtnMgr.Instance.setSlotBtnStu(MainBtnType.WHEEL_BTN, false);

            m_FeverTitle.gameObject.SetActive(false);
            Dolphin_Join_Send.Instance.Send_FeverSpinReq();
            m_sndMgr.Play(m_sndMgr.FEVER_BGM, true, 0.5f);
        }
    }

    public void onRecvFeverSpinAck()
    {
        m_bFeverSpinAck = true;
    }

    public void onRecvFeverSettleAck()
    {
        m_bFeverSettleAck = true;
    }

    public void onShowLineOK()
    {
        m_bShowLineOK = true;
    }
    public void onShowLine(int index)
    {
        int nowWin = 0;
        for (int i = 0; i <= index; i++)
        {
            nowWin += Dolphin_GameData.m_winLines[i].m_lineWin;
        }
        GlobalResource.SlotBar.SetWinMoneyNow(nowWin);

        m_sndMgr.Play(m_sndMgr.LINE, false, 0.5f);
    }
    public void onShowYouWinOK()
    {
        m_bShowYouWinOK = true;
    }

    /// <summary>
    /// WAIT is an idle state, used between handlers while a coroutine or reply is pending.
    /// </summary>
    private enum FeverState
    {
        NONE = -1,
        WAIT = 0,
        WAIT_TO_START = 1,
        SPIN_START = 2,
        DO_SPIN = 3,
        STOP = 4,
        WAIT_SETTLE_ACK = 5,
        SHOWLINE = 6,
        RESULT = 7,
        EXIT = 8,
    }
}
