/*
 * Switches to the second page by moving page 1 out to x = 10000 and page 2 to x = 0, keeping their
 * y and z.
 */
using UnityEngine;

public class LobbyRightBtn : MonoBehaviour {
    public    GameObject        m_page1;
    public    GameObject        m_page2;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnClick()
    {
        m_page1.transform.localPosition = new Vector3(10000, m_page1.transform.localPosition.y, m_page1.transform.localPosition.z);
        m_page2.transform.localPosition = new Vector3(   0.0f,   m_page2.transform.localPosition.y, m_page2.transform.localPosition.z);
    }
}
