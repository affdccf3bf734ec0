/*
 * Turns one cell's hit box and its full-trigger object on or off; both fields must be assigned in
 * the inspector before either setter runs.
 */
using UnityEngine;

public class TKSingleBoxEffect : MonoBehaviour 
{
    //---------------------------------
    public GameObject m_HitBox;
    public GameObject m_FullTrigger;
    //---------------------------------
    public void setSingleHitBoxActive(bool bFlag)
    {
        m_HitBox.SetActive(bFlag);
    }
    //---------------------------------
    public void setSingleHitFullTriggerActive(bool bFlag)
    {
        m_FullTrigger.SetActive(bFlag);
    }
    //---------------------------------
}
