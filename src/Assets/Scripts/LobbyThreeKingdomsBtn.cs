/*
 * Launches the Three Kingdoms main game from a lobby button, downloading its scene bundle first
 * when asset bundles are in use. OnClick sets flags, Update starts the download coroutine on the
 * next frame and widens a progress bar from it, and once the coroutine sets m_bAllFilesDownloaded,
 * Update loads LoadingGame with ThreeKingdomsMainGame as the target. GameApp.m_bGameDownloading is
 * shared with the other game buttons, so a click during any download only shows a message.
 */
using UnityEngine;
using System.Collections;
using lannelio;

public class LobbyThreeKingdomsBtn : MonoBehaviour {
    /// <summary>
    /// Static, so after one successful download any later instance in the same run skips straight
    /// to the loading scene.
    /// </summary>
    private static  bool            m_bDownloaded           = false;
    private         bool            m_bDownloadFile;
    private         bool            m_bStartDownloadThreekingdomsMGFile;
    private         bool            m_bAllFilesDownloaded;
    /// <summary>
    /// Counts Update calls after the download ends; at the threshold of 1 the first such call
    /// changes scene.
    /// </summary>
    private         int             m_iAllFileDownloadedDelayCount;
    private         WWW             m_Threekingdoms_Download;
    private         GameObject      m_LoadingBar;
    private         GameObject      m_LoadingBarBg;

    private         float           m_fProgress;

    // Use this for initialization
    void Start () {
        m_fProgress     = 0;
        m_iAllFileDownloadedDelayCount  = 0;

        // LoadingBarBg and LoadingBar must be direct children; a null from Find makes .gameObject
        // throw.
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
            if(m_bStartDownloadThreekingdomsMGFile == true)
            {
                m_bStartDownloadThreekingdomsMGFile    = false;
                // The flag is cleared before starting, so each click starts the coroutine once
                // even though Update runs every frame.
                StartCoroutine(LoadThreekingdoms_MG());
            }
            // 下载进度
            m_fProgress    = 0.0f;
            if (m_Threekingdoms_Download != null)
            {
                // progress is 0 to 1 and becomes the bar's x scale directly; 0.75 gives a bar at
                // three quarters of full width.
                m_fProgress += m_Threekingdoms_Download.progress * 1.0f;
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
                // Clearing the shared flag here re-enables the other game buttons.
                GameApp.m_bGameDownloading  = false;
                LoadingBar.m_sLoadingSceneName   = "ThreeKingdomsMainGame";
                TopViewModel.Instance().ShowHideMessageUI(false);
                UnityEngine.Application.LoadLevel("LoadingGame");
            }                
        }
	}
    private void OnClick()
    {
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
                m_bStartDownloadThreekingdomsMGFile = true;
                GameApp.m_bGameDownloading  = true;
                // Stops the screen sleeping while the download runs.
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
        }
        else
        {
            // Taken without asset bundles, or when this session already loaded the bundle.
            LoadingBar.m_sLoadingSceneName   = "ThreeKingdomsMainGame";
            UnityEngine.Application.LoadLevel("LoadingGame");
        }
    }
    IEnumerator    LoadThreekingdoms_MG()
    {
        // The URL includes Version.MB_VERSION; the version and CRC from ASBD_Config let Unity
        // reuse a matching cached copy and check the received data.
        m_Threekingdoms_Download   = WWW.LoadFromCacheOrDownload("http://" + lannelio.GameConfig_IG.instance.GetAssetbundleIP() + "/IGLobbyMobile/" + Version.MB_VERSION + "/ThreeKingdomsMainGame.unity3d", ASBD_Config.ASBD_THREEKINGDOMS_UNITY3D_VERSION, ASBD_Config.ASBD_THREEKINGDOMS_UNITY3D_CRC);
        yield return m_Threekingdoms_Download;

        // Check if there is an error
        if (m_Threekingdoms_Download.error != null)
        {
            Debug.LogError(m_Threekingdoms_Download.error);
            // On error only the download flags are cleared; m_bDownloaded stays false so the next
            // click tries again.
            m_bDownloadFile = false;
            GameApp.m_bGameDownloading  = false;
        }
        else
        {
            m_bDownloadFile = false;
            m_bAllFilesDownloaded   = true;
            m_bDownloaded = true;
            // Load and retrieve the AssetBundle
            AssetBundle bundle = m_Threekingdoms_Download.assetBundle;
        }        
    }
}
