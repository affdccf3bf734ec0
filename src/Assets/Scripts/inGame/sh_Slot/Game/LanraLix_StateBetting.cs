/*
 * Runs the betting phase of one round as a per-frame state machine. Start caches the shared
 * resources, registers the skip-to-drawing and drawing callbacks, and disables the component.
 * Enabling it subscribes to bet-ack and stop-betting messages and sets INIT. Update then moves
 * through INIT, RECV_STOP_BETTING and RECV_DRAWING to NEXT_STATE. Network callbacks only set flags
 * that Update polls on a later frame. Button handlers edit per-area bets under m_bBetLock, a
 * timeout or confirm sends the bet at most once, and disabling unsubscribes everything and resets
 * the flags.
 */
using lannelio;
using Monkey3D;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LanraLix_StateBetting : MonoBehaviour
{
    /// <summary>
    /// Update acts only on INIT, RECV_STOP_BETTING and RECV_DRAWING; NONE, WAIT and NEXT_STATE do
    /// nothing in this class.
    /// </summary>
    public enum State : int
    {
        NONE,
        WAIT,
        INIT,  // 初始化

        RECV_STOP_BETTING,
        RECV_DRAWING,

        NEXT_STATE
    }

    [HideInInspector]
    public State m_sStu = State.NONE;

    /// <summary>
    /// Previous state, saved at each transition and by clear; onRecvDrawing reports it when a
    /// drawing message arrives early.
    /// </summary>
    [HideInInspector]
    public State m_sBefStu;

    /// <summary>
    /// Re-entry guard for the four button handlers. Each handler sets it on entry and releases it
    /// on its exit paths. onClear releases it through _clearBet, and onConfirm leaves it set, so
    /// edits stay blocked until _init or the retry branch of onRecvBetAck.
    /// </summary>
    private bool m_bBetLock;
    /// <summary>
    /// Makes _send_BET_REQ run at most once until _init or a failed-rebet ack resets it.
    /// </summary>
    private bool m_bConfirm;
    /// <summary>
    /// Becomes true once any ack reports it, and stays true until _init. While true, _send_BET_REQ
    /// sends nothing.
    /// </summary>
    private bool m_bGsNotRecvBet;

    /// <summary>
    /// Total actually sent this round; 0 when nothing was sent, which suppresses the failure
    /// message in onRecvBetAck.
    /// </summary>
    private int m_iSendTotalBet;

    /// <summary>
    /// Receive flags set by network callbacks and polled by Update. Only clear() resets them; _init
    /// does not.
    /// </summary>
    private bool m_bRecvToDrawing = false;
    private bool m_bRecvBetAck = false;
    private bool m_bRecvStopBet = false;
    private bool m_bRecvDrawing = false;

    /// <summary>
    /// Together with m_bRecvDrawing, gates leaving RECV_DRAWING. It is set when the stop-bet voice
    /// ends, or at once on the skip path.
    /// </summary>
    private bool m_bStopBetVoiceOK = false;

    private LanraLix_GlobalResource GlobalResource;
    private LanraLix_BetPanelMgr BetPanel;

    // Use this for initialization
    private void Start()
    {
        // These two delegates are assigned with '=', replacing any earlier handler, and remain set
        // while the component is disabled. The bet-ack and stop-betting handlers are added only in
        // OnEnable.
        GlobalResource = LanraLix_GlobalResource.Instance;
        BetPanel = GlobalResource.BetPanelMgr;

        Monkey3D_Join_Recv.Instance.dgSkipToDrawing = onRecvSkipToDrawing;
        Monkey3D_Join_Recv.Instance.dgDrawing = onRecvDrawing;

        // Update does not run until other code enables the component, and enabling triggers
        // OnEnable.
        this.enabled = false;
    }

    // Update is called once per frame
    private void Update()
    {
        switch (m_sStu)
        {
            case State.INIT:
                _init();
                break;

            case State.RECV_STOP_BETTING:
                _recvStopBetting();
                break;

            case State.RECV_DRAWING:
                _recvDrawing();
                break;
        }
    }

    private void OnEnable()
    {
        // Subscriptions use += and are paired with -= in OnDisable. Setting INIT makes the next
        // Update run _init.
        Monkey3D_Join_Recv.Instance.dgBetAck += onRecvBetAck;
        Monkey3D_Join_Recv.Instance.dgStopBetting += onRecvStopBetting;

        m_sStu = State.INIT;
    }

    private void OnDisable()
    {
        Monkey3D_Join_Recv.Instance.dgBetAck -= onRecvBetAck;
        Monkey3D_Join_Recv.Instance.dgStopBetting -= onRecvStopBetting;

        // Removing a handler that was never added leaves a C# delegate unchanged, so this also
        // works after the skip path, which never adds bet listeners.
        _rmBetListener();

        clear();
    }

    public void clear()
    {
        // Returning to NONE stops Update's work. Resetting the receive flags keeps a message from
        // this round from advancing the next one.
        m_sBefStu = m_sStu;
        m_sStu = State.NONE;

        //Recv Save
        m_bRecvToDrawing = false;
        m_bRecvBetAck = false;
        m_bRecvStopBet = false;
        m_bRecvDrawing = false;

        GlobalResource.TimeOutChk.Stop();
    }

    private void _init()
    {
        trace("### BetState ###");
        m_sBefStu = m_sStu;

        // Starts the timeout check for the bet period plus an added delay; clear() stops it.
        GlobalResource.TimeOutChk.StartCD(Monkey3D_GameData.m_ThemeSetting.m_iBetTime, GlobalResource.TimeOutChk.DEF_DELAY_BET_WAIT_ADD, "BetState");
        GlobalResource.TopBar.SetHomeBtnDisable(false);//strop for repick
        GlobalResource.BaccaratHnd.clear();
        GlobalResource.MonkeyFlyHnd.setShow(LanraLix_MonkeyFlyHnd.FlyStu.NORMAL);
        GlobalResource.m_goWaitNextRound.SetActive(false);

        BetPanel.m_panelBlackScr.gameObject.SetActive(false);
        // Shows the lights from history entry 0, so the history list must hold at least one item
        // here.
        GlobalResource.MerryLightHnd.showPreResult(Monkey3D_GameData.m_vecHistoryItem[0].m_vecHitLight);

        BetPanel.m_historyHnd.updShow(Monkey3D_GameData.m_vecHistoryItem);

        BetPanel.m_betBtnMgr.clear();
        BetPanel.m_betBtnMgr.setOdds(Monkey3D_GameData.m_vecOddsList);

        // Skip path: the bet UI is not opened, no listeners are added and no countdown starts.
        // Because the voice flag is already true, only the drawing message is still needed to
        // reach NEXT_STATE.
        if (m_bRecvToDrawing)
        {
            m_sStu = State.RECV_DRAWING;
            GlobalResource.SndMgr.PlayBGM(Monkey3D_GameData.m_cBackMusic);
            m_bStopBetVoiceOK = true;
            return;
        }

        m_sStu = State.RECV_STOP_BETTING;
        _addBetListener();

        BetPanel.m_betBtnMgr.setAllStatus(LanraLix_BetBtnHnd.Status.CAN_CLICK);
        BetPanel.m_betBarMgr.totalBet = 0;
        // The rebet button is offered only if last round's values sum above 0, the balance covers
        // them and is within the gates. Messages are suppressed because this check is automatic.
        // Example: rebet values 100, 0 and 50 give 150; a balance of 120 credits gives UNREBET.
        int rebetValue = _getTotalBet(BetPanel.m_betBtnMgr.m_vecReBetValue);

        if (rebetValue > 0 && _isMoneyEnough(rebetValue, false) && _chkMaxMinGate(false))
        {
            BetPanel.m_betBarMgr.setStatus(LanraLix_BetBarBtnMgr.Status.REBET);
        }
        else
        {
            BetPanel.m_betBarMgr.setStatus(LanraLix_BetBarBtnMgr.Status.UNREBET);
        }

        // Per-round flags are reset here on the normal path, after the skip check.
        m_bBetLock = false;
        m_bConfirm = false;
        m_bGsNotRecvBet = false;
        m_bStopBetVoiceOK = false;

        m_iSendTotalBet = 0;

        // The countdown starts only once the fade-in completes, in onBetPanelIn.
        BetPanel.fadeIn(onBetPanelIn);

        GlobalResource.SndMgr.Play(GlobalResource.SndMgr.NOR_VOICE_PLEASE_BET);
    }

    public void onBetPanelIn()
    {
        // When the countdown runs out, it calls onTimeOut, which plays the stop voice and sends
        // the bet.
        BetPanel.m_cdHnd.startCD(Monkey3D_GameData.m_ThemeSetting.m_iBetTime, onTimeOut);

        // The lights are reset, then the previous result is drawn again on top.
        GlobalResource.MerryLightHnd.init();//need reset merrlight
        GlobalResource.MerryLightHnd.showPreResult(Monkey3D_GameData.m_vecHistoryItem[0].m_vecHitLight);

        GlobalResource.SndMgr.PlayBGM(Monkey3D_GameData.m_cBackMusic);
    }

    private void _recvStopBetting()
    {
        // Waits for the stop-betting message, then moves to RECV_DRAWING and stops the countdown
        // if it is still running.
        if (m_bRecvStopBet)
        {
            trace("=== _recvStopBetting ===");
            m_sBefStu = m_sStu;
            m_sStu = State.RECV_DRAWING;

            if (BetPanel.m_cdHnd.m_bCDing)
            {
                BetPanel.m_cdHnd.stopCD();
            }
        }
    }

    private void _recvDrawing()
    {
        // On the normal path in this class, m_bStopBetVoiceOK is set only by _waitStopBetVoice,
        // which onTimeOut starts. NEXT_STATE therefore also waits for that voice to finish.
        if (m_bRecvDrawing && m_bStopBetVoiceOK)
        {
            trace("=== _recvDrawing ===");
            m_sBefStu = m_sStu;
            m_sStu = State.NEXT_STATE;
        }
    }

    #region Listener

    /// <summary>
    /// Adds the press callback to each bet button and the bar's rebet, clear and confirm callbacks.
    /// _rmBetListener must balance it, or each press would run a handler twice.
    /// </summary>
    private void _addBetListener()
    {
        List<LanraLix_BetBtnHnd> vecBetBtn = BetPanel.m_betBtnMgr.m_vecBetBtn;
        for (int i = 0, imax = vecBetBtn.Count; i < imax; i++)
        {
            vecBetBtn[i].m_cbOnBtnPressed += onBetBtnPressed;
        }

        BetPanel.m_betBarMgr.m_cbReBet += onRebet;
        BetPanel.m_betBarMgr.m_cbClear += onClear;
        BetPanel.m_betBarMgr.m_cbConfirm += onConfirm;
    }

    private void _rmBetListener()
    {
        List<LanraLix_BetBtnHnd> vecBetBtn = BetPanel.m_betBtnMgr.m_vecBetBtn;
        for (int i = 0, imax = vecBetBtn.Count; i < imax; i++)
        {
            vecBetBtn[i].m_cbOnBtnPressed -= onBetBtnPressed;
        }

        BetPanel.m_betBarMgr.m_cbReBet -= onRebet;
        BetPanel.m_betBarMgr.m_cbClear -= onClear;
        BetPanel.m_betBarMgr.m_cbConfirm -= onConfirm;
    }

    #endregion Listener

    /// <summary>
    /// If a confirm already sent the bet, _send_BET_REQ returns at once, and the timeout only plays
    /// the voice and starts the wait.
    /// </summary>
    public void onTimeOut()
    {
        AudioClip voice = GlobalResource.SndMgr.NOR_VOICE_STOP_BET;
        GlobalResource.SndMgr.Play(voice);
        StartCoroutine(_waitStopBetVoice(voice.length));

        _send_BET_REQ(1);
    }

    private IEnumerator _waitStopBetVoice(float waitTime)
    {
        // Waits for the clip's length in seconds, so RECV_DRAWING cannot finish while the voice is
        // still playing.
        yield return new WaitForSeconds(waitTime);
        m_bStopBetVoiceOK = true;
    }

    private void _send_BET_REQ(int cBetState)
    {
        // The first call wins: later calls from a confirm or timeout return before doing anything.
        if (m_bConfirm)
            return;
        m_bConfirm = true;

        // Buttons are locked and the bar is put into its spinning status whether or not anything
        // is sent.
        BetPanel.m_betBtnMgr.setAllStatus(LanraLix_BetBtnHnd.Status.LUCK_BRIGHT);
        BetPanel.m_betBarMgr.setStatus(LanraLix_BetBarBtnMgr.Status.SPIN);

        int totalBet = _getTotalBet(BetPanel.m_betBtnMgr.m_vecBetValue);

        // If the server reported that it did not receive bets, nothing is sent. A nonzero amount
        // is logged to the server and a failure message is shown. Example: a total of 30 logs that
        // amount and sets m_iSendTotalBet to 0.
        if (!m_bGsNotRecvBet)
        {
            iG04_BetInfo betInfo = new iG04_BetInfo();
            betInfo.m_vecBetList = BetPanel.m_betBtnMgr.m_vecBetValue;

            Monkey3D_Join_Send.Instance.Send_Bet(betInfo, totalBet, (sbyte)cBetState);
            m_iSendTotalBet = totalBet;
        }
        else if (totalBet > 0)
        {
            m_iSendTotalBet = 0;
            Monkey3D_Join_Send.Instance.Send_Client_Log("server drawing， not send bet = " + totalBet);
            BetPanel.m_betBarMgr.showBetResultMsg(false);
        }

        if (totalBet > 0)
            GlobalResource.SndMgr.Play(GlobalResource.SndMgr.NOR_SE_CONFIRM);
    }

    /// <summary>
    /// Plain sum of the list; an empty list gives 0.
    /// </summary>
    private int _getTotalBet(List<int> vecBetValue)
    {
        int totalBet = 0, imax = vecBetValue.Count;
        for (int i = 0; i < imax; ++i)
        {
            totalBet += vecBetValue[i];
        }
        return totalBet;
    }

    /// <summary>
    /// Converts the balance from cents to credits and checks it against the theme's gates. Below
    /// the minimum fails. The maximum applies only when above 0, and a balance equal to it also
    /// fails. Example: min 100, max 0 and balance 5000 passes. When bShowMsg is true, buttons are
    /// locked until the message closes and _onMsgBoxEnd reopens them.
    /// </summary>
    private bool _chkMaxMinGate(bool bShowMsg = true)
    {
        iG04_ThemeInfo theme = Monkey3D_GameData.m_ThemeSetting;
        int mny = Monkey3D_Client.Instance.m_userClient.money;
        int oldMny = iG_RatioCtrl.Instance.CentToCredit(mny, -1);

        if (oldMny < theme.m_iMinGate)
        {
            if (bShowMsg)
            {
                BetPanel.m_betBtnMgr.setAllStatus(LanraLix_BetBtnHnd.Status.LUCK_BRIGHT);

                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
                                                TopViewModel.MessageUI_BtnType.OnlyConfirm,
                                                GameErrorCode.instance.GetMsg(GameErrorCode.JOINGAME_MONEY_IS_BELOW_MINIMUM),
                        _onMsgBoxEnd);
            }

            return false;
        }

        if (theme.m_iMaxGate > 0 && oldMny >= theme.m_iMaxGate)
        {
            if (bShowMsg)
            {
                BetPanel.m_betBtnMgr.setAllStatus(LanraLix_BetBtnHnd.Status.LUCK_BRIGHT);

                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
                                                TopViewModel.MessageUI_BtnType.OnlyConfirm,
                                                GameErrorCode.instance.GetMsg(GameErrorCode.JOINGAME_MONEY_IS_ABOVE_MAXIMUM),
                        _onMsgBoxEnd);
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Compares the credit balance with the requested amount; an equal amount passes. With
    /// bShowBox, buttons are locked and _onMsgBoxEnd reopens them.
    /// </summary>
    private bool _isMoneyEnough(int totalBet, bool bShowBox = true)
    {
        int mny = Monkey3D_Client.Instance.m_userClient.money;
        int oldMny = iG_RatioCtrl.Instance.CentToCredit(mny, -1);

        if (oldMny < totalBet)
        {
            if (bShowBox)
            {
                BetPanel.m_betBtnMgr.setAllStatus(LanraLix_BetBtnHnd.Status.LUCK_BRIGHT);

                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
                                                TopViewModel.MessageUI_BtnType.OnlyConfirm,
                                                GameErrorCode.instance.GetMsg((uint)GameErrorCode.ERRORID_COIN_NOT_ENOUGH),
                        _onMsgBoxEnd);
            }

            return false;
        }

        return true;
    }

    private void _onMsgBoxEnd()
    {
        BetPanel.m_betBtnMgr.setAllStatus(LanraLix_BetBtnHnd.Status.CAN_CLICK);
    }

    /// <summary>
    /// Zeroes each button and the matching value by index, so m_vecBetValue must be at least as
    /// long as the button list. The CLEAR status is then replaced by REBET or UNREBET, and the lock
    /// is released.
    /// </summary>
    private void _clearBet()
    {
        int i = 0, imax = BetPanel.m_betBtnMgr.m_vecBetBtn.Count;
        for (i = 0; i < imax; ++i)
        {
            BetPanel.m_betBtnMgr.m_vecBetBtn[i].Bet = 0;
            BetPanel.m_betBtnMgr.m_vecBetValue[i] = 0;
        }
        BetPanel.m_betBarMgr.totalBet = 0;

        BetPanel.m_betBarMgr.setStatus(LanraLix_BetBarBtnMgr.Status.CLEAR);

        int rebetValue = _getTotalBet(BetPanel.m_betBtnMgr.m_vecReBetValue);
        // Unlike _init, this check shows the low-money box when the rebet is unaffordable.
        if (rebetValue > 0 && _isMoneyEnough(rebetValue))
        {
            BetPanel.m_betBarMgr.setStatus(LanraLix_BetBarBtnMgr.Status.REBET);
        }
        else
        {
            BetPanel.m_betBarMgr.setStatus(LanraLix_BetBarBtnMgr.Status.UNREBET);
        }

        GlobalResource.SndMgr.Play(GlobalResource.SndMgr.NOR_SE_CLEAR);
        GlobalResource.TopBar.SetHomeBtnDisable(false);

        m_bBetLock = false;
    }

    private void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL)
    {
        // Prefixes local time when bShowTime is true, and writes to both the Unity log as a
        // warning and DebugConsole.
        string showmsg = (bShowTime ? (DateTime.Now + " ") : String.Empty) + msg;
        Debug.LogWarning(showmsg);
        DebugConsole.Log(showmsg, msgType);
    }

    #region Button

    public void onBetBtnPressed(LanraLix_BetBtnHnd btnHnd)
    {
        // Presses are ignored while another handler holds the lock or the info panel is showing.
        if (m_bBetLock || GlobalResource.InfoHnd.m_goInfo.activeInHierarchy)
        {
            return;
        }
        m_bBetLock = true;

        if (!_chkMaxMinGate())
        {
            m_bBetLock = false;
            return;
        }

        int iBetIndex = btnHnd.m_iBetIndex;
        int iBetValue = BetPanel.m_betBarMgr.BetUnit;
        int iBtnBetVal = btnHnd.Bet;

        iG04_ThemeInfo theme = Monkey3D_GameData.m_ThemeSetting;
        // Indexes below 12 use the main limits. Index 12 uses the draw maximum with the baccarat
        // minimum, and higher indexes use baccarat limits. A maximum of 0 means no cap.
        int iMinBet = iBetIndex < 12 ? theme.m_iMainMinBet : theme.m_iBaccaratMinBet;
        int iMaxBet =
            iBetIndex < 12 ? theme.m_iMainMaxBet :
            iBetIndex != 12 ? theme.m_iBaccaratMaxBet :
            theme.getDrawMaxBet();

        if (iMaxBet > 0 && iBtnBetVal == iMaxBet)
        {
            m_bBetLock = false;
            return;
        }

        BetPanel.m_betBarMgr.setStatus(LanraLix_BetBarBtnMgr.Status.UNABLE);

        // iBetValue becomes the real increment after clamping. Example: min 10, current 0, unit 5
        // gives 5, which is raised to 10 with an increment of 10. Max 100, current 95, unit 10
        // gives 105, which is capped to 100 with an increment of 5.
        iBtnBetVal += iBetValue;
        if (iBtnBetVal < iMinBet)
        {
            iBetValue += (iMinBet - iBtnBetVal);
            iBtnBetVal = iMinBet;
        }
        if (iMaxBet > 0 && iBtnBetVal > iMaxBet)
        {
            iBetValue -= (iBtnBetVal - iMaxBet);
            iBtnBetVal = iMaxBet;
        }

        // Affordability covers the running total plus this increment. On failure, the bar shows
        // CLEAR if any bet is placed, otherwise REBET or UNREBET.
        if (!_isMoneyEnough(BetPanel.m_betBarMgr.totalBet + iBetValue))
        {
            m_bBetLock = false;

            LanraLix_BetBarBtnMgr.Status status;
            if (_getTotalBet(BetPanel.m_betBtnMgr.m_vecBetValue) > 0)
            {
                status = LanraLix_BetBarBtnMgr.Status.CLEAR;
            }
            else
            {
                int total = _getTotalBet(BetPanel.m_betBtnMgr.m_vecReBetValue);
                if (total > 0 && _isMoneyEnough(total))
                {
                    status = LanraLix_BetBarBtnMgr.Status.REBET;
                }
                else
                {
                    status = LanraLix_BetBarBtnMgr.Status.UNREBET;
                }
            }

            BetPanel.m_betBarMgr.setStatus(status);
            return;
        }

        // The displayed balance drops at once by the increment, converted to cents. onClear
        // refunds it, and onRecvBetAck later resyncs it with the client's money.
        GlobalResource.TopBar.AddMoneyNow((-1) * iG_RatioCtrl.Instance.CreditToCent(iBetValue, -1));

        btnHnd.Bet = iBtnBetVal;
        BetPanel.m_betBarMgr.totalBet += iBetValue;
        BetPanel.m_betBtnMgr.m_vecBetValue[iBetIndex] = iBtnBetVal;

        BetPanel.m_betBarMgr.setStatus(LanraLix_BetBarBtnMgr.Status.CLEAR);
        List<AudioClip> SE_BET = GlobalResource.SndMgr.NOR_SE_BET;
        // Sound clips cycle by area index over the available list.
        GlobalResource.SndMgr.Play(SE_BET[iBetIndex % SE_BET.Count]);

        GlobalResource.TopBar.SetHomeBtnDisable(true);

        m_bBetLock = false;
    }

    public void onRebet()
    {
        if (m_bBetLock || GlobalResource.InfoHnd.m_goInfo.activeInHierarchy)
        {
            return;
        }
        m_bBetLock = true;

        if (!_chkMaxMinGate())
        {
            m_bBetLock = false;
            return;
        }

        // The rebet total alone is checked and deducted, and each button's value is replaced
        // rather than added to.
        List<int> vecReBetValue = BetPanel.m_betBtnMgr.m_vecReBetValue;
        int totalBet = _getTotalBet(vecReBetValue);

        if (!_isMoneyEnough(totalBet))
        {
            m_bBetLock = false;
            return;
        }

        BetPanel.m_betBarMgr.setStatus(LanraLix_BetBarBtnMgr.Status.UNABLE);

        GlobalResource.TopBar.AddMoneyNow((-1) * iG_RatioCtrl.Instance.CreditToCent(totalBet, -1));

        int i = 0, imax = BetPanel.m_betBtnMgr.m_vecBetBtn.Count;
        for (i = 0; i < imax; ++i)
        {
            BetPanel.m_betBtnMgr.m_vecBetBtn[i].Bet = vecReBetValue[i];
            BetPanel.m_betBtnMgr.m_vecBetValue[i] = vecReBetValue[i];
        }
        BetPanel.m_betBarMgr.totalBet = totalBet;

        BetPanel.m_betBarMgr.setStatus(LanraLix_BetBarBtnMgr.Status.CLEAR);

        GlobalResource.SndMgr.Play(GlobalResource.SndMgr.NOR_SE_REBET);

        GlobalResource.TopBar.SetHomeBtnDisable(true);

        m_bBetLock = false;
    }

    public void onClear()
    {
        if (m_bBetLock || GlobalResource.InfoHnd.m_goInfo.activeInHierarchy)
        {
            return;
        }
        m_bBetLock = true;

        BetPanel.m_betBarMgr.setStatus(LanraLix_BetBarBtnMgr.Status.UNABLE);

        // The displayed balance is refunded by the current total before _clearBet zeroes the
        // values and releases the lock.
        GlobalResource.TopBar.AddMoneyNow(iG_RatioCtrl.Instance.CreditToCent(_getTotalBet(BetPanel.m_betBtnMgr.m_vecBetValue), -1));

        _clearBet();
    }

    private void onConfirm()
    {
        if (m_bBetLock || GlobalResource.InfoHnd.m_goInfo.activeInHierarchy)
        {
            return;
        }
        // The lock is not released here, so betting stays closed after confirming.
        m_bBetLock = true;

        _send_BET_REQ(1);
    }

    #endregion Button

    #region Event

    // 別人的 樂1 Bet ACK 可能會先進入這裡　新加入的人就會接到
    public void onRecvBetAck(bool bSucess, bool bReBet, bool bGsNotRecvBet)
    {
        // Sticky OR: once any ack reports true, later acks cannot reset it.
        m_bGsNotRecvBet = !m_bGsNotRecvBet ? bGsNotRecvBet : true;

        if (bSucess)
        {
            // On success, the buttons mirror the server's bet list. It becomes the rebet source
            // only when its sum is above 0, so an empty round keeps the earlier rebet values.
            BetPanel.m_betBtnMgr.setBetValue(Monkey3D_GameData.m_betInfo.m_vecBetList);

            if (_getTotalBet(Monkey3D_GameData.m_betInfo.m_vecBetList) > 0)
            {
                BetPanel.m_betBtnMgr.m_vecReBetValue = Monkey3D_GameData.m_betInfo.m_vecBetList;
            }

            BetPanel.m_betBarMgr.totalBet = Monkey3D_GameData.m_iTotalBet;

            if (Monkey3D_GameData.m_iTotalBet > 0)
            {
                BetPanel.m_betBarMgr.showBetResultMsg(true);
                GlobalResource.TopBar.SetHomeBtnDisable(true);
            }
            else
            {
                GlobalResource.TopBar.SetHomeBtnDisable(false);
            }
            BetPanel.m_betBtnMgr.showStopBetting();
        }
        else
        {
            BetPanel.m_betBtnMgr.setBetValue(Monkey3D_GameData.m_betInfo.m_vecBetList);
            BetPanel.m_betBarMgr.totalBet = 0;

            // A failed rebet during the countdown reopens betting. Clearing m_bConfirm and the
            // lock lets the player bet again and lets onTimeOut send again.
            if (BetPanel.m_cdHnd.m_bCDing && bReBet)
            {
                BetPanel.m_betBarMgr.showBetResultMsg(false, true);

                BetPanel.m_betBarMgr.setStatus(_getTotalBet(BetPanel.m_betBtnMgr.m_vecReBetValue) > 0 ?
                    LanraLix_BetBarBtnMgr.Status.REBET : LanraLix_BetBarBtnMgr.Status.UNREBET);
                BetPanel.m_betBtnMgr.setAllStatus(LanraLix_BetBtnHnd.Status.CAN_CLICK);

                m_bConfirm = false;
                m_bBetLock = false;
            }
            else
            {
                // A failure message is shown only if an amount was actually sent.
                if (m_iSendTotalBet != 0)
                {
                    BetPanel.m_betBarMgr.showBetResultMsg(false);
                }
                BetPanel.m_betBtnMgr.showStopBetting();
            }

            GlobalResource.TopBar.SetHomeBtnDisable(false);
        }

        trace("◈ m_vecReBetValue = " + iG_ArrayToString.toString(BetPanel.m_betBtnMgr.m_vecReBetValue));

        // Replaces the locally deducted display with the client's balance.
        GlobalResource.TopBar.SetMoneyNow(Monkey3D_Client.Instance.m_userClient.money);
    }

    public void onRecvStopBetting()
    {
        // Only a flag; Update acts on it on a later frame while in RECV_STOP_BETTING.
        m_bRecvStopBet = true;
    }

    public void onRecvDrawing()
    {
        // The flag is set in any state and is used once the state reaches RECV_DRAWING. Arrivals
        // in other states are also reported to the server.
        m_bRecvDrawing = true;
        if (m_sStu != State.RECV_DRAWING)
        {
            string msg = "bet state - onRecv_GAME_DRAWING(), stu = " + m_sStu + " befStu = " + m_sBefStu;
            Monkey3D_Join_Send.Instance.Send_Client_Log(msg);
        }
    }

    //一開局就進入 Drawing ，經過一輪後到 bet 的接點
    public void onRecvSkipToDrawing()
    {
        // Read only by _init. If it arrives after _init has run, it has no effect this round, and
        // clear() resets it.
        m_bRecvToDrawing = true;
    }

    #endregion Event
}
