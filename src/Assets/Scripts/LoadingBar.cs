using UnityEngine;

// the "LoadingGame" scene: loads the game scene and stays over it until the game is ready
public class LoadingBar : MonoBehaviour
{
	public static string m_sLoadingSceneName = string.Empty;
	private static bool m_bGameReady = false;

	void Start()
	{
		m_bGameReady = false;
		DontDestroyOnLoad(gameObject);
		Application.LoadLevel(m_sLoadingSceneName);
	}

	void Update()
	{
		if (m_bGameReady)
		{
			Destroy(gameObject);
		}
	}

	public static void SetGameReady()
	{
		m_bGameReady = true;
	}
}
