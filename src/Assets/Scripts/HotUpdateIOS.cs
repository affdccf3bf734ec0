/*
 * Shows a loading indicator while a lobby scene bundle is fetched, then switches to the lobby
 * scene. Static flags set through SetEnable are read on every OnGUI pass, which shows or hides the
 * child named LoadingPic and plays its sprite animation once per enable. Instance() returns null
 * until Start has run, and Start also calls SetEnable(false), so an enable set before that is
 * cleared. StartLoadScene runs the download coroutine on this component.
 */
using System.Collections;
using UnityEngine;
/// <summary>
/// 热更新
/// </summary>
public class LobbyLoading : MonoBehaviour {
	
	private int m_iPassTime;
    
    private float m_iTime;

    /// <summary>
    /// 图片
    /// </summary>
    private UISprite m_sprite;

    //////////////////////////////////////////////////////////////////////////
    // 更新图片資料
    //		[1]define variables
    private float m_iUpdateTime = 0.05f;
    private string m_sImageKey = "loading_";
    private int m_iMinImageNum = 1;
    private int m_iImageNum = -1;
    private int m_iMaxImageNum = 24;
    private string m_sImageName = string.Empty;
    private bool m_bChangeImageName;

    #region Unity Functions
    void Start()
    {
        // Instance() returns this object only from here on; before Start it returns null.
        _Instance = this;
        SetEnable(false);
        this.m_iImageNum = this.m_iMinImageNum;
        // Transform.Find with a plain name searches direct children only; if LoadingPic is missing
        // the field stays null and OnGUI leaves it alone.
        Transform    p1      = this.gameObject.transform.Find("LoadingPic");
        if(p1            != null)
        {
            m_lobbyLoadingUI1    = p1.gameObject;
            m_lobbyLoadingUI1.SetActive(false);
        }
    }
    void Update()
    {
    }
    void FixedUpdate()
    {
    }
    void OnGUI()
    {
        if (m_sprite == null)
        {
            m_sprite = GetComponent<UISprite>();
        }
        if(m_bEnable == true)
        {
            if(m_lobbyLoadingUI1     != null)
            {
                m_lobbyLoadingUI1.SetActive(true);
                // The start flag is cleared after one Play, so although OnGUI can run several
                // times per frame, the animation restarts only on the next SetEnable(true).
                if(m_bStartAnimation == true)
                {
                    m_bStartAnimation = false;
                    UISpriteAnimation anim=m_lobbyLoadingUI1.GetComponent<UISpriteAnimation>();
                    anim.Play();
                }
            }
        }
        else
        {
            if (m_lobbyLoadingUI1 != null)
            {
                m_lobbyLoadingUI1.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Static, so the state is shared by every LobbyLoading and can be set through SetEnable
    /// without holding an instance.
    /// </summary>
    private    static bool    m_bEnable        = false;
    private    static bool    m_bStartAnimation    = false;
    #endregion


    private GameObject m_lobbyLoadingUI1;
    public static LobbyLoading Instance()
    {
        return _Instance;
    }
    private static LobbyLoading     _Instance;
    public void StartLoadScene()
    {
        StartCoroutine(LoadScene());
    }
    
    private IEnumerator LoadScene()
    {
        // Version 5 is the cache version: a cached copy stored with that number is used instead of
        // a new download. The host comes from GameConfig_IG.
        WWW download = WWW.LoadFromCacheOrDownload("http://" + lannelio.GameConfig_IG.instance.GetAssetbundleIP() + "/IGLobbyMobile/Lobby.unity3d", 5);
        // Wait for download to complete
        yield return download;

        // Check if there is an error
        if (download.error != null)
        {
            Debug.LogError(download.error);
        }
        else
        {
            // Load and retrieve the AssetBundle
            AssetBundle bundle = download.assetBundle;

            // Load the level into the game
            Application.LoadLevel("Lobby");

            // Wait until the level load has run before releasing the bundle
            yield return null;

            // Free the memory from the AssetBundle as we no longer need it
            bundle.Unload(false);
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="bEnable"></param>
    public static void SetEnable(bool bEnable)
    {
        // Both flags take the same value: enabling also asks for one Play of the animation, and
        // disabling drops any Play still pending.
        m_bEnable   = bEnable;
        m_bStartAnimation   = bEnable;
    }
}
