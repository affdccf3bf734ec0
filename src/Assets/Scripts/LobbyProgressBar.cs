/*
 * Downloads an Android package from a given URL, shows its progress as a percentage on a label and
 * bar, saves it under the persistent data path and passes it to an Android Java helper to install.
 * DownloadFile shows the panel and starts the coroutine, while Update polls the WWW object as long
 * as m_bStartDownload is set. A download error or non-empty helper result goes to a Critical YesNo
 * message whose callback loads LobbyExit; an empty helper result loads LobbyExit directly.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class LobbyProgressBar : MonoBehaviour {
    private  bool        m_bOpen;        // 是否开启
    private  UILabel     m_PercentLabel;
    private  GameObject  m_LoadingBar;
    private  WWW         m_WWW;
    private  bool        m_bStartDownload;
    private  float       m_fProgress;
    private  string      m_sDownloadUrl = string.Empty;
    private  string      m_sError       = string.Empty;
	// Use this for initialization
	void Start () {
        Transform percentText = this.gameObject.transform.Find("Percent");
        m_PercentLabel = percentText.gameObject.GetComponent<UILabel>();

        Transform progressBar = this.gameObject.transform.Find("LoadingBar");
        m_LoadingBar  = progressBar.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
        if(m_bOpen == true)
        {
            if(m_bStartDownload == true && m_WWW != null)
            {
                // Truncated to a whole percent: progress 0.437 gives 43, shown as "43%" with a bar
                // x scale of 0.43.
                m_fProgress = (int)(m_WWW.progress * 100.0f);
                m_PercentLabel.text   = m_fProgress.ToString() + "%";
                m_LoadingBar.transform.localScale    = new Vector3(1.0f * m_fProgress / 100.0f, m_LoadingBar.transform.localScale.y, m_LoadingBar.transform.localScale.z);
            }
        }
	}
    public void Open(bool bOpen)
    {
        if(bOpen == true)
        {
            m_bOpen     = true;
            this.gameObject.SetActive(true);
        }
        else
        {
            m_bOpen = false;
            this.gameObject.SetActive(false);
        }
    }

    public void DownloadFile(string sUrl)
    {
        m_sDownloadUrl  = sUrl;

        // Activating the object first matters because Unity refuses to start a coroutine on an
        // inactive GameObject.
        Open(true);

        StartCoroutine(_DownloadFile());
    }
    private IEnumerator _DownloadFile()
    {
        m_bStartDownload           = true;

        m_WWW = new WWW(m_sDownloadUrl);
        // Wait for download to complete
        yield return m_WWW;
        // IsNullOrEmpty treats both null and an empty error string as success.
        if (!string.IsNullOrEmpty(m_WWW.error))
        {
            m_sError = m_WWW.error;
            TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.YesNo, m_sError, Quit);
            m_bStartDownload = false;
            yield break;
        }
        // WriteAllBytes overwrites any file already at this path.
        string sFilePath = Application.persistentDataPath + "/LanroTia_Update.apk";
        File.WriteAllBytes(sFilePath, m_WWW.bytes);
        // call customize wingding class
        AndroidJavaObject mCal = null;
        object[] arglist = new object[2];
        // The helper gets the saved file path and the current Unity activity, in that order.
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
        mCal = new AndroidJavaObject("com.calculator.numberincreasing.InstallAPK", new object[0]);
        arglist[0] = sFilePath;
        arglist[1] = activity;
        m_sError = mCal.Call<string>("Installer3", arglist);
        // The helper's returned text decides the path: empty goes straight to LobbyExit, anything
        // else is shown first with the same exit as callback.
        if (m_sError.Length == 0)
        {
            Quit();
        }
        else
        {
            TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.YesNo, m_sError, Quit);
        }
        m_bStartDownload = false;
    }
    private void Quit()
    {
        Application.LoadLevel("LobbyExit");
    }
}
