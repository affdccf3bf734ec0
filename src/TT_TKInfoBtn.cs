/*
 * Closes an info panel on click: Awake registers PicClick as the NGUI click handler, which calls
 * Sound_Info_Disable on the global sound manager and hides m_Info.
 */
using UnityEngine;

public class TKInfoBtn : MonoBehaviour
{
    //---------------------------------
    public GameObject m_Info;

    //---------------------------------
    void Awake()
    {
        // Plain assignment replaces any onClick handler already registered on this object.
        UIEventListener.Get(gameObject).onClick = PicClick;
    }

    //---------------------------------
    void Start()
    {
    }

    //---------------------------------
    void Update()
    {
    }

    //---------------------------------
    void PicClick(GameObject button)
    {
        ThreeKingdom_GlobalResource.Instance.SndMgr.Sound_Info_Disable();
        m_Info.SetActive(false);
    }
    //---------------------------------
}
