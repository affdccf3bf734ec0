/*
 * A state component that runs the result phase whenever it is enabled. OnEnable subscribes to
 * betting notices and sets INIT. The next Update shows the prize and the win and starts a
 * three-second timer. Once the timer ends, Update hides the result title, sends the ack and picks
 * the next state. Disabling unsubscribes, resets the state to NONE and stops a pending timer.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 結算: 顯示中獎區與贏分, 贏分加進玩家的錢, 回 RESULTING_ACK 後到下一局
/// </summary>
public class LanraLix_StateResult : MonoBehaviour
{
    public enum State
    {
        NONE,
        INIT,
        SHOW_RESULT,
        NEXT_STATE_WAIT,
        NEXT_STATE_BETTING,
    }

    private readonly float DEF_SHOW_RESULT_TIME = 3.0f;

    [HideInInspector]
    public State m_sStu = State.NONE;

    private bool m_bRecvBetting;
    private bool m_bShowResultOK;

    private LanraLix_GlobalResource GlobalResource;
    private IEnumerator m_delay;

    private void Start()
    {
        GlobalResource = LanraLix_GlobalResource.Instance;
        // OnEnable has already run before Start, so disabling here undoes its subscription. The
        // phase starts only when the component is enabled again.
        this.enabled = false;
    }

    private void Update()
    {
        switch (m_sStu)
        {
            case State.INIT:
                _init();
                break;
            case State.SHOW_RESULT:
                if (m_bShowResultOK)
                {
                    GlobalResource.BetPanelMgr.m_goResultTitle.SetActive(false);
                    Monkey3D_Join_Send.Instance.Send_Resulting_Ack();
                    // A betting notice received during the result leads straight to betting
                    // instead of waiting.
                    m_sStu = m_bRecvBetting ? State.NEXT_STATE_BETTING : State.NEXT_STATE_WAIT;
                }
                break;
        }
    }

    private void OnEnable()
    {
        Monkey3D_Join_Recv.Instance.dgBetting += onRecvBetting;
        m_bRecvBetting = false;
        m_bShowResultOK = false;
        m_sStu = State.INIT;
    }

    private void OnDisable()
    {
        Monkey3D_Join_Recv.Instance.dgBetting -= onRecvBetting;
        m_sStu = State.NONE;
        if (m_delay != null)
        {
            StopCoroutine(m_delay);
            m_delay = null;
        }
    }

    private void _init()
    {
        // Moving to SHOW_RESULT first keeps this setup from running again on the next frame.
        m_sStu = State.SHOW_RESULT;

        LanraLix_BetPanelMgr BetPanel = GlobalResource.BetPanelMgr;
        BetPanel.fadeIn(null);
        BetPanel.m_goResultTitle.SetActive(true);
        BetPanel.m_betBtnMgr.showResult(Monkey3D_GameData.m_prizeInfo);
        GlobalResource.AwardFrameHnd.unShow();

        // Converts the total win from credits to cents before it is shown and added to the top
        // bar's money.
        int win = iG_RatioCtrl.Instance.CreditToCent(Monkey3D_GameData.m_iTotalWin, -1);
        GlobalResource.SlotBar.SetWinMoney(win);
        GlobalResource.TopBar.AddMoney(win);

        m_delay = _waitShowResult();
        StartCoroutine(m_delay);
    }

    private IEnumerator _waitShowResult()
    {
        yield return new WaitForSeconds(DEF_SHOW_RESULT_TIME);
        m_bShowResultOK = true;
        // Cleared so that OnDisable does not stop a coroutine that has already finished.
        m_delay = null;
    }

    // 押注可能在送出 RESULTING_ACK 之後、換狀態之前就來了
    public void onRecvBetting()
    {
        m_bRecvBetting = true;
        if (m_sStu == State.NEXT_STATE_WAIT)
        {
            m_sStu = State.NEXT_STATE_BETTING;
        }
    }
}
