/*
 * Puts the logged-in user's name on this label and shifts it left by a quarter of the font size
 * for each character after the first; with no user client the object is hidden.
 */
using UnityEngine;

public class LobbyUserNamePosition : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (ClientNetwork.Instance.m_userClient != null)
        {
            string s = ClientNetwork.Instance.m_userClient.userName;
            UILabel    label  = this.gameObject.GetComponent<UILabel>();
            label.text  = s;

            // 处理名字的位置
            int fontSize = label.fontSize;
            // E.g. a 5-character name at font size 20 gives -(4 × 20) × 0.5 × 0.5 = -20.
            float offsetX = (float)(-1.0 * (((double)(s.Length - 1)) * ((double)fontSize)) * 0.5 * 0.5);
            this.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x + offsetX, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
