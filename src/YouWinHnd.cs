/*
 * Shows a win banner and hands the win amount to a number animation. clear hides everything and
 * resets the value reported by isShow.
 */
using UnityEngine;

public class Dolphin_YouWinHnd : MonoBehaviour
{
    public GameObject m_objWord;
    public IG_NumberAnimation m_numAniWin;
    
	//resource
	public float m_iRollingTime = 2f;

	//info;
	int m_iWin = 0;
	bool m_bShow = false;

	public bool isShow { get { return m_bShow; } }
	void Awake()
	{
		// The rolling time is applied once here, so this code does not pick up later changes to
		// m_iRollingTime.
		m_numAniWin.SetRollingTime(m_iRollingTime);
	}

	// Use this for initialization
	void Start()
	{
		enabled = false;
	}

	public void showYouWin(int winNum)
	{
		gameObject.SetActive(true);
		m_objWord.SetActive(true);

		m_iWin = winNum;
		m_bShow = true;

        onWordDownOK();
	}

	public void clear()
	{
		gameObject.SetActive(false);
		m_objWord.SetActive(false);
		m_numAniWin.gameObject.SetActive(false);
		
		m_iWin = 0;
		m_bShow = false;
	}

    public void onWordDownOK()
    {
        Debug.LogWarning("----- onWordDownOK -----");
        // The shown number is set to 0 before m_iWin is given as the target.
        m_numAniWin.SetTargetNumberNow(0);
        m_numAniWin.SetTargetNumber(m_iWin);

        m_numAniWin.gameObject.SetActive(true);
    }
}
