/*
 * Shows a big-win mark and number with scale-in tweens, and runs an optional callback 0.8 seconds
 * after showing. setBigNumActive is the entry point, refreshBigNum updates only the label while
 * shown, and Start hides both parts.
 */
using UnityEngine;

public class TKBigWinNumberCtrl : MonoBehaviour 
{
    //---------------------------------
    public GameObject m_WinMark;
    public GameObject m_BigNumber;
    public UILabel    m_LableValue;
    
    public TweenScale m_WinMark_Scale_Script;
    public TweenScale m_BigNumber_Scale_Script;
    
    //---------------------------------
    public delegate void cbFunc();
    public cbFunc     m_FinishCb;

    //---------------------------------
	void Awake () 
    {
        m_FinishCb = null;
    }
    //---------------------------------
	void Start () 
    {
        setBigNumActive(false);
    }
    //---------------------------------
    void Update () 
    {
        
	}
    //---------------------------------
    public void setBigNumActive(bool bFlag, int nWinValue = 0, cbFunc cbFunction = null)
    {
        // Showing with a negative value is ignored, while hiding accepts any value.
        if (bFlag && nWinValue < 0)
        {
            return;
        }

        m_WinMark.SetActive(bFlag);
        m_BigNumber.SetActive(bFlag);
        
        if (bFlag)
        {
            m_LableValue.text = nWinValue.ToString();
            
            m_WinMark_Scale_Script.ResetToBeginning();
            m_WinMark_Scale_Script.PlayForward();
            
            m_BigNumber_Scale_Script.ResetToBeginning();
            m_BigNumber_Scale_Script.PlayForward();

            // Hiding does not cancel the Invoke below. If the number is shown again within 0.8
            // seconds, the first Invoke runs the newer callback and the second finds it cleared.
            m_FinishCb = cbFunction;
            Invoke("inv_callback", 0.8f);
        }
    }
    //---------------------------------
    public void refreshBigNum(int nWinValue)
    {
        if (m_BigNumber.active)
        {
            m_LableValue.text = nWinValue.ToString();
        }
    }
    //---------------------------------
    private void inv_callback()
    {
        // Clearing after the call stops a pending second Invoke from repeating it.
        if (m_FinishCb != null)
        {
            m_FinishCb();
            m_FinishCb = null;
        }
    }
    //---------------------------------

}
