/*
 * Starts the lobby music, keeps the top bar's money display in step with the user client's money,
 * and stops the music when this object is destroyed. Update compares a cached amount with the
 * client every frame and calls SetMoney only when it changes.
 */
using UnityEngine;
using Bralefen.User;
using lannelio;

public class LobbyScore : MonoBehaviour {
    private  static    bool      m_bInitBgMusic        = false;

    private        IUserClient   m_userClient;
    private        AudioClip     m_bgm;
    private        AudioClip     m_bgmTmp;

    private        bool          m_bFindAllUI;
    private        int           m_iCurrentMoney;

	// Use this for initialization
	void Start () {
        m_userClient    = ClientNetwork.Instance.m_userClient;

        m_bgm = (AudioClip)Resources.Load("Sounds/LobbyBg");
        m_bgmTmp = (AudioClip)Resources.Load("Sounds/background2");
        LobbyScore.m_bInitBgMusic   = true;
        if (GameEngine.Instance() != null)
        {
            GameEngine.Instance().SetSoundListener(Camera.mainCamera.GetComponent<AudioListener>());
        }
        if (m_bgm != null && GameEngine.Instance() != null)
        {
            GameEngine.Instance().PlayMusic(m_bgm);
        }

        // m_iCurrentMoney is still 0 here, so the bar shows 0 until the first Update sees a
        // different amount.
        SetMoney(m_iCurrentMoney);
    }
    void OnDestroy()
    {
        if (GameEngine.Instance() != null)
        {
            GameEngine.Instance().RemoveMusic();
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (m_userClient != null && m_iCurrentMoney != m_userClient.money)
        {
            m_iCurrentMoney = m_userClient.money;
            SetMoney(m_iCurrentMoney);
        }
	}
    private void SetMoney(int iMoney)
    {
        // The bar is looked up by child name on every call; a missing child or IG_TopBar component
        // throws.
        Transform topBarTransform = this.gameObject.transform.Find("IG_TopBarPrefab");
        IG_TopBar topBar    = topBarTransform.gameObject.GetComponent<IG_TopBar>();
        topBar.SetMoneyNow(iMoney);
    }
}
