/*
 * Toggles the debug console directly through onShowLog, or through a code: calling handlers 1, 2,
 * 3, 4 and then 1, 2, 3, 4 again steps m_iStu from 1 to 7 and then opens the console.
 */
using UnityEngine;

public class BtnDebugConsoleHnd : MonoBehaviour {
	private int m_iStu;

	// Use this for initialization
	void Start ()
	{
		// Turns off per-frame callbacks at startup, but the public handlers still run when
		// invoked.
		this.enabled = false;
	}

	public void onShowLog()
	{
		DebugConsole.IsOpen = !DebugConsole.IsOpen;
	}

	public void onShowLog_1()
	{
		// Handler 1 restarts the code at 1, except after 4, where it begins the second round at 5.
		if (m_iStu == 4)
			m_iStu = 5;
		else
			m_iStu = 1;

		Debug.LogWarning ("stu = " + m_iStu);
	}

	public void onShowLog_2()
	{
		if (m_iStu == 1)
			m_iStu = 2;
		else if (m_iStu == 5)
			m_iStu = 6;
		else
			m_iStu = 0;
		
		Debug.LogWarning ("stu = " + m_iStu);
	}

	public void onShowLog_3()
	{
		if (m_iStu == 2)
			m_iStu = 3;
		else if (m_iStu == 6)
			m_iStu = 7;
		else
			m_iStu = 0;
		
		Debug.LogWarning ("stu = " + m_iStu);
	}

	public void onShowLog_4()
	{
		//優先關閉DebuggerPanel
		if(DebugConsole.IsOpen)
		{
			// While the console is open, this call only closes it and leaves the code state
			// unchanged.
			DebugConsole.IsOpen = false;
		}
		else if (m_iStu == 3)
			m_iStu = 4;
		else if (m_iStu == 7) {
			DebugConsole.IsOpen = true;
			m_iStu = 0;
		}
		else
			m_iStu = 0;
		
		Debug.LogWarning ("stu = " + m_iStu);
	}
}
