/*
 * Gives index-based access to an array of TKSingleBoxEffect objects. It forwards hit-box and
 * full-trigger show or hide requests to one element, or loops over all of them. Ids outside
 * 0..length-1 are ignored without an error.
 */
using UnityEngine;

public class TKFrameBoxEffectGroupCtrl : MonoBehaviour 
{
    //---------------------------------
    public TKSingleBoxEffect[]  aryBoxGroup;
    private int m_MaxLength;
    //---------------------------------
    void Awake()
    {
        // Cached once, so the loops and bounds checks keep using the length the array had at
        // Awake.
        m_MaxLength = aryBoxGroup.Length;
    }
    //---------------------------------
	void Start () {
	}
    //---------------------------------
	void Update () {
	}
    //---------------------------------
    public void HideAllEffect()
    {
        for (int i=0 ; i<m_MaxLength ; i++)
        {
            // Each box has both effects switched off through the bounds-checked setters.
            setHitBoxActive(i,false);
            setHitFullTriggerActive(i,false);
        }
    }
    //---------------------------------
    public void HideAllHitBoxEffect()
    {
        for (int i=0 ; i<m_MaxLength ; i++)
        {
            setHitBoxActive(i,false);
        }
    }
    //---------------------------------
    public void HideAllFullTriggerEffect()
    {
        for (int i=0 ; i<m_MaxLength ; i++)
        {
            setHitFullTriggerActive(i,false);
        }
    }
    //---------------------------------
    public void setHitBoxActive(int nID, bool bFlag)
    {
        if (nID < 0 || nID >= m_MaxLength)
        {
            return;
        }
        
        aryBoxGroup[nID].setSingleHitBoxActive(bFlag);
    }
    //---------------------------------
    public void setHitFullTriggerActive(int nID, bool bFlag)
    {
        if (nID < 0 || nID >= m_MaxLength)
        {
            return;
        }
        
        aryBoxGroup[nID].setSingleHitFullTriggerActive(bFlag);
    }
    //---------------------------------

}
