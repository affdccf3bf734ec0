/*
 * Keeps a static handle to the last instance whose Start ran, and shows or hides its optional
 * panel, which Start hides first; Instance returns null before any Start runs.
 */
using UnityEngine;
using lannelio;
public class IG_ErrorMessageUI : MonoBehaviour
{
    public GameObject m_panel;
    static IG_ErrorMessageUI m_instance= null;
	// Use this for initialization
	void Start ()
    {
        m_instance = this;
        if (m_panel != null)
        {
            m_panel.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void ShowUI(bool bShow)
    {
        if (m_panel != null)
        {
            m_panel.SetActive(bShow);
        }
    }

    public static IG_ErrorMessageUI Instance()
    {
        return m_instance;
    }
}
