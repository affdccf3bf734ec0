using System;
using UnityEngine;

/// <summary>
/// 檢查Timeout,用來關閉遊戲用的Component
/// </summary>
public class Monkey3D_TimeOutChk : MonoBehaviour {
	/// <summary>
	/// Time out時呼叫的函數
	/// </summary>
	/// <param name="delayTime"> 逾時時間 </param>
    public delegate void cbFunc( float delayTime );
	/// <summary>
	/// 等待回覆時間 逾時關遊戲使用
	/// </summary>
	private float _timeout;
	/// <summary>
	/// Time out時呼叫的函數
	/// </summary>
	public cbFunc _timeoutcb;
	/// <summary>
	/// 跳關遊戲TimeOut+延遲時間
	/// </summary>
	private float m_fDelayTime;
	/// <summary>
	/// 延遲等待增加時間
	/// </summary>
	private readonly float DEF_DELAY_WAIT_ADD = 30.0f;
	/// <summary>
	/// 延遲等待 釋放特小 增加時間
	/// </summary>
	public readonly float DEF_DELAY_SPIN_WAIT_ADD = 90.0f;
	/// <summary>
	/// 延遲等待 押注 增加時間
	/// </summary>
	public readonly float DEF_DELAY_BET_WAIT_ADD = 90.0f;
	/// <summary>
	/// 無戰鬥時間
	/// </summary>
	public readonly float DEF_NO_BATTLE_TIME = 20.0f;
	/// <summary>
	/// 蜘蛛等待時間
	/// </summary>
	public readonly float DEF_SPIDER_TIME = 40.0f;
	/// <summary>
	/// 公主等待時間
	/// </summary>
	public readonly float DEF_PRINCESS_TIME = 40.0f;
	/// <summary>
	/// 龍等待時間
	/// </summary>
	public readonly float DEF_DRAGON_TIME = 60.0f;
	/// <summary>
	/// 花建等待時間
	/// </summary>
	public readonly float DEF_GOD_TIME = 40.0f;
	/// <summary>
	/// Delay 開始log
	/// </summary>
    private string m_szStartLog = string.Empty;
	
	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="timeout"> 等待時間 </param>
    /// <param name="timeoutcb"> Time out時呼叫的函數 </param>
    public void init(float timeout, cbFunc timeoutcb)
    {
        _timeout = timeout;
        _timeoutcb = timeoutcb;
    }

	/// <summary>
	/// 開始計時
	/// </summary>
	/// <param name="delay"> 重啟遊戲前等待時間 </param>
	/// <param name="delayAdd"> 跳關遊戲TimeOut+delay 秒 </param>
    /// <param name="state"> 目前狀態 </param>
    public void StartCD(float delay, float delayAdd = -1, string state = "")
    {
        // A pending countdown is left running. A second StartCD call neither restarts nor extends
        // it until Stop cancels it.
        if (!IsInvoking("_onTimer"))
        {
            // Only -1 means "use the default 30 s". Any other value, including 0 or a negative
            // number, is added as given.
            if (delayAdd == -1)
            {
                delayAdd = DEF_DELAY_WAIT_ADD;
            }

            state = state == string.Empty ? string.Empty : "[now state]" + state + " ";
            m_szStartLog = state + "[startTime]" + DateTime.Now;
            // A delay under 0.02 s, including a negative one, falls back to the init timeout and
            // ignores delayAdd. For example, delay 5 with the default add fires after 35 s, while
            // delay 0 fires after _timeout.
            m_fDelayTime = delay >= 0.02f ? delay + delayAdd : _timeout;
            Invoke("_onTimer", m_fDelayTime);
        }
    }

	/// <summary>
	/// 停止計時
	/// </summary>
    public void Stop()
    {
        // CancelInvoke with no method name cancels every Invoke pending on this component, not
        // only _onTimer.
        CancelInvoke();
        m_szStartLog = string.Empty;
    }

	/// <summary>
	/// 逾時後呼叫函數
	/// </summary>
    private void _onTimer()
    {
        string sMsg = "** TimeOut to close. [wait time]" + m_fDelayTime + " " + m_szStartLog + Monkey3D_GameData.getTimeLogMsg();
        // The log is sent even when no callback has been set.
        Monkey3D_Join_Send.Instance.Send_Client_Log(sMsg);

        if (_timeoutcb != null)
        {
            _timeoutcb(m_fDelayTime);
        }
    }
}
