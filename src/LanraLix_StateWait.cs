/*
 * Runs while waiting for a round. OnEnable subscribes to the betting and not-betting notices and
 * sets WAIT. A betting notice sets NEXT_STATE, and disabling unsubscribes and resets the state to
 * NONE.
 */
using UnityEngine;

/// <summary>
/// 等待下一局: 收到開始押注(GAME_BETTING)就換到押注狀態
/// </summary>
public class LanraLix_StateWait : MonoBehaviour
{
    public enum State
    {
        NONE,
        WAIT,
        NEXT_STATE,
    }

    [HideInInspector]
    public State m_sStu = State.NONE;

    private void Start()
    {
        // OnEnable has already run before Start, so disabling here undoes its subscriptions until
        // the component is enabled again.
        this.enabled = false;
    }

    private void OnEnable()
    {
        Monkey3D_Join_Recv.Instance.dgBetting += onRecvBetting;
        Monkey3D_Join_Recv.Instance.dgNotRecvBetting += onRecvNotBetting;
        m_sStu = State.WAIT;
    }

    private void OnDisable()
    {
        Monkey3D_Join_Recv.Instance.dgBetting -= onRecvBetting;
        Monkey3D_Join_Recv.Instance.dgNotRecvBetting -= onRecvNotBetting;
        m_sStu = State.NONE;
    }

    public void onRecvBetting()
    {
        m_sStu = State.NEXT_STATE;
    }

    // 這一局已經開始押注了, 顯示等待下一局
    public void onRecvNotBetting()
    {
        LanraLix_GlobalResource.Instance.m_goWaitNextRound.SetActive(true);
    }
}
