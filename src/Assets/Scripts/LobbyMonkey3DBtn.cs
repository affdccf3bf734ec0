/*
 * Launches the Monkey3D game from a lobby button, first downloading its scene bundle when asset
 * bundles are in use. A click only sets flags; Update starts the download coroutine on the next
 * frame and scales a progress bar from it. When the coroutine succeeds it sets
 * m_bAllFilesDownloaded, and Update then loads the LoadingGame scene with Monkey3D as its target.
 * GameApp.m_bGameDownloading is shared with the other game buttons so a second download is refused
 * while one runs.
 */
using UnityEngine;
using System.Collections;
using lannelio;

public class LobbyMonkey3DBtn : MonoBehaviour {
    /// <summary>
    /// Static, so it outlives this instance: once the bundle has loaded, later clicks on any
    /// instance skip the download and go straight to the loading scene.
    /// </summary>
    private static  bool            m_bDownloaded           = false;
    private         bool            m_bDownloadFile;
    private         bool            m_bStartDownloadMonkey3DFile;
    private         bool            m_bAllFilesDownloaded;
    /// <summary>
    /// Counts Update calls after the download finishes; with the threshold of 1 the scene change
    /// happens on the first such call.
    /// </summary>
    private         int             m_iAllFileDownloadedDelayCount;
    private         WWW             m_Monkey3D_Download;
    private         GameObject      m_LoadingBar;
    private         GameObject      m_LoadingBarBg;

    private         float           m_fProgress;

    // Use this for initialization
    void Start () {
        m_fProgress     = 0;
        m_iAllFileDownloadedDelayCount  = 0;

        // Both LoadingBarBg and LoadingBar must be direct children; if Find returns null, reading
        // .gameObject throws.
        Transform progressBarBg  = this.gameObject.transform.Find("LoadingBarBg");
        m_LoadingBarBg              = progressBarBg.gameObject;
        m_LoadingBarBg.SetActive(false);

        Transform progressBar = this.gameObject.transform.Find("LoadingBar");
        m_LoadingBar        = progressBar.gameObject;
        m_LoadingBar.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
        if(m_bDownloadFile == true)
        {
            if(m_bStartDownloadMonkey3DFile == true)
            {
                m_bStartDownloadMonkey3DFile    = false;
                // Started here rather than in OnClick; the flag is cleared first so each click
                // starts the coroutine once.
                StartCoroutine(LoadMonkey3D());
            }
            // 下载进度
            m_fProgress    = 0.0f;
            if (m_Monkey3D_Download != null)
            {
                // progress runs from 0 to 1 and maps straight to the bar's x scale; e.g. 0.4 gives
                // a bar 40% of full width.
                m_fProgress += m_Monkey3D_Download.progress * 1.0f;
            }
            m_LoadingBar.transform.localScale    = new Vector3(1.0f * m_fProgress, m_LoadingBar.transform.localScale.y, m_LoadingBar.transform.localScale.z);
        }
        if (m_bAllFilesDownloaded == true)
        {
            m_iAllFileDownloadedDelayCount++;
            m_LoadingBar.transform.localScale    = new Vector3(1.0f * m_fProgress, m_LoadingBar.transform.localScale.y, m_LoadingBar.transform.localScale.z);
            if (m_iAllFileDownloadedDelayCount >=    1)
            {
                m_bAllFilesDownloaded   = false;
                // Clearing the shared flag before leaving lets other game buttons accept clicks
                // again.
                GameApp.m_bGameDownloading  = false;
                LoadingBar.m_sLoadingSceneName   = "Monkey3D";
                TopViewModel.Instance().ShowHideMessageUI(false);
                UnityEngine.Application.LoadLevel("LoadingGame");
            }                
        }
	}
    private void OnClick()
    {
        // 是否正在下载游戏
        if (GameApp.m_bGameDownloading == true)
        {
            TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, "Game is downloading...");
            return;
        }
        if (GameConfig_IG.instance.IsUseAssetbundle() == true && m_bDownloaded == false)
        {
            if (m_bDownloadFile == false)
            {
                m_LoadingBarBg.SetActive(true);
                m_LoadingBar.SetActive(true);

                m_bDownloadFile = true;
                m_bStartDownloadMonkey3DFile = true;
                GameApp.m_bGameDownloading  = true;
                // Keeps the screen awake while the download runs.
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
        }
        else
        {
            // Reached when bundles are not used or this session already downloaded the bundle.
            LoadingBar.m_sLoadingSceneName   = "Monkey3D";
            UnityEngine.Application.LoadLevel("LoadingGame");
        }
    }
    IEnumerator    LoadMonkey3D()
    {
        // The URL includes Version.MB_VERSION; the version and CRC from ASBD_Config let Unity
        // reuse a matching cached copy and check the downloaded data.
        m_Monkey3D_Download   = WWW.LoadFromCacheOrDownload("http://" + lannelio.GameConfig_IG.instance.GetAssetbundleIP() + "/IGLobbyMobile/" + Version.MB_VERSION + "/Monkey3D.unity3d", ASBD_Config.ASBD_MONKEY3D_UNITY3D_VERSION, ASBD_Config.ASBD_MONKEY3D_UNITY3D_CRC);
        yield return m_Monkey3D_Download;

        // Check if there is an error
        if (m_Monkey3D_Download.error != null)
        {
            Debug.LogError(m_Monkey3D_Download.error);
            // On failure both flags are cleared so the player can click again, and m_bDownloaded
            // stays false so that click retries the download.
            m_bDownloadFile = false;
            GameApp.m_bGameDownloading  = false;
        }
        else
        {
            m_bDownloadFile = false;
            m_bAllFilesDownloaded   = true;
            m_bDownloaded = true;
            // Load and retrieve the AssetBundle
            AssetBundle bundle = m_Monkey3D_Download.assetBundle;
        }        
    }
}
