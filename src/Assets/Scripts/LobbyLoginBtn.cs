/*
 * Once CheckVersion reports success, a click reads the user ID and password from fixed paths in
 * the login scene, stores them on LoginStage, starts the login, shows the loading indicator and
 * sets debug mode; before that a click does nothing.
 */
using UnityEngine;

public class LobbyLoginBtn : MonoBehaviour {

    public GameObject aaa;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnClick()
    {
        if (CheckVersion.m_bCheckVersionSuccess == false)
        {
            
        }
        else
        {
            Debug.Log("Clicked Login Button.");

            GameObject userName = GameObject.Find("Scene1/Camera/Anchor/Panel/InputUserID/Label");
            UILabel userNameText = userName.GetComponent<UILabel>();
            LoginStage.m_sUserName = userNameText.text;
            GameObject password = GameObject.Find("Scene1/Camera/Anchor/Panel/InputPasswd");
            UIInput uiPassword = password.GetComponent<UIInput>();
            LoginStage.m_sPasswd = uiPassword.text;
            LoginStage.DoStartLogin();
            LobbyLoading.SetEnable(true);
            GameEngine.Instance().SetDebugMode(true);
        }
    }
}
