using UnityEngine;

public class LogoutBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnClick()
    {
        // Logout is handed to ClientNetwork; this button keeps no state of its own.
        ClientNetwork.Instance.OnReturnLogin();       
    }
}
